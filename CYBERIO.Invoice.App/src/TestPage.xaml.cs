/*
 * A content page that loads its XAML and, on iOS, keeps its content inside the safe area.
 */
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;

namespace CYBERIO.Invoice.App
{
	public partial class TestPage : ContentPage
	{
		public TestPage()
		{
			InitializeComponent();

			On<iOS>().SetUseSafeArea(true);
		}
	}
}
