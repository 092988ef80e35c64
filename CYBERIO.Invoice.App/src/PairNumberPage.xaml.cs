/*
 * Reloads pairNumberView asynchronously each time the page appears and each time the changeMonth
 * control raises OnChange.
 */
using Microsoft.Maui.Controls;
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

public partial class PairNumberPage : BasePage
{
    public PairNumberPage()
    {
        InitializeComponent();
        // Subscribing only after InitializeComponent, because that call creates changeMonth.
        changeMonth.OnChange += ChangeMonth_OnChange;
    }
    private async void ChangeMonth_OnChange(object sender, int e)
    {
        await pairNumberView.InitAsync();
    }
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await pairNumberView.InitAsync();
    }
}
