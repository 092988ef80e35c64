/*
 * A MAUI page derived from BasePage; its constructor just loads the XAML-declared layout.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace CYBERIO.Invoice.App
{
    public partial class NewPage1 : BasePage
    {
        public NewPage1()
        {
            InitializeComponent();
        }
    }
}
