/*
 * Turns off the flyout menu's swipe gesture while this page is showing, and turns it back on when
 * the page leaves the screen.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

public partial class MemberCardPage : BasePage
{
	public MemberCardPage()
	{
		InitializeComponent();
		cardlist.BindingContextChanged += (sender, e) => {
		};
	}
	protected override void OnAppearing()
	{
		// Does nothing when the app's main page is not a FlyoutPage.
		if (Application.Current.MainPage is FlyoutPage flyoutPage)
		{
			flyoutPage.IsGestureEnabled = false;
		}
		base.OnAppearing();
	}
	protected override void OnDisappearing()
	{
		if (Application.Current.MainPage is FlyoutPage flyoutPage)
		{
			flyoutPage.IsGestureEnabled = true;
		}
		base.OnDisappearing();
	}
}
