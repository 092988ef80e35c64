/*
 * Code-behind that loads the invoice detail page's XAML onto a BasePage.
 */
namespace CYBERIO.Invoice.App;

public partial class InvoiceDetailPage : BasePage
{
    public InvoiceDetailPage()
    {
        InitializeComponent();
    }
}
