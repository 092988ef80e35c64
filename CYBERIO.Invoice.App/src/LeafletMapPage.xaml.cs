/*
 * Page code-behind whose constructor only builds its XAML-declared controls.
 */
using CYBERIO.Invoice.ViewModel;
namespace CYBERIO.Invoice.App;
public partial class LeafletMapPage : BasePage
{
    public LeafletMapPage()
    {
        InitializeComponent();
    }
}
