/*
 * MAUI page derived from BasePage whose constructor only builds its XAML-declared layout.
 */
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace CYBERIO.Invoice.App;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CardNoListPage : BasePage
{
    public CardNoListPage()
    {
        // Must run before any element named in the XAML is accessed.
        InitializeComponent();
    }
}
