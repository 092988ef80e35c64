using Microsoft.Maui.Controls;

namespace CYBERIO.Invoice.App;

public partial class LuckyPrizeNoPage : ContentView
{
    // Despite the Page suffix, this is a ContentView embedded in another page; its constructor and
    // hand-built layout are in LuckyPrizeNoPage.2.xaml.cs.
}
