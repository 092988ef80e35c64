/*
 * Code-behind for a XAML page; its constructor loads the page's markup-defined controls.
 */
using CYBERIO.Invoice.ViewModel;


namespace CYBERIO.Invoice.App;

public partial class DonateInvoiceCheckPage : BasePage
{
    public DonateInvoiceCheckPage()
    {
        InitializeComponent();
    }
}
