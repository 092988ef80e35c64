/*
 * Code-behind for a MAUI page derived from BasePage; it adds no behavior beyond loading its XAML.
 */
using CYBERIO.Invoice.ViewModel;
using CYBERIO.Invoice.LocalAccess;
using CYBERIO.Invoice.RemoteAccess;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls.Internals;

namespace CYBERIO.Invoice.App;

public partial class AwardHistoryDetailPage : BasePage
{
    public AwardHistoryDetailPage()
    {
        // Builds the XAML-declared controls; named elements stay null until this runs.
        InitializeComponent();
    }
}
