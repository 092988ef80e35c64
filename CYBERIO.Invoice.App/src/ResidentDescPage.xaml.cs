/*
 * Code-behind page deriving from BasePage; constructing it just loads its XAML markup.
 */
using Microsoft.Maui.Controls;

namespace CYBERIO.Invoice.App
{
    public partial class ResidentDescPage : BasePage
    {
        public ResidentDescPage()
        {
            InitializeComponent();
        }
    }
}
