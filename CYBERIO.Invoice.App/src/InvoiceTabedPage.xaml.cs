using Microsoft.Maui.Controls.Xaml;

namespace CYBERIO.Invoice.App;

/// <summary>
/// 發票存摺: the tab host of InvoiceTabedViewModel (the invoice list, the QR scan, typing in an invoice); the first
/// commit has the view model but no page.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class InvoiceTabedPage : BaseTabbedPage
{
    public InvoiceTabedPage() : base(null)
    {
        InitializeComponent();
    }
}
