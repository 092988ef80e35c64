/*
 * Builds the page by loading its XAML-declared layout through the generated InitializeComponent.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

public partial class UserInfoPage : BasePage
{
    public UserInfoPage()
    {
        InitializeComponent();
    }
}
