/*
 * Turns a byte array from a binding into an ImageSource; conversion runs one way only.
 */
namespace CYBERIO.Invoice.App
{
	using System;
	using System.Globalization;
	using System.IO;
	using Microsoft.Maui.Controls;
	using Microsoft.Maui.Graphics;
	using Microsoft.Maui.Storage;

	public class ByteToImageFieldConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Null input returns null, leaving no image.
			ImageSource imgSrc = null;
			if(value != null)
			{
				//convert the source from bytes to memorystream
				byte[] imageAsBytes = (byte[])value;
				// The factory builds a fresh MemoryStream on every load, so the image can be read
				// again from the same bytes.
				imgSrc = ImageSource.FromStream(() =>
				  {
					  return new MemoryStream(imageAsBytes);
				  });

			}

			return imgSrc;
		}


		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		public ByteToImageFieldConverter()
		{
		}
	}
}
