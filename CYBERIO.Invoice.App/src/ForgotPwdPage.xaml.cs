/*
 * Page deriving from BasePage whose constructor only builds its XAML-declared components.
 */
using CYBERIO.Invoice.ViewModel;
using CYBERIO.Invoice.LocalAccess;

namespace CYBERIO.Invoice.App
{
    public partial class ForgotPwdPage : BasePage
    {
        public ForgotPwdPage()
        {
            InitializeComponent();
        }
    }
}
