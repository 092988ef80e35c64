/*
 * Code-behind that loads the delete data page's XAML onto a BasePage.
 */
namespace CYBERIO.Invoice.App;

public partial class DeleteDataPage : BasePage
{
    public DeleteDataPage()
    {
        InitializeComponent();
    }
}
