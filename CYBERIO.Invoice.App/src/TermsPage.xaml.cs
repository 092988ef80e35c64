/*
 * Code-behind for a XAML page derived from BasePage; its constructor only loads the page's markup.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

public partial class TermsPage : BasePage
{
	public TermsPage()
	{
		InitializeComponent();
	}
}
