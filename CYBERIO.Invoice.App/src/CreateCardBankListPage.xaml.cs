/*
 * Code-behind that loads the bank list page's XAML onto a BasePage.
 */
namespace CYBERIO.Invoice.App;

public partial class CreateCardBankListPage : BasePage
{
    public CreateCardBankListPage()
    {
        InitializeComponent();
    }
}
