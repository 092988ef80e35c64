/*
 * Shows a list of prize-claim locations supplied by the caller, filtered by a search text. The
 * user can call a location, read its service time, or open it in a map. initLocations keeps the
 * full list, and the search and cancel commands rebuild the bound Locations from it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel;

public class ReceivePrizeListViewModel : BaseViewModel
{
    private List<LocationData> locations;
    public List<LocationData> Locations
    {
        get { return locations; }
        set
        {
            locations = value; RaisePropertyChange(nameof(Locations));
        }
    }

    private string searchText;

    public string SearchText
    {
        get { return searchText; }
        set
        {
            searchText = value; RaisePropertyChange(nameof(SearchText));
        }
    }

    public ICommand OnSearch { get; set; }
    public ICommand OnCancel { get; set; }
    public ICommand OnCall { get; set; }
    public ICommand OnMap { get; set; }
    public ICommand OnMsg { get; set; }

    /// <summary>
    /// The unfiltered source list, assigned only in the constructor, so every search starts from
    /// the full set.
    /// </summary>
    List<LocationData> initLocations;
    public ReceivePrizeListViewModel(List<LocationData> data)
    {
        Locations = initLocations = data;
        OnSearch = new DelayCommand(() =>
        {
            // A null source list makes the search do nothing.
            if (initLocations == null) return;

            if (!string.IsNullOrEmpty(SearchText))
            {
                // String.Contains here is ordinal and case-sensitive, so "main" does not match
                // "Main St". An empty search text restores the full list.
                Locations = initLocations.Where(x => x.StoreName.Contains(this.SearchText)
                                                  || x.Address.Contains(this.SearchText)).ToList();
            }
            else
            {
                Locations = initLocations;
            }
        });

        OnCancel = new DelayCommand(() =>
        {
            Locations = initLocations;
        });

        OnCall = new DelayCommand<LocationData>(async (LocationData obj) =>
        {
            if (!string.IsNullOrEmpty(obj.StoreTel))
            {
                // Opens the dialer through a tel: URI only when the store has a phone number.
                await Microsoft.Maui.ApplicationModel.Launcher.TryOpenAsync($"tel:{obj.StoreTel}");
            }
        });

        OnMsg = new DelayCommand<LocationData>(async (LocationData obj) =>
        {
            await MessageService.Alert("", obj.ServiceTime, Wordings.Confirm);
        });

        OnMap = new DelayCommand<LocationData>((LocationData obj) =>
        {
            UnityContext.DeviceService.OpenGoogleMap(obj.Address);
        });
    }
}
