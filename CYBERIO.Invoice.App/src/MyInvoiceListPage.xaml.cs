/*
 * Responds to a tap by invoking pciker's Click handler on Android and by focusing pciker on other
 * platforms.
 */
namespace CYBERIO.Invoice.App;

public partial class MyInvoiceListPage : BasePage
{
	public MyInvoiceListPage()
	{
		InitializeComponent();
	}
	
	private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
	{
        if (DeviceInfo.Platform == DevicePlatform.Android)
        {
			// Does nothing on Android when Click is unset.
			pciker.Click?.Invoke();
        }
        else 
		{
            pciker.Focus();
        }
	}

    
}
