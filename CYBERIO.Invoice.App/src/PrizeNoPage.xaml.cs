/*
 * XAML page deriving from BasePage; its constructor only builds the markup-defined controls.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App
{
    public partial class PrizeNoPage : BasePage
    {
        public PrizeNoPage()
        {
            InitializeComponent();
        }
    }
}
