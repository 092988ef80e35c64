/*
 * Page code-behind whose constructor only loads its XAML-declared components.
 */
namespace CYBERIO.Invoice.App;

public partial class DonateInvoicePage : BasePage
{
    public DonateInvoicePage()
    {
        InitializeComponent();
    }
}
