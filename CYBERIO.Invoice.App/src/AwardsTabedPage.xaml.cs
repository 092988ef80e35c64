/*
 * Tabbed page whose content is defined in compiled XAML and built in its constructor.
 */
namespace CYBERIO.Invoice.App;

using Microsoft.Maui.Controls.Xaml;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AwardsTabedPage : BaseTabbedPage
{
    public AwardsTabedPage() : base(null)
    {
        this.InitializeComponent();
    }
}
