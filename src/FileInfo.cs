/*
 * Static helpers that pull a folder, file name, display name or version from a path, mostly
 * returning an empty string or "Unknown" where a lookup fails.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace Concord
{
    class FileInfo
    {
        /// <summary>
        /// Takes everything before the last backslash, with no trailing one: C:\Apps\x.exe gives
        /// C:\Apps. With no backslash LastIndexOf returns -1, Substring throws, and the result is
        /// empty.
        /// </summary>
        public static string GetDirectoryName(string f)
        {
            try
            {
                return f.Substring(0, f.LastIndexOf('\\'));
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string getFileNameWithExtension(string filePath)
        {
            string fileName = string.Empty;
            try
            {
                fileName = Path.GetFileName(filePath);
            }
            catch (NullReferenceException)
            {
                fileName = "Unknown";
            }
            return fileName;
        }

        /// <summary>
        /// Prefers the version resource's FileDescription; if reading it fails, or it is empty, one
        /// character long or literally "Unknown", falls back to the file name without extension
        /// passed through stringOperations.Capitalize.
        /// </summary>
        public static string getFileNameWithoutExtension(string filePath)
        {
            string fileName = string.Empty;
            string filePhysicalName = string.Empty;
            try
            {
                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(filePath);
                filePhysicalName = myFileVersionInfo.FileDescription.ToString();
            }
            catch (Exception e)
            { 
                filePhysicalName = "Unknown"; 
            }
            if (filePhysicalName == "Unknown" || filePhysicalName == string.Empty || filePhysicalName.Length == 1)
            {
                try 
                { 
                fileName = Path.GetFileNameWithoutExtension(filePath);
                filePhysicalName = stringOperations.Capitalize(fileName);
                }
                catch(Exception e) {filePhysicalName = "Unknown"; }
            }
            return filePhysicalName;
        }

        public static string getFileVersion(string filePath)
        {
            string fileVersion = string.Empty;
            try
            {
                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(filePath);
                // Any failure, including a missing file or an absent version resource, yields
                // "Unknown".
                fileVersion = myFileVersionInfo.FileVersion.ToString();
            }
            catch (Exception e)
            {
                fileVersion = "Unknown";
            }
            return fileVersion;
        }
    }
}
