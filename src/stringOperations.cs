/*
 * Upper-cases only the first character of a string and leaves the rest as given. Null or empty
 * input returns an empty string.
 */
using System;

namespace Concord
{
    class stringOperations
    {
        public static string Capitalize(string input)
        {
            if (String.IsNullOrEmpty(input))
                return String.Empty;
            if (input.Length == 1)
                return input.ToUpper();

            // Concatenate first char and rest of string
            return input[0].ToString().ToUpper() + input.Substring(1);
        }

    }
}
