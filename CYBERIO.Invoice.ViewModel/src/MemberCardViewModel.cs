/*
 * Loads the user's member cards from the user service, replaces local links that fail a URL check,
 * sorts the cards, shows them, and pushes the same cards to the device's membership-card widget.
 * The constructor starts a load and builds the commands. OnAppearing reloads only when the static
 * Update flag has been set, then clears it. Deleting a card, reordering the list and each reload
 * all send the current cards to the widget again. Reordering also writes each card's position back
 * to the service.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    public class MemberCardViewModel : BaseViewModel
    {
        private ObservableListCollection<MemberCardItemViewModel> storeList;
        public ObservableListCollection<MemberCardItemViewModel> MyStoreList
        {
            get => storeList;
            set
            {
                storeList = value;
                RaisePropertyChange("MyStoreList");
            }
        }

        public ICommand OnSelectStore { get; set; }
        public ICommand OnDelete { get; set; }

        public ICommand GoCreateMemberCard { get; set; }
        /// <summary>
        /// Static, so the flag is shared by every instance. Setting it makes the next OnAppearing
        /// reload the list once.
        /// </summary>
        public static bool Update { get; set; }
        public double ListviewHeight { get; set; }
        public override void OnAppearing()
        {
            if (Update)
            {
                GetStoreData();
                Update = false;
            }
        }

        private bool _allowOrdering;
        public bool AllowOrdering
        {
            get => _allowOrdering;
            set => SetProperty(ref _allowOrdering, value);
        }

        public MemberCardViewModel()
        {
            GetStoreData();
            LoadPageDataAndAction();
        }

        private void LoadPageDataAndAction()
        {
            // The list height is 70% of the screen in device-independent units. For example, a
            // 2400-pixel-high display at density 3 gives 2400 / 3 * 0.7 = 560.
            ListviewHeight = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density * 0.7;
            OnSelectStore = new DelayCommand<MemberCardItemViewModel>(async item =>
            {
                await NavigateAsync(new MemberBarCodeViewModel(item)
                {
                    MyStore = item
                });
            });

            GoCreateMemberCard = new DelayCommand(async () => { await NavigateAsync(new CreateMemberCardViewModel()); });
            OnDelete = new DelayCommand<MemberCardItemViewModel>(async card =>
            {
                // The card is deleted only after the user confirms a dialog that has an empty
                // title.
                if (await ShowConfirm("", Wordings.DeleteInvoiceMsg))
                {
                    using (LoadingScope)
                    {
                        var result = await ServiceContext.UserService.DeleteMemberCard(card.MemberCard);
                        // The card leaves the local list and the widget only when the service
                        // reports success, so a failed delete leaves both unchanged.
                        if (CheckResult(result, true))
                        {
                            MyStoreList.Remove(card);
                            // The widget is rebuilt from the cards that remain after the removal.
                            UnityContext.DeviceService.SetMemberShipCardWidget(MyStoreList.ToList().Select(x => x.MemberCard).ToList());
                        }
                    }
                }
            });
        }
        public async Task PushToMemberBarcodePageAsync(string id)
        {
            // Clears the pending widget id held on SplashViewModel before the list is reloaded.
            SplashViewModel.IdForWidget = null;
            await GetStoreData();
            // Convert.ToInt32 throws FormatException for a non-numeric id and returns 0 for a null
            // id. If no card has the id, nothing happens.
            var store = MyStoreList.FirstOrDefault(x => x.Id == Convert.ToInt32(id));
            if (store != null)
            {
                await NavigateAsync(new MemberBarCodeViewModel(store)
                {
                    MyStore = store
                });
            }
        }
        private async Task GetStoreData()
        {
            var result = await ServiceContext.UserService.GetStoreList(CurrentUser.MobileBarcode);
            if (CheckResult(result) && result.Result != null)
            {
                foreach (var l in result.Result)
                {
                    // Contains("http") also matches https links. Only remote links that fail the
                    // existence check are replaced, and they fall back to the bundled
                    // membership.png image.
                    if (l.StorePngLink.Contains("http") && !CYBERIOExtensions.isURLExist(l.StorePngLink))
                    {
                        l.StorePngLink = "membership.png";
                    }
                }
                // SORT is ordered by its numeric value; non-numeric values go last.
                MyStoreList = new ObservableListCollection<MemberCardItemViewModel>(
                    result.Result.OrderBy(x => int.TryParse(x.SORT, out var n) ? n : int.MaxValue)
                                 .ThenBy(x => x.SORT)
                                 .Select(x => new MemberCardItemViewModel(x))
                                 .ToList());
                // 自訂控制小工具 Model
                UnityContext.DeviceService.SetMemberShipCardWidget(MyStoreList.Select(x => x.MemberCard).ToList());

                // Each reload builds a new collection, so this handler is attached to that new
                // collection only.
                this.MyStoreList.OrderChanged += async (sender, e) =>
                {
                  
                    // Each card's SORT is rewritten to its new index, so three cards become "0",
                    // "1" and "2". The numeric sort in GetStoreData then restores this order on
                    // the next load.
                    for (int i = 0; i < MyStoreList.Count; i++)
                    {
                        MyStoreList[i].MemberCard.SORT = i.ToString();
                        // The cards are saved one at a time, and each update is awaited before the
                        // next starts.
                        await ServiceContext.UserService.UpdateMemberCard(MyStoreList[i].MemberCard);

                    }
                    // The widget is given the cards in their current order.
                    UnityContext.DeviceService.SetMemberShipCardWidget(MyStoreList.Select(x => x.MemberCard).ToList());
                  
                };
                
            }
        }

    }
}
