/*
 * A MAUI page derived from BasePage whose constructor only builds its XAML-declared layout.
 */
using Microsoft.Maui.Controls;
using BottomNavigationBarMaui;
using CYBERIO.Invoice.ViewModel;
using CYBERIO.Invoice.App;
namespace CYBERIO.Invoice.App;



public partial class AwardHistoryListPage : BasePage
{
    public AwardHistoryListPage()

    {
        InitializeComponent();
    }
}
