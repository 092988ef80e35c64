/*
 * A XAML-compiled page derived from BasePage whose constructor only builds its markup-defined
 * content.
 */
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace CYBERIO.Invoice.App;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MyBarCodeCarouselPage : BasePage
{
	public MyBarCodeCarouselPage()
	{
		// Named XAML elements stay null until this call runs.
		InitializeComponent();
	}
}
