/*
 * Code-behind for a plain ContentPage whose constructor only builds the layout declared in XAML.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App
{
    public partial class TestLocationsPage : ContentPage
    {
        public TestLocationsPage()
        {
            InitializeComponent();
        }

    }
}
