/*
 * Drives a two-position carousel of the user's barcodes. Position 0 is the mobile barcode, and
 * position 1 shows donation codes loaded from the service. OnChangeCarousel handles a requested
 * position: online it loads data through GetConnectionData, and offline it rebuilds the list
 * through GetDisConnectionData. OnIndexChange then picks CurrentBarCodeData out of BarCodeData
 * using CurrentIndex. GoManuallyStore opens the card edit form for MyStore in update mode.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Microsoft.Maui.Controls;
using Unity;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    public class MemberBarCodeViewModel : BaseViewModel
    {
        /// <summary>
        /// Set by the page that opens this one. GoManuallyStore passes it to the edit form and
        /// fills in its Old_CARD_NUM first.
        /// </summary>
        public MemberCardItemViewModel MyStore { get; set; }

        private int currentIndex;

        /// <summary>
        /// 條碼卡片中的條碼資料
        /// </summary>
        private List<BarCodeDataViewModel> barCodeData;
        public List<BarCodeDataViewModel> BarCodeData
        {
            get
            {
                return barCodeData;
            }

            set
            {
                barCodeData = value;
                RaisePropertyChange(nameof(BarCodeData));
            }
        }

        private BarCodeDataViewModel currentBarCodeData = new BarCodeDataViewModel();
        public BarCodeDataViewModel CurrentBarCodeData
        {
            get
            {
                return currentBarCodeData;
            }

            set
            {
                currentBarCodeData = value;
                RaisePropertyChange(nameof(CurrentBarCodeData));
            }
        }

        /// <summary>
        /// 輪播資料
        /// </summary>
        private List<Banner> bannerData;
        public List<Banner> BannerData
        {
            get
            {
                return bannerData;
            }

            set
            {
                bannerData = value;
                RaisePropertyChange(nameof(BannerData));
            }
        }


        public int CurrentIndex
        {
            get { return currentIndex; }
            set
            {
                currentIndex = value;
                RaisePropertyChange(nameof(CurrentIndex));
            }
        }

        public ICommand OnChangeCarousel { get; set; }
        public ICommand OnIndexChange { get; set; }
        public ICommand GoManuallyStore { get; set; }

        public MemberBarCodeViewModel(MemberCardItemViewModel memberCard)
        {
            OnIndexChange = new Command(()=> 
            {
                if (BarCodeData != null)
                {
                    // CurrentIndex is used directly as a list position. At index 1 this shows the
                    // first donation entry, or the HasData=false placeholder when there are none.
                    CurrentBarCodeData = BarCodeData[this.CurrentIndex];
                }
            });

            OnChangeCarousel = new DelayCommand((object arg) =>
            {
                // The argument is converted to Int16. A request for the position already shown
                // does nothing.
                Int16 index = Convert.ToInt16(arg);
                if (CurrentIndex != index)
                {
                    if (ConnectionService.IsConnected)
                    {
                        // Online, only a move to 0, or a move from 0 to 1, changes the index. Any
                        // other number or transition is ignored.
                        if (index == 0)
                            this.CurrentIndex = 0;
                        else if (index == 1 && CurrentIndex == 0)
                        {
                            // A count of 1 means only the mobile barcode is loaded, so donation
                            // data is fetched. GetConnectionData is async void, so CurrentIndex
                            // becomes 1 before that load finishes.
                            if (barCodeData.Count == 1)
                            {
                                this.GetConnectionData(arg);
                            }

                            this.CurrentIndex = 1;
                        }
                    }
                    else //切換為離線模式
                    {
                        // Offline, the list is rebuilt with only the mobile barcode on every
                        // change. A move to position 1 just shows the NoNetwork alert and leaves
                        // CurrentIndex unchanged.
                        this.GetDisConnectionData();
                        if (index == 0)
                            this.CurrentIndex = 0;
                        else if (index == 1 && CurrentIndex == 0)
                            ShowAlert(Wordings.NoNetwork);
                    }
                }
            });


            GoManuallyStore = new DelayCommand(async () =>
            {
               
                // Old_CARD_NUM comes from the constructor's card, while the form edits MyStore.
                // ManuallyStoreViewModel compares it with the submitted number to decide whether
                // to offer consolidation.
                this.MyStore.Old_CARD_NUM = memberCard.CARD_NUM;
                // Action is set on the constructor argument, so the form sees update mode through
                // MyStore only when both are the same object.
                memberCard.Action = ActionType.Update;
                await NavigateAsync(new ManuallyStoreViewModel(this.MyStore) { Title= Wordings.MainteMemberShipCardTitle });

            });
        }

        /// <summary>
        /// 離線模式的條碼切換
        /// </summary>
        protected void GetDisConnectionData()
        {
            // Builds a one-entry list holding just the mobile barcode marked IsMain, and selects
            // that entry.
            var dataSource = new List<BarCodeDataViewModel>();
            dataSource.Add(new BarCodeDataViewModel()
            {
                BarCodeText = this.CurrentUser.MobileBarcode,
                IsMain = true,
                BarCodeName = $"{Wordings.MobileBarCode}：{this.CurrentUser.MobileBarcode}",
                BarCodeFullName = $"{Wordings.MobileBarCode}：{this.CurrentUser.MobileBarcode}",
            });
            this.BarCodeData = dataSource;
            CurrentBarCodeData = this.BarCodeData[0];
        }
        
        private string GetAboutAPPItem()
        {
            // Returns the stored customer-service JSON. When none is stored, a default
            // AboutAPPItem is serialized and stored, and the return value of SetCustomerService is
            // used instead.
            if (ServiceContext.CommonService.GetCustomerService(SystemKey.CustomerService) == null)
            {
                AboutAPPItem Model = new AboutAPPItem();
                return ServiceContext.CommonService.SetCustomerService(SystemKey.CustomerService, JsonConvert.SerializeObject(Model));
            }
            else
                return ServiceContext.CommonService.GetCustomerService(SystemKey.CustomerService);
        }

        /// <summary>
        /// 網路模式的條碼切換
        /// </summary>
        protected override async void GetConnectionData(object arg)
        {
            // The loading scope covers the whole fetch and the list rebuild.
            using (LoadingScope)
            {
                // The UpdateTime from the stored AboutAPPItem is passed to GetMainData.
                var model = Newtonsoft.Json.JsonConvert.DeserializeObject<AboutAPPItem>(GetAboutAPPItem());
                var result = await ServiceContext.UserService.GetMainData(model.UpdateTime);
                if (CheckResult(result))
                {
                    if (result.Result != null)
                    {
                        var dataSource = new List<BarCodeDataViewModel>();
                        dataSource.Add(new BarCodeDataViewModel()
                        {
                            BarCodeText = this.CurrentUser.MobileBarcode,
                            IsMain = true,
                            BarCodeName = $"{Wordings.MobileBarCode}：{this.CurrentUser.MobileBarcode}",
                            BarCodeFullName = $"{Wordings.MobileBarCode}：{this.CurrentUser.MobileBarcode}",
                        });

                        if (result.Result.DonateItems != null &&
                           result.Result.DonateItems.Any())
                        {
                            dataSource.AddRange(result.Result.DonateItems.Select(c => new Invoice.ViewModel.BarCodeDataViewModel
                            {
                                BarCodeText = c.DonationCode,
                                BarCodeName = c.DonationName,
                                BarCodeFullName = c.FullDonationName
                            }));
                        }
                        else
                        {
                            // With no donation items, a HasData=false placeholder still gives the
                            // list a second entry for position 1.
                            dataSource.Add(new BarCodeDataViewModel()
                            {
                                HasData = false
                            });
                        }

                        this.BarCodeData = dataSource;
                        // After each successful load the selection goes back to the mobile barcode
                        // entry.
                        CurrentBarCodeData = this.BarCodeData[0];
                    }
                }
            }
        }
    }
}
