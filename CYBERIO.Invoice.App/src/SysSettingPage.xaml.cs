/*
 * XAML page code-behind derived from BasePage, whose constructor loads the page's markup-defined
 * layout.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App
{
    public partial class SysSettingPage : BasePage
    {
        public SysSettingPage()
        {
            // Builds the controls declared in the paired XAML, so named elements are set only
            // after this call.
            InitializeComponent();
        }

        private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
        {

        }
    }
}
