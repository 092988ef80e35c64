/*
 * Code-behind for a BasePage subclass whose constructor only builds the layout declared in its
 * XAML.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using CYBERIO.Invoice.ViewModel;


namespace CYBERIO.Invoice.App
{
    public partial class RenameCarrierPage : BasePage
    {
        public RenameCarrierPage()
        {
            InitializeComponent();
        }
    }
}
