/*
 * Page code-behind whose constructor builds the controls declared in its XAML markup.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

public partial class ReceivePrizeStep1Page : BasePage
{
	public ReceivePrizeStep1Page()
	{
		InitializeComponent();
	}
}
