/*
 * A page built on BasePage whose constructor only loads the layout declared in its XAML markup.
 */
using Newtonsoft.Json.Linq;
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Wordings = CYBERIO.Invoice.ViewModel.Wordings;


namespace CYBERIO.Invoice.App
{
    public partial class EditPwdPage : BasePage
    {
        public EditPwdPage()
        {
            // Builds the XAML-declared controls; they don't exist until this runs.
            InitializeComponent();
        }
    }
}
