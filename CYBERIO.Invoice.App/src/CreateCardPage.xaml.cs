using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

public partial class CreateCardPage : BasePage
{
    public CreateCardPage()
    {
        InitializeComponent();
    }

    /// <summary>A carrier type picked: the view model shows its layout.</summary>
    void OnCarrierPicked(object sender, EventArgs e) => ((CreateCardViewModel)BindingContext).OnSelectedPicker.Execute(((Picker)sender).SelectedItem);
}
