/*
 * Lists the distinct city names of one zone, lets the user filter them, and opens a city's areas.
 * GetConnectionData fetches all locations and keeps those whose ZoneName equals the argument's
 * string form. It stores the full rows in initLocations and the city names in initlocationData,
 * and LocationData starts out holding that same list. Search and cancel switch LocationData
 * between a filtered copy and the full name list. Choosing a city passes its matching rows to
 * AreaViewModel.
 */
using System.Linq;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace CYBERIO.Invoice.ViewModel
{
    public class CityViewModel : BaseViewModel
    {
        private string searchText;
        public List<string> LocationData
        {
            get { return locationData; }
            set
            {
                locationData = value;
                RaisePropertyChange("LocationData");
            }
        }
        public string SearchText
        {
            get { return searchText; }
            set
            {
                searchText = value;
                RaisePropertyChange("SearchText");
            }
        }
        private List<string> locationData;
        private List<LocationData> initLocations;
        protected List<string> initlocationData;
        public ICommand OnSearch { get; set; }
        public ICommand OnCancel { get; set; }
        public ICommand OnNextPage { get; set; }





        public CityViewModel() : this(null)
        {
        }

        public CityViewModel(object arg) : base(arg)
        {
            OnSearch = new DelayCommand(() =>
            {
                if (initlocationData != null)
                {
                    if (!string.IsNullOrEmpty(SearchText))
                    {
                        // Case-sensitive substring match against the full list rather than the
                        // shown one, so each search starts from all cities.
                        LocationData = initlocationData.Where(c => c.Contains(SearchText)).ToList();
                    }
                    else
                    {
                        LocationData = initlocationData;
                    }
                }
            });
            OnCancel = new DelayCommand(() =>
            {
                LocationData = initlocationData;
            });
            OnNextPage = new DelayCommand(async (object city) =>
            {
                if (initlocationData != null)
                {
                    // Every location row for that city is passed on, not only the first.
                    var findData = initLocations.Where(c => c.CityName == city.ToString()).ToList();
                    await NavigateAsync(new AreaViewModel(findData));
                }


            });
        }

        protected override async void GetConnectionData(object arg)
        {
            base.GetConnectionData(arg);
            var zone = arg.ToString();
            using (LoadingScope)
            {
                var response = await ServiceContext.GOVService.GetLocation();
                if (CheckResult(response, true))
                {
                    if (CheckSkip(response))
                    {
                        // When CheckSkip accepts the response, both lists keep their earlier
                        // values.
                        return;
                    }
                    initLocations = response.Result.Where(c => c.ZoneName == zone).ToList();
                    // Repeated and blank city names are removed before display.
                    LocationData = initlocationData = initLocations.Select(c => c.CityName).Distinct().Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                }
            }
        }

    }
}
