/*
 * Code-behind for a XAML-compiled page derived from BasePage, whose constructor only builds the
 * markup's controls.
 */
using Unity;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AwardListPage : BasePage
{
	public AwardListPage()
	{
		InitializeComponent();
	}
}
