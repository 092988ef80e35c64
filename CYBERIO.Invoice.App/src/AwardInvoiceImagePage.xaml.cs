/*
 * Shows the invoice image and returns to the previous page when the image is tapped.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

public partial class AwardInvoiceImagePage : BasePage
{
	public AwardInvoiceImagePage()
	{
		InitializeComponent();

		// With the default tap count of one, a single tap fires the handler.
		var dblTapRec = new TapGestureRecognizer();
		dblTapRec.Tapped += Tap_Tapped;
		invoiceImage.GestureRecognizers.Add(dblTapRec);
	}

    private void Tap_Tapped(object sender, TappedEventArgs e)
    {
		Navigation.PopAsync();
    }
}
