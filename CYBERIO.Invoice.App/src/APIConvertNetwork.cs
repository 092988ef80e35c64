/*
 * Value converters for XAML bindings that turn bound data into a MAUI ImageSource. One takes a
 * byte array, one takes a URL or file name, and one accepts either a string or a byte array. Each
 * returns null for a null value, and ConvertBack always throws, so they suit one-way bindings
 * only.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;

using Microsoft.Maui.Controls;

namespace CYBERIO.Invoice.App
{
    public class ImageByteToStream : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                try
                {
                    // The factory lambda builds a fresh MemoryStream each time the image source
                    // asks for a stream, so the same bytes can be decoded again on reload.
                    return ImageSource.FromStream(() => { return new MemoryStream((byte[])value); });
                }
                catch
                {
                    // Fallback image used when creating the source throws.
                    return ImageSource.FromFile("bannerBottom.png");
                }
            }
            else
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    public class ImageUrlToStream : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // Any string containing "http" anywhere counts as a URL; everything else is taken
                // as a local file or resource name.
                if (value.ToString().Contains("http"))
                {
                    try
                    {
                        WebClient client = new WebClient(); // WebClient class inherits IDisposable
                        // The download is synchronous, so the thread calling Convert waits for the
                        // whole response; a network or HTTP error lands in the catch and yields
                        // the fallback icon.
                        byte[] imageBytes = client.DownloadData(value.ToString());
                        return ImageSource.FromStream(() => { return new MemoryStream(imageBytes); });
                    }
                    catch
                    {
                        return ImageSource.FromFile("icon.png");
                    }
                }
                else
                {
                    return ImageSource.FromFile(value.ToString());
                }
            }
            else
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    public class InvoiceImageConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                string file = value as string;
                if (file != null)
                {
                    // Uses ImageSource's implicit conversion from string, so the text becomes a
                    // file or URI source.
                    return (ImageSource)file;
                }
                byte[] bytes = value as byte[];
                if (bytes != null)
                {
                    return ImageSource.FromStream(() => { return new MemoryStream(bytes); });
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }


}
