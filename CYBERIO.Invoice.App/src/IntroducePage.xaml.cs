/*
 * Code-behind that loads the introduction page's XAML onto a BasePage.
 */
namespace CYBERIO.Invoice.App;

public partial class IntroducePage : BasePage
{
    public IntroducePage()
    {
        InitializeComponent();
    }
}
