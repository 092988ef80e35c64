using Microsoft.Maui.Controls;

namespace CYBERIO.Invoice.App;

public partial class LuckyPrizeNoPage : ContentView
{
  
    /// <summary>
    /// Despite the Page suffix, this is a ContentView embedded in another page.
    /// </summary>
    public LuckyPrizeNoPage()
    {
        // Loads the XAML layout; named elements are null until this runs.
        InitializeComponent();
    }
}
