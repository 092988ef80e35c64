/*
 * Page code-behind that only loads its XAML-defined content through InitializeComponent.
 */
namespace CYBERIO.Invoice.App;

using CYBERIO.Invoice.ViewModel;

public partial class MyBarCodeDonatePage : BasePage
{
    public MyBarCodeDonatePage()
    {
        InitializeComponent();       
    }
}
