using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;
using System.Globalization;
using Microsoft.Win32;

namespace Concord
{
    /// <summary>
    /// Maps a path or link to an image: a fixed default image path for links, extensionless paths
    /// and missing files, or the associated icon of an existing file.
    /// </summary>
    public class PathToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
                              object parameter, CultureInfo culture)
        {
            if (targetType != typeof(ImageSource))
                throw new InvalidOperationException("Target type must be System.Windows.Media.ImageSource.");

            var svalue = value as string;

            // Runs before the extension test, because a host name ending in ".com" has an
            // extension and would otherwise reach the file test.
            if (svalue.StartsWith("www") || svalue.StartsWith("http"))
            {
                return @"C:\ConcordXML\Images\Default\InternetURL.png";
            }

            string ext = System.IO.Path.GetExtension(svalue);
            // A path without an extension is treated as a folder.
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
                    using (System.Drawing.Icon ico2 = System.Drawing.Icon.FromHandle(ico.ToBitmap().GetHicon()))
                    {
                        bitmap = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(ico2.Handle, new Int32Rect(0, 0, 0, 0), System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    }
                    return bitmap;
                }
                catch (Exception)
                {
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
