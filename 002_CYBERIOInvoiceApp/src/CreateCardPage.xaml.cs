namespace CYBERIO.Invoice.App;

public partial class CreateCardPage : BasePage
{
    public CreateCardPage()
    {
        InitializeComponent();
    }
}
