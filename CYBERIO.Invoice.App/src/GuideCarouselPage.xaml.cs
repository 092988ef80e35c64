/*
 * Loads the page's XAML layout, then lets the named guidePage element ignore the iOS safe-area
 * insets.
 */
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;

namespace CYBERIO.Invoice.App;

public partial class GuideCarouselPage : ContentPage
{
	public GuideCarouselPage()
	{ 
		InitializeComponent();

		// Must follow InitializeComponent, which assigns guidePage.
		guidePage.On<iOS>().SetUseSafeArea(false);
	}
}
