// Stands in for the CommunityToolkit.Maui package (not served by NuGet here), with only the members the app calls:
// UseMauiCommunityToolkit(), AvatarView (toolkit XAML namespace) and the touch-status event arguments HomePage names.
using Microsoft.Maui.Controls.Shapes;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views", AssemblyName = "CommunityToolkit.Maui")]

namespace CommunityToolkit.Maui
{
	public static class AppBuilderExtensions
	{
		/// <summary>The toolkit registers nothing the app uses; the call is kept for MauiProgram.</summary>
		public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
	}
}

namespace CommunityToolkit.Maui.Core
{
	public enum TouchInteractionStatus
	{
		Started,
		Completed
	}

	public class TouchInteractionStatusChangedEventArgs : EventArgs
	{
		public TouchInteractionStatusChangedEventArgs(TouchInteractionStatus touchInteractionStatus) => TouchInteractionStatus = touchInteractionStatus;

		public TouchInteractionStatus TouchInteractionStatus { get; }
	}
}

namespace CommunityToolkit.Maui.Views
{
	/// <summary>A rounded border showing ImageSource.</summary>
	public class AvatarView : Border
	{
		public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(AvatarView), null,
			propertyChanged: (b, o, n) => ((AvatarView)b).image.Source = (ImageSource)n);

		public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(AvatarView), new CornerRadius(24),
			propertyChanged: (b, o, n) => ((AvatarView)b).StrokeShape = new RoundRectangle { CornerRadius = (CornerRadius)n });

		public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(AvatarView), 1d,
			propertyChanged: (b, o, n) => ((AvatarView)b).StrokeThickness = (double)n);

		readonly Image image = new Image { Aspect = Aspect.AspectFill };

		public AvatarView()
		{
			Content = image;
			StrokeShape = new RoundRectangle { CornerRadius = CornerRadius };
			StrokeThickness = BorderWidth;
		}

		public ImageSource ImageSource
		{
			get => (ImageSource)GetValue(ImageSourceProperty);
			set => SetValue(ImageSourceProperty, value);
		}

		public CornerRadius CornerRadius
		{
			get => (CornerRadius)GetValue(CornerRadiusProperty);
			set => SetValue(CornerRadiusProperty, value);
		}

		public double BorderWidth
		{
			get => (double)GetValue(BorderWidthProperty);
			set => SetValue(BorderWidthProperty, value);
		}
	}
}
