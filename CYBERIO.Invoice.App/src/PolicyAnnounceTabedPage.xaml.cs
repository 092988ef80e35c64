/*
 * Tabbed page that only builds its XAML-defined tabs, taking shared behavior from BaseTabbedPage.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

public partial class PolicyAnnounceTabedPage : BaseTabbedPage
{
	public PolicyAnnounceTabedPage()
	{
		InitializeComponent();
    }
}
