/*
 * Page whose constructor only loads its XAML-defined layout.
 */
namespace CYBERIO.Invoice.App;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CreateMemberCardPage : BasePage
{
    public CreateMemberCardPage()
    {
        // Builds the XAML-declared controls; without it the page shows nothing.
        InitializeComponent();
    }
}
