/*
 * A page deriving from BasePage whose constructor only builds its generated XAML layout.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

public partial class ManuallyStorePage : BasePage
{
	public ManuallyStorePage()
	{
		InitializeComponent();
	}
}
