/*
 * Login screen code-behind: loads its XAML layout and pushes a test page when a button is clicked.
 */
using System.Text.Json;
namespace CYBERIO.Invoice.App;
public partial class LoginPage : BasePage
{

	public LoginPage()
	{

		// Builds the XAML-declared controls; other code touching them must come after.
		InitializeComponent();

		
    }


	private void TPButton_Clicked(object sender, EventArgs e)
	{
		Navigation.PushAsync(new TestPage());
	}

}
