/*
 * Turns a path string from a binding into something an image can show. Strings starting with "www"
 * or "http", strings with no extension and paths to files that do not exist each map to a fixed
 * image file path returned as a string. An existing file instead yields its shell-associated icon,
 * converted to a WPF ImageSource. ConvertBack always throws, so the converter only works one way.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;
using System.Globalization;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Concord
{
    public class PathToImageSourceConverter : IValueConverter
    {
        /// <summary>
        /// Frees the native icon handle that Bitmap.GetHicon creates.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        public object Convert(object value, Type targetType,
                              object parameter, CultureInfo culture)
        {
            // Any binding target other than ImageSource throws, even one that could take a path
            // string.
            if (targetType != typeof(ImageSource))
                throw new InvalidOperationException("Target type must be System.Windows.Media.ImageSource.");

            // A null or non-string value counts as an empty path, which takes the folder image.
            var svalue = value as string ?? string.Empty;

            // Tested before the extension check, so a URL ending in ".html" still gets the
            // internet image rather than a file lookup.
            if (svalue.StartsWith("www") || svalue.StartsWith("http"))
            {
                return @"C:\ConcordXML\Images\Default\InternetURL.png";
            }

            string ext = System.IO.Path.GetExtension(svalue);
            // GetExtension returns empty when the name has no dot, so "Reports" gets the folder
            // image.
            if (ext == String.Empty || ext == "" || ext == null)
            {
                return @"C:\ConcordXML\Images\Default\Folder.png";
            }

            System.Drawing.Icon ico;
            ImageSource bitmap;
            if (System.IO.File.Exists(svalue))
            {
                ico = System.Drawing.Icon.ExtractAssociatedIcon(svalue);
                try
                {
                    // FromHandle does not own the handle made by GetHicon, so it is destroyed here.
                    using (ico)
                    using (System.Drawing.Bitmap bmp = ico.ToBitmap())
                    using (System.Drawing.Icon ico2 = System.Drawing.Icon.FromHandle(bmp.GetHicon()))
                    {
                        // A zero-sized Int32Rect takes the whole icon.
                        bitmap = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(ico2.Handle, new Int32Rect(0, 0, 0, 0), System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                        DestroyIcon(ico2.Handle);
                    }
                    return bitmap;
                }
                catch (Exception)
                {
                    // Any failure while extracting or converting the icon gives the binding null.
                    return null;
                }
            }
            else
            {
                return @"C:\ConcordXML\Images\Default\Warning.png";
            }
        }

        public object ConvertBack(object value, Type targetType,
                                  object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
