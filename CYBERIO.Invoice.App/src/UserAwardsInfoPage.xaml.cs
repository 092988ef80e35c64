/*
 * MAUI page code-behind whose XAML is compiled ahead of time, extending BasePage.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace CYBERIO.Invoice.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserAwardsInfoPage : BasePage
    {
        #region 初始方法
        public UserAwardsInfoPage()
        {
	        // Builds the page's controls from its XAML, so they exist only after this call.
	        InitializeComponent ();
        }
        #endregion
    }
}
