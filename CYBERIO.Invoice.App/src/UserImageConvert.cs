/*
 * A binding converter that turns stored image bytes into an ImageSource, with the bundled
 * groupIcon.png when the value is null.
 */
using System.Globalization;

namespace CYBERIO.Invoice.App
{
    public class UserImageConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value == null)
            {
                return (ImageSource)"groupIcon.png";
            }

            var bytes = value as byte[];
            // Each call of the factory wraps the bytes in a new MemoryStream, so the image can be
            // loaded more than once.
            return ImageSource.FromStream(() => { return new MemoryStream(bytes); });
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws, so this converter works only in one-way bindings.
            throw new NotImplementedException();
        }
    }
}
