namespace CYBERIO.Invoice.App;

using CYBERIO.Invoice.ViewModel;

/// <summary>
/// 得獎獎金銀行清單
/// </summary>
public partial class AwardsBankListPage : BasePage
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AwardsBankListPage"/> class.
    /// </summary>
    public AwardsBankListPage()
    {
        // Builds the XAML, which also creates its AwardsBankListViewModel binding context.
        this.InitializeComponent();
    }
}
