/*
 * Page code-behind with compiled XAML and no logic beyond loading the markup.
 */
namespace CYBERIO.Invoice.App;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MembershipCardShopListPage : BasePage
{
	public MembershipCardShopListPage()
	{
		InitializeComponent(); // 設定控制項
    }
}
