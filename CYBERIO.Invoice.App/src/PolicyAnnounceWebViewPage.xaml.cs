/*
 * Web view page that hands any navigation whose URL contains "http" to the system launcher instead
 * of loading it inside the page.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

public partial class PolicyAnnounceWebViewPage : BasePage
{
	public PolicyAnnounceWebViewPage()
	{
		InitializeComponent();

		webView.Navigating += WebView_Navigating;
	}

	#region Event Handler

	private void WebView_Navigating(object sender, WebNavigatingEventArgs e)
	{
		var url = new Uri(e.Url);
		if (url.ToString().Contains("http"))
		{
			// Cancelling keeps the web view on its current content while the link opens
			// externally.
			e.Cancel = true;
			Launcher.TryOpenAsync(url);
		}
	}

	#endregion
}
