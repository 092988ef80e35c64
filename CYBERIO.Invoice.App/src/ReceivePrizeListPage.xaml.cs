/*
 * Page code-behind whose constructor only builds the controls declared in its XAML.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

public partial class ReceivePrizeListPage : BasePage
{
    public ReceivePrizeListPage()
    {
        InitializeComponent();
    }
}
