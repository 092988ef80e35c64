/*
 * Tabbed page whose content comes from its compiled XAML.
 */
using Microsoft.Maui.Controls.Xaml;

namespace CYBERIO.Invoice.App;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DonateAreaTabedPage : BaseTabbedPage
{
    public DonateAreaTabedPage() : base(null)
    {
        // Builds the elements declared in this page's XAML markup.
        InitializeComponent();
    }
}
