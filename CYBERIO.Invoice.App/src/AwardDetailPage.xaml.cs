/*
 * Code-behind for a page whose constructor only loads its XAML-defined layout.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

public partial class AwardDetailPage : BasePage
{
    public AwardDetailPage()
	{
		InitializeComponent();
    }
}
