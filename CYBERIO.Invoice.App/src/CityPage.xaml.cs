/*
 * Code-behind that loads the city page's XAML onto a BasePage.
 */
namespace CYBERIO.Invoice.App;

public partial class CityPage : BasePage
{
    public CityPage()
    {
        InitializeComponent();
    }
}
