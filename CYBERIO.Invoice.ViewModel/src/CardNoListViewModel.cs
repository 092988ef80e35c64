/*
 * Shows the user's invoice carriers and handles the actions on them: loading the list,
 * pull-to-refresh, opening a carrier to rename it, creating a carrier and releasing one. Each
 * reload goes through LoadCarrierList. It runs when connection data arrives, on refresh, after a
 * successful release, and on appearing when the static NeedRefresh flag is set. Command handlers
 * set IsLoading themselves around service calls and navigation, while LoadCarrierList uses
 * LoadingScope.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    public class CardNoListViewModel : BaseViewModel
    {
        private List<CardItem> cardLists;
        private bool _isRefreshing;
        public List<CardItem> CardLists
        {
            get { return cardLists; }
            set
            {
                cardLists = value;
                RaisePropertyChange("CardLists");

            }
        }
        public bool IsRefreshing
        {
            get
            {
                return _isRefreshing;
            }
            set
            {
                _isRefreshing = value;
                this.RaisePropertyChange("IsRefreshing");
            }
        }
        public double ListviewHeight { get; set; }
        public ICommand GoCreateCarrier { get; set; }
        public ICommand OnCardTapped { get; set; }
        public ICommand OnRefresh { get; set; }
        public ICommand OnDelete { get; set; }
        /// <summary>
        /// Static, so every instance shares one flag; OnAppearing reloads only when it is true and
        /// then clears it.
        /// </summary>
        public static bool NeedRefresh { get; set; }
        /// <summary>
        /// Read from the current user once, when the instance is created, because property
        /// initializers run before the constructor body.
        /// </summary>
        public string Code { get; set; } = UnityContext.UserInfoService.GetCurrentUser().MobileBarcode;
        public CardNoListViewModel()
        {
            // Three quarters of the screen height in device-independent units: pixel height
            // divided by density, e.g. 2400 / 3.0 * 0.75 = 600. Set only here, with no change
            // notification.
            ListviewHeight = Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo.Height / Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo.Density * 0.75;
            GoCreateCarrier = new DelayCommand(async () =>
            {
                await NavigateAsync(new CreateCardViewModel());
            });
            OnCardTapped = new DelayCommand<CardItem>(async (CardItem card) =>
            {
                IsLoading = true;
                // Trims the name to at most 20 characters on the tapped object itself, so the item
                // held in the list changes too, before it goes to the rename page.
                card.CarrierName = card.CarrierName.SafeSubstring(0, 20);
                await NavigateAsync(new RenameCarrierViewModel { CardItem = card, CarrierTypeC = card.CarrierTypeName });
                IsLoading = false;
            });
            OnRefresh = new DelayCommand(async () =>
            {
                await LoadCarrierList();
                // Cleared once the reload returns so the refresh indicator stops, even when the
                // result check failed.
                IsRefreshing = false;
            });
            OnDelete = new DelayCommand<CardItem>(async (CardItem card) =>
            {
                // Nothing is sent unless the user confirms.
                var checkresult = await MessageService.Alert(string.Empty, Wordings.CheckDeleteData, Wordings.Confirm, Wordings.AlertCancel);
                if (checkresult)
                {
                    IsLoading = true;
                    ReleaseCarrierAggregateReq re = new ReleaseCarrierAggregateReq();
                    re.CardCode = card.CarrierType;
                    re.CarrierId2 = card.CarrierId2;
                    re.Mobile = CurrentUser.Mobile;
                    var r = await ServiceContext.UserService.ReleaseCarrierAggregate(re);
                    // Loading is turned off before the result check, and the list reloads only
                    // when the release succeeded.
                    IsLoading = false;
                    if (CheckResult(r, true))
                        await LoadCarrierList();
                }
                    
            });
        }
        protected override async void GetConnectionData(object arg)
        {
            base.GetConnectionData(arg);

            await LoadCarrierList();

        }

        private async System.Threading.Tasks.Task LoadCarrierList()
        {
            using (LoadingScope)
            {
                var res = await ServiceContext.UserService.GetCarrierList();
                // On a failed result CardLists keeps its previous list.
                if (CheckResult(res, true))
                {
                    CardLists = res.Result;
                }
            }
        }
        public override async void OnAppearing()
        {
            base.OnAppearing();
            if (NeedRefresh)
            {
                await LoadCarrierList();
                NeedRefresh = false;
            }

        }
        /// <summary>
        /// Maps a carrier type code to its display wording; any unrecognised code yields an empty
        /// string.
        /// </summary>
        private string CardTypeCovert(string cardType)
        {
            switch (cardType)
            {
                case "CQ0001":
                    return Wordings.CardTypeCQ0001;
                case "3J0002":
                    return Wordings.CardType3J0002;
                case "1K0001":
                    return Wordings.CardType1K0001;
                case "1H0001":
                    return Wordings.CardType1H0001;
                case "2G0001":
                    return Wordings.CardType2G0001;
                case "EK0002":
                    return Wordings.CardTypeEK0002;
                case "1J0001":
                    return Wordings.CardType1J0001;
                case "5G0001":
                    return Wordings.CardType5G0001;
                default:
                    return "";
            }
        }
    }
}
