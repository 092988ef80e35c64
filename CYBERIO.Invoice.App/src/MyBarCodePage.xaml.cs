/*
 * Code-behind for a page whose constructor only loads its XAML-declared layout.
 */
namespace CYBERIO.Invoice.App;

public partial class MyBarCodePage : BasePage
{
	public MyBarCodePage()
	{
		InitializeComponent();
	}
}
