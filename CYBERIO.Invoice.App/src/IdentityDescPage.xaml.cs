/*
 * Code-behind that loads the identity description XAML onto a BasePage.
 */
namespace CYBERIO.Invoice.App;

public partial class IdentityDescPage : BasePage
{
    public IdentityDescPage()
    {
        InitializeComponent();
    }
}
