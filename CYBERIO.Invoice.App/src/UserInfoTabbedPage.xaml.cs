/*
 * A tabbed page that loads its XAML and passes null to the BaseTabbedPage constructor.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App
{
	public partial class UserInfoTabbedPage : BaseTabbedPage
	{
		public UserInfoTabbedPage() : base(null)
		{
			InitializeComponent();
		}
	}
}
