/*
 * MAUI page code-behind whose XAML is compiled at build time.
 */
using Microsoft.Maui.Controls.Xaml;

namespace CYBERIO.Invoice.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DonateSettingPage : BasePage
    {
        public DonateSettingPage()
        {
            // Loads the page's XAML-defined controls.
            InitializeComponent();
        }
    }
}
