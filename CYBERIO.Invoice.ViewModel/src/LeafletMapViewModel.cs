/*
 * Builds a self-contained Leaflet HTML page showing the user's position and nearby stores.
 * OnRefresh gets the device location and keeps the stores from AllStores within SearchRange
 * kilometres of it in MarkLocations. It then redraws: MapDisplay turns MyLocation and
 * MarkLocations into a JavaScript array and a map setup call, splices them into a fixed HTML
 * template and assigns the result to HtmlSource. GetConnectionData only redraws, so nothing is
 * drawn until MyLocation has been set.
 */
using Microsoft.Maui.Devices.Sensors;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// 電子地圖
    /// </summary>
    public class LeafletMapViewModel : BaseViewModel
    {
        private string _htmlSource;

        private List<LocationEx> _markLocations;

        private LocationEx _myLocation;

        /// <summary>
        /// Radius in kilometres, compared inclusively; at 0, only stores at the exact current
        /// coordinates pass.
        /// </summary>
        private double _searchRange;

        /// <summary>
        /// While this is null or empty, a refresh leaves MarkLocations null and only the position
        /// is drawn.
        /// </summary>
        private List<LocationEx> _allStores;


        /// <summary>
        /// htmlSource
        /// </summary>
        public string HtmlSource
        {
            get
            {
                return _htmlSource;
            }

            set
            {
                _htmlSource = value;
                RaisePropertyChange("HtmlSource");
            }
        }

        /// <summary>
        /// 標記清單
        /// </summary>
        public List<LocationEx> MarkLocations
        {
            get
            {
                return _markLocations;
            }

            set
            {
                _markLocations = value;
                RaisePropertyChange("MarkLocations");
            }
        }

        /// <summary>
        /// 我的位置
        /// </summary>
        public LocationEx MyLocation
        {
            get
            {
                return _myLocation;
            }

            set
            {
                _myLocation = value;
                RaisePropertyChange("MyLocation");
            }
        }

        /// <summary>
        /// 搜尋範圍
        /// </summary>
        public double SearchRange
        {
            get
            {
                return _searchRange;
            }

            set
            {
                _searchRange = value;
                RaisePropertyChange("SearchRange");
            }
        }

        /// <summary>
        /// 所有商店
        /// </summary>
        public List<LocationEx> AllStores
        {
            get
            {
                return _allStores;
            }

            set
            {
                _allStores = value;
                RaisePropertyChange("AllStores");
            }
        }




        /// <summary>
        /// 重新整理
        /// </summary>
        public ICommand OnRefresh { get; set; }

        public LeafletMapViewModel()
        {
            OnRefresh = new DelayCommand(async () =>
            {
                var myLocation = await GetMyLocation();
                // Without a location, the previous map and marks stay as they were.
                if (myLocation == null)
                {
                    return;
                }
                MyLocation = myLocation;
                MarkLocations = RangeShopLocations(myLocation, AllStores, SearchRange);
                await MapDisplay();
            });
        }

        /// <summary>
        /// 根據範圍找出店家
        /// </summary>
        /// <param name="myLocation">位置</param>
        /// <param name="dbLocations">資料庫商店</param>
        /// <param name="range">範圍公里</param>
        /// <returns>範圍內店家</returns>
        private List<LocationEx> RangeShopLocations(Location myLocation, List<LocationEx> dbLocations, double range)
        {
            // Returns null, not an empty list, when dbLocations is null or empty; otherwise
            // returns a new list, which is empty if no store is in range.
            List<LocationEx> newLocations = new List<LocationEx>();

            //無資料，回傳空
            if (dbLocations != null && dbLocations.Any())
            {
                Location currentLocation = new Location(myLocation.Latitude, myLocation.Longitude);

                foreach (var location in dbLocations)
                {
                    Location newLocation = new Location(location.Latitude, location.Longitude);
                    // Distance in kilometres between the two points; with range 2, a store 2.0 km
                    // away is kept and one 2.3 km away is dropped.
                    var distance = Location.CalculateDistance(currentLocation, newLocation, DistanceUnits.Kilometers);

                    if (distance <= range)
                    {
                        newLocations.Add(location);
                    }
                }

                return newLocations;
            }

            return null;
        }

        /// <summary>
        /// async void: base setup runs first, then a redraw that returns at once while MyLocation
        /// is null.
        /// </summary>
        protected override async void GetConnectionData(object arg)
        {
            base.GetConnectionData(arg);

            await MapDisplay();
        }

        /// <summary>
        /// 將文字轉為彈出視窗內容，可放入 JavaScript 字串
        /// </summary>
        private static string EncodePopupText(string text)
        {
            // HTML-encodes first, so tags and ampersands in store data show as text in the popup.
            // It then escapes the result for a single-quoted JavaScript literal, so quotes and
            // backslashes cannot end it. Null becomes an empty string.
            return HttpUtility.JavaScriptStringEncode(WebUtility.HtmlEncode(text ?? string.Empty));
        }

        /// <summary>
        /// 地圖貼標
        /// </summary>
        /// <returns>繪製地圖</returns>
        private async Task MapDisplay()
        {
            //如果沒有取到定位，直接返回
            if (MyLocation == null)
            {
                // MyLocation is read for the map centre and the first marker below, so drawing
                // stops without it.
                return;
            }

            // Zoom 16, centred on the user; the coordinates are written with a decimal point whatever the phone's language.
            string mapScript = FormattableString.Invariant($" L.map('map').setView([{MyLocation.Latitude},{MyLocation.Longitude}], 16);");

            // Each store adds a leading comma and one [popup, lat, lng] entry, so two stores give
            // ",[..],[..]", ready to follow the position entry.
            string notes = "";
            if (MarkLocations != null)
            {
                foreach (LocationEx ex in MarkLocations)
                {
                    // Invariant formatting keeps coordinates as 25.03 rather than 25,03, which
                    // would split one array element into two.
                    notes += FormattableString.Invariant($",['<b>{EncodePopupText(ex.StoreName)}</b><br>{EncodePopupText(ex.Notes)}',{ex.Latitude},{ex.Longitude}]");
                }
            }

            string myLocation = "";
            // The first array entry is always the user's position, with stores after it. The
            // template's loop gives index 0 the default marker with its popup opened and every
            // later entry the red icon.
            if (string.IsNullOrWhiteSpace(notes))
            {
                myLocation = FormattableString.Invariant($"[['現在位置',{MyLocation.Latitude},{MyLocation.Longitude}]];");
            }
            else
            {
                myLocation = FormattableString.Invariant($"[['現在位置',{MyLocation.Latitude},{MyLocation.Longitude}]{notes}];");
            }


            // myLocation becomes the planes array, and mapScript the L.map call that the tile
            // layer and markers are added to. The page loads Leaflet and jQuery from the network
            // when shown.
            HtmlSource = @"
<html>
<head>
             <meta charset='utf-8' />
             <link rel='stylesheet' href='https://unpkg.com/leaflet@1.5.1/dist/leaflet.css' integrity='sha512-xwE/Az9zrjBIphAcBb3F6JVqxf46+CDLwfLMHloNu6KEQCAWi6HcDUbeOfBIptF7tcCzusKFjFw2yuvEpDL9wQ==' crossorigin=''/>
             <script src='https://unpkg.com/leaflet@1.5.1/dist/leaflet.js' integrity='sha512-GffPMF3RvMeYyc1LWMHtK8EbPv0iNZ8/oTtHPx9/cc2ILxQ+u905qIwdpULaqDkyBKgOaB57QTMg7ztg8Jm2Og==' crossorigin=''></script>
             <script src='https://ajax.googleapis.com/ajax/libs/jquery/3.4.1/jquery.min.js'></script>
</head>
<body>
    <div id='map' style='width: 100vw; height:100vh'></div>
<script>
                $(document).ready(
                  function getLocation() {
                    var planes =" + myLocation + @"
                    var map =" + mapScript + @"
                      mapLink ='<a href=""http://openstreetmap.org"">OpenStreetMap</a>';
                   	L.tileLayer('https://{s}.tile.openstreetmap.org/{z}/{x}/{y}.png', {
		maxZoom: 18,
				attribution: 'Map data &copy; <a href=""https://www.openstreetmap.org/copyright"">©OpenStreetMap</a> contributors' 		
	}).addTo(map);
            var redIcon = new L.Icon({
              iconUrl: 'https://raw.githubusercontent.com/pointhi/leaflet-color-markers/master/img/marker-icon-2x-red.png',
              shadowUrl: 'https://cdnjs.cloudflare.com/ajax/libs/leaflet/0.7.7/images/marker-shadow.png',
              iconSize: [25, 41],
              iconAnchor: [12, 41],
              popupAnchor: [1, -34],
              shadowSize: [41, 41]
            });


       for (var i = 0; i < planes.length; i++) {
            if(i>0)
            {
            	marker = new L.marker([planes[i][1],planes[i][2]],{icon :redIcon})
            				    .bindPopup(planes[i][0])
            				    .addTo(map);
            }else
            {
            	marker = new L.marker([planes[i][1],planes[i][2]])
            				    .bindPopup(planes[i][0])
            				    .addTo(map).openPopup();
            }}});
</script>
</body>
</html>";
        }
    }

    /// <summary>
    /// A Location that also carries the store name and notes shown in the marker popup.
    /// </summary>
    public class LocationEx : Location
    {
        public string StoreName { get; set; }

        public string Notes { get; set; }
    }
}
