/*
 * Code-behind that loads the member barcode page's XAML onto a BasePage.
 */
namespace CYBERIO.Invoice.App;

public partial class MemberBarCodePage : BasePage
{
    public MemberBarCodePage()
    {
        InitializeComponent();
    }
}
