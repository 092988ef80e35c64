/*
 * Entry screen for claiming a prize. It can open a city list, show a help message, or find claim
 * stores near the user. The nearby flow asks for consent, then gets the device location, loads
 * store coordinates, reads the search radius, and keeps the stores within that radius. It then
 * opens LeafletMapViewModel with both the nearby stores and the full store list. Each failed or
 * empty step ends with an alert and no navigation.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Devices.Sensors;

namespace CYBERIO.Invoice.ViewModel;

public class ReceivePrizeStep1ViewModel : BaseViewModel
{
    public ICommand OnAreaList { get; set; }
    public ICommand OnMsg { get; set; }
    public ICommand OnNearbyLocations { get; set; }

    public ReceivePrizeStep1ViewModel()
    {
        OnAreaList = new DelayCommand(async (obj) =>
        {
            await NavigateAsync(new CityViewModel(obj.ToString()));
        });

        OnMsg = new DelayCommand(async () =>
        {
            await MessageService.Alert("", Wordings.ReceivePrizeMsg, Wordings.Confirm);
        });

        OnNearbyLocations = new DelayCommand(async () =>
        {
            // Stops unless the user confirms the location notice.
            if (!await ShowConfirm(Wordings.AlertTitle, Wordings.LocationCheckMsg, Wordings.Continue, ""))
                return;

            //抓我目前Location
            var myLocation = await GetMyLocation();
            if (myLocation == null)
            {
                await ShowAlert(Wordings.GetLocationFailed);
                return;
            }

            var dbLocations = await GetDbLocation();
            if (dbLocations == null || !dbLocations.Any())
            {
                await ShowAlert(Wordings.NoStoresNearby);
                return;
            }

            // 設定取出距離
            var range = await GetShopRangeSetting();

            // Both null (no stores loaded) and an empty list (none in range) lead to the same
            // no-stores alert.
            var locations = RangeShopLocations(myLocation, dbLocations, range);

            if (locations == null || !locations.Any())
            {
                await ShowAlert(Wordings.NoStoresNearby);
                return;
            }

            await NavigateAsync(new LeafletMapViewModel()
            {
                MarkLocations = locations,
                AllStores = dbLocations,
                MyLocation = myLocation,
                SearchRange = range
            });
        });
    }

    /// <summary>
    /// Returns null when the store list is null or empty. Otherwise it returns a list, possibly
    /// empty, of stores whose Location.CalculateDistance from myLocation in kilometres is at most
    /// range. Stores with latitude outside ±90 or longitude outside ±180 are skipped. With range 1,
    /// a store 0.8 km away is kept and one 1.2 km away is not.
    /// </summary>
    private List<LocationEx> RangeShopLocations(Location myLocation, List<LocationEx> dbLocations, double range)
    {
        var markLocations = new List<LocationEx>();
        if (dbLocations != null && dbLocations.Any())
        {
            var src = new Location(myLocation.Latitude, myLocation.Longitude);
            foreach (var item in dbLocations)
            {
                if (item.Latitude > 90 || item.Latitude < -90 || item.Longitude > 180 || item.Longitude < -180)
                {
                    continue;
                }
                var dest = new Location(item.Latitude, item.Longitude);
                var dist = Location.CalculateDistance(src, dest, DistanceUnits.Kilometers);
                if (dist <= range)
                {
                    markLocations.Add(item);
                }
            }
            return markLocations;
        }
        return null;
    }

    private async Task<double> GetShopRangeSetting()
    {
        var response = await ServiceContext.CommonService.GetParameter(new GetParameterReq() { Key = "StoresSearchDistance" });

        if (CheckResult(response, true))
        {
            // The radius in kilometres comes from the StoresSearchDistance parameter. A blank
            // value, an unparsable value or a failed call all give 1. For example, "2.5" gives 2.5
            // and "abc" gives 1.
            return string.IsNullOrWhiteSpace(response.Result.Value) ?
                1d :
                double.TryParse(response.Result.Value, out var d) ? d : 1d;
        }

        return 1d;
    }

    private async Task<List<LocationEx>> GetDbLocation()
    {
        var locations = new List<LocationEx>();
        // Returns an empty list, never null, when the call fails or no store has coordinates.
        var response = await ServiceContext.GOVService.GetLocation();
        if (CheckResult(response, true) && response.Result != null)
        {
            // Stores without both coordinates are dropped. The address is carried over as Notes.
            var allLocations = response.Result
                .Where(x => x.Latitude.HasValue && x.Longitude.HasValue)
                .ToList();
            if (allLocations != null && allLocations.Any())
            {
                locations = allLocations.Select(x => new LocationEx
                {
                    StoreName = x.StoreName,
                    Notes = x.Address,
                    Latitude = x.Latitude.Value,
                    Longitude = x.Longitude.Value,
                }).ToList();
            }
        }

        return locations;
    }
}
