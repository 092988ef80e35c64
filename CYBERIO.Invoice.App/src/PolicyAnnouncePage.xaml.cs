/*
 * Code-behind for a BasePage whose constructor only builds its XAML-defined content.
 */
namespace CYBERIO.Invoice.App;

public partial class PolicyAnnouncePage : BasePage
{
    public PolicyAnnouncePage()
    {
        InitializeComponent();
    }
}
