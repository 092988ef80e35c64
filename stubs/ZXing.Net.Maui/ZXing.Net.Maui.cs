// Stands in for the ZXing.Net.Maui.Controls package (not served by NuGet here), with only what the app calls:
// UseBarcodeReader() and BarcodeGeneratorView (Value, Format, BarcodeMargin, ForegroundColor, BackgroundColor).
// The view hands the encoding on to ZXing.Net (MultiFormatWriter -> BitMatrix) and shows the matrix as a bitmap Image.
using ZXing.Common;

namespace ZXing.Net.Maui
{
	/// <summary>The barcode formats of ZXing.Net.Maui, by the names the XAML uses.</summary>
	public enum BarcodeFormat
	{
		Aztec, Codabar, Code39, Code93, Code128, DataMatrix, Ean8, Ean13, Itf, MaxiCode, Pdf417, QrCode, Rss14, RssExpanded, UpcA, UpcE, UpcEanExtension
	}
}

namespace ZXing.Net.Maui.Controls
{
	public static class AppHostBuilderExtensions
	{
		/// <summary>The camera reader is Android's (Droid/TPQRCodeViewRenderer); nothing to register here.</summary>
		public static MauiAppBuilder UseBarcodeReader(this MauiAppBuilder builder) => builder;
	}

	public class BarcodeGeneratorView : ContentView
	{
		public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(BarcodeGeneratorView), null, propertyChanged: Changed);
		public static readonly BindableProperty FormatProperty = BindableProperty.Create(nameof(Format), typeof(ZXing.Net.Maui.BarcodeFormat), typeof(BarcodeGeneratorView), ZXing.Net.Maui.BarcodeFormat.QrCode, propertyChanged: Changed);
		public static readonly BindableProperty BarcodeMarginProperty = BindableProperty.Create(nameof(BarcodeMargin), typeof(int), typeof(BarcodeGeneratorView), 1, propertyChanged: Changed);
		public static readonly BindableProperty ForegroundColorProperty = BindableProperty.Create(nameof(ForegroundColor), typeof(Color), typeof(BarcodeGeneratorView), Colors.Black, propertyChanged: Changed);

		readonly Image image = new Image { Aspect = Aspect.Fill };

		public BarcodeGeneratorView()
		{
			Content = image;
		}

		public string Value { get => (string)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

		public ZXing.Net.Maui.BarcodeFormat Format { get => (ZXing.Net.Maui.BarcodeFormat)GetValue(FormatProperty); set => SetValue(FormatProperty, value); }

		public int BarcodeMargin { get => (int)GetValue(BarcodeMarginProperty); set => SetValue(BarcodeMarginProperty, value); }

		public Color ForegroundColor { get => (Color)GetValue(ForegroundColorProperty); set => SetValue(ForegroundColorProperty, value); }

		/// <summary>The matrix of the last encoding (null when Value is empty or can't be encoded in Format).</summary>
		public BitMatrix Matrix { get; private set; }

		static void Changed(BindableObject bindable, object oldValue, object newValue) => ((BarcodeGeneratorView)bindable).Encode();

		void Encode()
		{
			Matrix = null;
			image.Source = null;
			if (string.IsNullOrEmpty(Value))
				return;
			try
			{
				var hints = new Dictionary<EncodeHintType, object> { [EncodeHintType.MARGIN] = BarcodeMargin };
				Matrix = new MultiFormatWriter().encode(Value, (ZXing.BarcodeFormat)Enum.Parse(typeof(ZXing.BarcodeFormat), Format.ToString(), true), 0, 0, hints);
			}
			catch (ArgumentException)
			{
				return;
			}
			var bytes = ToBitmap(Matrix, ForegroundColor ?? Colors.Black);
			image.Source = ImageSource.FromStream(() => new MemoryStream(bytes));
		}

		/// <summary>A 24-bit BMP of the matrix, one pixel a module.</summary>
		static byte[] ToBitmap(BitMatrix matrix, Color foreground)
		{
			int width = matrix.Width, height = matrix.Height, stride = (width * 3 + 3) & ~3;
			var data = new byte[54 + stride * height];
			void Int(int at, int value) => BitConverter.GetBytes(value).CopyTo(data, at);
			data[0] = (byte)'B'; data[1] = (byte)'M';
			Int(2, data.Length); Int(10, 54); Int(14, 40); Int(18, width); Int(22, height);
			data[26] = 1; data[28] = 24; Int(34, stride * height);
			foreground.ToRgb(out byte r, out byte g, out byte b);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int at = 54 + (height - 1 - y) * stride + x * 3;
					bool on = matrix[x, y];
					data[at] = on ? b : (byte)255; data[at + 1] = on ? g : (byte)255; data[at + 2] = on ? r : (byte)255;
				}
			return data;
		}
	}
}
