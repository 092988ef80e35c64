/*
 * Code-behind for a XAML page whose constructor only loads its markup via InitializeComponent.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

public partial class AboutPage : BasePage
{
    public AboutPage()
	{
        InitializeComponent();
    }
}
