/*
 * Tabbed page that only loads its XAML-defined layout, taking shared behavior from BaseTabbedPage.
 */
namespace CYBERIO.Invoice.App;

public partial class PrizeNoTabedPage : BaseTabbedPage
{
	public PrizeNoTabedPage()
	{
		InitializeComponent();
    }
}
