/*
 * Code-behind for a page built from compiled XAML; construction only loads that markup.
 */
namespace CYBERIO.Invoice.App;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MembershipCardRegWebViewPage : BasePage
{
	public MembershipCardRegWebViewPage()
	{
		InitializeComponent();
	}
}
