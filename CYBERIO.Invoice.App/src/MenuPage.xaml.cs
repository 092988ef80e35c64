/*
 * Code-behind for a XAML-compiled page whose constructor only loads its markup.
 */
namespace CYBERIO.Invoice.App;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MenuPage : ContentPage
{
    public MenuPage()
    {
        InitializeComponent();
    }
}
