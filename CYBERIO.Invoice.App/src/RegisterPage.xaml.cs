/*
 * A BasePage whose code-behind does nothing beyond loading its XAML markup.
 */
namespace CYBERIO.Invoice.App;

public partial class RegisterPage : BasePage
{
    public RegisterPage()
    {
        InitializeComponent();
    }
}
