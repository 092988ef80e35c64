/*
 * Code-behind that loads the area page's XAML onto a BasePage.
 */
namespace CYBERIO.Invoice.App;

public partial class AreaPage : BasePage
{
    public AreaPage()
    {
        InitializeComponent();
    }
}
