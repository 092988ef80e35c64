/*
 * Drives the home screen: a barcode carousel whose first slide is the user's mobile barcode and
 * whose later slides are donation codes, a banner list, a new-notification flag and screen
 * brightness control. Offline, the constructor builds a one-slide list; online, GetConnectionData
 * fetches main data, saves flags to Preferences and the system-value store, rebuilds the carousel
 * and starts banner loading. Setting CurrentIndex also sets CurrentBarCodeData. Brightness goes to
 * full when toggled on and is restored from oldBrightness when toggled off, when the modal barcode
 * view opens, or when the page disappears.
 */
using CommunityToolkit.Mvvm.Messaging;
using CYBERIO.Invoice;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    public class HomeViewModel : BaseViewModel
    {
        private bool isNotifyNew;
        private int currentIndex;
        private bool screenBrightnessFlag;
        private bool customerServiceUpdated;

        /// <summary>
        /// Starts as an empty slide so bindings have an object before any data arrives.
        /// </summary>
        private BarCodeDataViewModel currentBarCodeData = new BarCodeDataViewModel();

        private List<Banner> bannerData;
        private List<BarCodeDataViewModel> barCodeData;


        /// <summary>
        /// Starts at the device default and is replaced with whatever SetBrightness(1f) returns
        /// when full brightness is switched on; every restore path writes this value back.
        /// </summary>
        private float oldBrightness = UnityContext.DeviceService.GetDefaultBrightness();

        public bool ScreenBrightnessFlag
        {
            get { return screenBrightnessFlag; }
            set
            {
                screenBrightnessFlag = value;
                RaisePropertyChange(nameof(ScreenBrightnessFlag));
            }
        }

        public List<BarCodeDataViewModel> BarCodeData
        {
            get { return barCodeData; }
            set
            {
                barCodeData = value;
                RaisePropertyChange(nameof(BarCodeData));
            }
        }

        public int CurrentIndex
        {
            get { return currentIndex; }
            // Also selects the matching slide, so the index must be within the loaded list: with
            // two slides only 0 or 1 is valid.
            set
            {
                currentIndex = value;
                RaisePropertyChange(nameof(CurrentIndex));
                CurrentBarCodeData = BarCodeData[CurrentIndex];
            }
        }

        public BarCodeDataViewModel CurrentBarCodeData
        {
            get { return currentBarCodeData; }
            set
            {
                currentBarCodeData = value;
                RaisePropertyChange(nameof(CurrentBarCodeData));
            }

        }

        public override ICommand OnGoMyBarCode { get; set; }

        public ICommand OnChangeDetailPage { get; set; }

        public ICommand OnIndexChange { get; set; }

        public ICommand OnScreenBrightnessFlagChange { get; set; }

        public ICommand OnChangeCarousel { get; set; }

        public ICommand OnTapBanner { get; set; }

        public ICommand OnCopyText { get; set; }

        public ICommand OnGoQRScan { get; set; }

        public List<Banner> BannerData
        {
            get { return bannerData; }
            set
            {
                bannerData = value;
                RaisePropertyChange(nameof(BannerData));
            }
        }

        public bool IsNotifyNew
        {
            get { return isNotifyNew; }
            set
            {
                isNotifyNew = value;
                RaisePropertyChange(nameof(IsNotifyNew));
            }
        }

        public bool updateCustomerService
        {
            get { return customerServiceUpdated; }
            set
            {
                customerServiceUpdated = value;
                RaisePropertyChange(nameof(updateCustomerService));
            }
        }

        /// <summary>
        /// Offline, the single user-barcode slide is built at once; the online list is built later
        /// in GetConnectionData.
        /// </summary>
        public HomeViewModel()
        {
            if (!ConnectionService.IsConnected)
            {
                GetDisConnectionData();
            }

            // The stored new-notification flag is cleared before the list opens, so the badge
            // stays off on later loads until the server reports new items again.
            this.OnGoNotifyList = new DelayCommand(async () =>
            {
                try
                {
                    await ServiceContext.CommonService.SetSystemValue(SystemKey.NotifyNew, "false");
                    IsNotifyNew = false;
                    await this.NavigationService.NavigateDetailAsync(nameof(NotifyListViewModel));

                }
                catch
                {
                    await ShowAlert(Wordings.SystemErr);
                }
            });

            this.OnGoQRScan = new DelayCommand(async () =>
            {
                try
                {

                    await this.NavigationService.NavigateDetailAsync(nameof(QRCodeScanViewModel));
                }
                catch
                {
                    await ShowAlert(Wordings.SystemErr);
                }
            });

            this.OnTapBanner = new DelayCommand<Banner>(async (item) =>
            {
                try
                {
                    // Only non-blank, well-formed absolute URLs are opened; a null banner or a
                    // relative link is ignored without any alert.
                    if (item != null && !string.IsNullOrWhiteSpace(item.UrlLink) && Uri.IsWellFormedUriString(item.UrlLink, UriKind.Absolute))
                    {
                        await Microsoft.Maui.ApplicationModel.Launcher.TryOpenAsync(item.UrlLink);
                    }
                }
                catch
                {
                    await ShowAlert(Wordings.SystemErr);
                }
            });

            // Each known menu label maps to one detail page; text matching no case does nothing.
            this.OnChangeDetailPage = new DelayCommand<string>(text =>
            {
                switch (text)
                {
                    case "發票存摺":
                        NavigationService.NavigateDetailAsync(nameof(MyInvoiceListViewModel));
                        break;
                    case "對獎專區":
                        NavigationService.NavigateDetailAsync(nameof(PrizeNoViewModel));
                        break;
                    case "我要領獎":
                        NavigationService.NavigateDetailAsync(nameof(AwardListViewModel));
                        break;
                    case "捐贈專區":
                        NavigationService.NavigateDetailAsync(nameof(DonateInvoiceViewModel));
                        break;
                    case "載具歸戶":
                        NavigationService.NavigateDetailAsync(nameof(CardNoListViewModel));
                        break;
                    case "系統設定":
                        NavigationService.NavigateDetailAsync(nameof(NotifySettingViewModel));
                        break;
                }

            });

            // Re-syncs the slide with the current index and does nothing while BarCodeData is
            // still null.
            this.OnIndexChange = new Command(async () =>
            {
                try
                {
                    if (BarCodeData != null)
                    {
                        CurrentBarCodeData = BarCodeData[CurrentIndex];
                    }
                }
                catch
                {
                    await ShowAlert(Wordings.SystemErr);
                }
            });

            // Brightness is turned off and restored before the modal carousel opens, which gets
            // the whole slide list and the current index.
            this.OnGoMyBarCode = new DelayCommand(async () =>
            {
                try
                {
                    ScreenBrightnessFlag = false;
                    UnityContext.DeviceService.SetBrightness(oldBrightness);
                    await this.PushModalAsync(new MyBarCodeCarouseViewModel(BarCodeData, CurrentIndex));
                }
                catch { await ShowAlert(Wordings.SystemErr); }
            });

            // Turning on stores SetBrightness(1f)'s return value in oldBrightness; turning off
            // writes that value back.
            this.OnScreenBrightnessFlagChange = new DelayCommand(async () =>
            {
                try
                {
                    ScreenBrightnessFlag = !ScreenBrightnessFlag;

                    if (ScreenBrightnessFlag)
                    {
                        oldBrightness = UnityContext.DeviceService.SetBrightness(1f);
                    }
                    else
                    {
                        UnityContext.DeviceService.SetBrightness(oldBrightness);
                    }
                }
                catch
                {
                    await ShowAlert(Wordings.SystemErr);
                }
            });

            // The argument is converted to a short, and an unchanged index does nothing. Moving to
            // 0 always sets index 0. Moving from 0 to 1 online shows slide 1 when donation slides
            // exist and otherwise reloads; offline it shows the no-network alert. Other moves are
            // ignored: going from 1 to 2 leaves CurrentIndex at 1.
            this.OnChangeCarousel = new DelayCommand(async arg =>
            {
                try
                {
                    var index = Convert.ToInt16(arg);
                    if (CurrentIndex != index)
                    {
                        if (ConnectionService.IsConnected)
                        {
                            if (index == 0)
                            {
                                CurrentIndex = 0;
                            }
                            else if (index == 1 && CurrentIndex == 0)
                            {

                                // A count of one means only the user's barcode is loaded, so
                                // donation data is fetched and the carousel stays on the first slide.
                                if (barCodeData.Count == 1)
                                {
                                    GetConnectionData(arg);
                                    // GetConnectionData is async void and is not awaited, so the
                                    // index is reset while the reload may still be running.
                                    CurrentIndex = 0;
                                }
                                else
                                {
                                    CurrentIndex = 1;
                                }
                            }
                        }
                        else
                        {
                            // Offline, the list is first rebuilt to the single user-barcode slide,
                            // whatever index was requested.
                            GetDisConnectionData();

                            if (index == 0)
                            {
                                CurrentIndex = 0;
                            }
                            else if (index == 1 && CurrentIndex == 0)
                            {
                                ShowAlert(Wordings.NoNetwork);
                            }
                        }
                    }
                }
                catch
                {
                    await ShowAlert(Wordings.SystemErr);
                }
            });

            // The alert text differs for the user's own barcode and for a donation code, but the
            // clipboard always gets the current slide's BarCodeText.
            this.OnCopyText = new DelayCommand(async () =>
            {
                try
                {
                    if (this.CurrentBarCodeData.IsMain)
                    {
                        await ShowAlert(string.Format(Wordings.CopySuccess, this.CurrentUser.MobileBarcode));
                    }
                    else
                    {
                        await ShowAlert(string.Format(Wordings.CopySuccess2, this.CurrentBarCodeData.BarCodeFullName, this.CurrentBarCodeData.BarCodeText));
                    }

                    UnityContext.DeviceService.SetTextToClipboard(CurrentBarCodeData.BarCodeText);
                }
                catch
                {
                    await ShowAlert(Wordings.SystemErr);
                }
            });
        }

        /// <summary>
        /// Both labels get the same prefixed barcode text; only the slide is selected, and
        /// CurrentIndex keeps its value.
        /// </summary>
        protected void GetDisConnectionData()
        {
            var disBarCodeData = new List<BarCodeDataViewModel>();
            disBarCodeData.Add(new BarCodeDataViewModel() { BarCodeText = this.CurrentUser.MobileBarcode, IsMain = true, BarCodeName = Wordings.MobileBarCode + "：" + this.CurrentUser.MobileBarcode, BarCodeFullName = Wordings.MobileBarCode + "：" + this.CurrentUser.MobileBarcode });
            this.BarCodeData = disBarCodeData;
            this.CurrentBarCodeData = BarCodeData[0];
        }

        /// <summary>
        /// When the lookup returns null, a serialized empty AboutAPPItem is stored and
        /// SetCustomerService's result is returned; otherwise the stored JSON is read a second time
        /// and returned.
        /// </summary>
        private string GetAboutAPPItem()
        {
            if (ServiceContext.CommonService.GetCustomerService(SystemKey.CustomerService) == null)
            {
                return ServiceContext.CommonService.SetCustomerService(SystemKey.CustomerService, JsonConvert.SerializeObject(new AboutAPPItem()));
            }
            else
            {
                return ServiceContext.CommonService.GetCustomerService(SystemKey.CustomerService);
            }
        }
        /// <summary>
        /// The stored item's UpdateTime goes with the main-data request. On success it sets the
        /// notification flag, may broadcast a menu reload, rebuilds the carousel, saves server
        /// settings and starts the award check. Push navigation runs afterward whatever the
        /// outcome.
        /// </summary>
        protected override async void GetConnectionData(object arg)
        {

            AboutAPPItem item = JsonConvert.DeserializeObject<AboutAPPItem>(GetAboutAPPItem());

            UserService service = ServiceContext.UserService;

            DateTime? UpdateTime = item.UpdateTime;

            Response<MainData> data;

            using (this.LoadingScope)
            {
                data = await service.GetMainData(UpdateTime);

                if (CheckResult(data, false) && data.Result != null)
                {

                    // A true value from the server wins and is saved; otherwise the saved flag is
                    // used, defaulting to false.
                    if (data.Result.IsNotifyNew)
                    {
                        IsNotifyNew = data.Result.IsNotifyNew;
                        await ServiceContext.CommonService.SetSystemValue(SystemKey.NotifyNew, data.Result.IsNotifyNew);
                    }
                    else
                    {
                        var notifyResult = await ServiceContext.CommonService.GetSystemValue<bool>(SystemKey.NotifyNew, false);

                        if (CheckResult(notifyResult, false))
                        {
                            IsNotifyNew = notifyResult.Result;
                        }
                    }

                    // The reload flag is saved and a ReloadMenu message is sent through
                    // WeakReferenceMessenger, so any registered listener can rebuild its menu.
                    if (data.Result.CustomerServiceUpdate)
                    {
                        await ServiceContext.CommonService.SetSystemValue(SystemKey.ReloadMenu, data.Result.CustomerServiceUpdate);
                        WeakReferenceMessenger.Default.Send<BaseViewModel, string>(this, SystemKey.ReloadMenu);
                    }

                    //圖片輪播
                    var temp = new List<BarCodeDataViewModel>();

                    temp.Add(new BarCodeDataViewModel() { BarCodeText = this.CurrentUser?.MobileBarcode, IsMain = true, BarCodeName = Wordings.MobileBarCode + "：" + this.CurrentUser?.MobileBarcode, BarCodeFullName = Wordings.MobileBarCode + "：" + this.CurrentUser?.MobileBarcode });

                    if (data.Result.DonateItems != null && data.Result.DonateItems.Any())
                    {
                        temp.AddRange(data.Result.DonateItems.Select(c => new BarCodeDataViewModel()
                        {
                            BarCodeText = c.DonationCode,
                            BarCodeName = c.DonationName,
                            BarCodeFullName = c.FullDonationName
                        }));
                    }
                    else
                    {
                        // With this placeholder, a successful load always leaves at least two
                        // slides: the user's barcode plus donation codes or one HasData=false
                        // slide.
                        temp.Add(new BarCodeDataViewModel() { HasData = false });
                    }

                    this.BarCodeData = temp;
                    // Only the slide is reset; CurrentIndex keeps its previous value.
                    this.CurrentBarCodeData = BarCodeData[0];

                    Preferences.Set("QRCodeSwitch", data.Result.QRCodeSwitch);

                    Preferences.Set("ErrShowFlag", data.Result.ErrShowFlag);

                    Preferences.Set("ErrShowMsg", data.Result.ErrShowMsg);

                    Preferences.Set("iPhone_DeviceModes", data.Result.IPhoneDeviceModels);

                    Preferences.Set("Error6610", data.Result.Error6610);
                    Preferences.Set("Error6611", data.Result.Error6611);
                    Preferences.Set("Error6612", data.Result.Error6612);
                    Preferences.Set("Error6613", data.Result.Error6613);

                    // Blank server values fall back to defaults before saving: "0" here and "Y"
                    // for ReChkQrcode and ChkPrizePublish below.
                    var ChkCarrierInvFrequency = string.IsNullOrWhiteSpace(data.Result.ChkCarrierInvFrequency) ? "0" : data.Result.ChkCarrierInvFrequency;

                    Preferences.Set("ChkCarrierInvFrequency", ChkCarrierInvFrequency);

                    var ReChkQrcode = string.IsNullOrWhiteSpace(data.Result.ReChkQrcode) ? "Y" : data.Result.ReChkQrcode;

                    Preferences.Set("ReChkQrcode", ReChkQrcode);

                    var ChkPrizePublish = string.IsNullOrWhiteSpace(data.Result.ChkPrizePublish) ? "Y" : data.Result.ChkPrizePublish;

                    Preferences.Set("ChkPrizePublish", ChkPrizePublish);

                    // The task is discarded, so banners may arrive after the loading scope has
                    // ended.
                    _ = this.LoadBanners();

                    if (data.Result.AwardNotify)
                    {
                        ChecckAward();
                    }


                }
             
            }

            // Runs outside the loading scope, even when the request failed; a non-null
            // SplashViewModel.InitType is passed to PushNavigate.
            var type = SplashViewModel.InitType;
            if (type != null)
            {
                await PushNavigate.NavigateFromPush(type);
            }
        }

        /// <summary>
        /// On each appearance, a ReloadMenu entry in ReloadMethodList sends the reload message
        /// again.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();
            await CheckReload();
        }

        public async Task LoadBanners()
        {
            Response<List<Banner>> result = await ServiceContext.UserService.GetLoaclBanners();

            if (CheckResult(result, false))
            {
                this.BannerData = result.Result;
            }
        }

        /// <summary>
        /// Leaving the page restores brightness whenever it was raised.
        /// </summary>
        public override void OnDisappearing()
        {
            CloseScreenBrightness();
        }

        public void CloseScreenBrightness()
        {
            if (ScreenBrightnessFlag)
            {
                ScreenBrightnessFlag = false;
                UnityContext.DeviceService.SetBrightness(oldBrightness);
            }
        }

        private async Task CheckReload()
        {
            if (ReloadMethodList != null && ReloadMethodList.Any() && ReloadMethodList.Contains(SystemKey.ReloadMenu))
            {
                WeakReferenceMessenger.Default.Send<BaseViewModel, string>(this, SystemKey.ReloadMenu);
            }
        }

        /// <summary>
        /// Shows the award alert at most once per calendar day. The date stamp is saved only after
        /// an alert is shown, so a false result or failed request checks again on the next load.
        /// The default "NonRecord" never matches a yyyyMMdd date, so the first run always checks.
        /// </summary>
        private async void ChecckAward()
        {
            if (Preferences.Get("AwardNotifyDate", "NonRecord") == DateTime.Now.ToString("yyyyMMdd"))
            {
                return;
            }

            if (CheckConnectionWithoutAlert())
            {
                var response = await ServiceContext.InvoiceService.CheckAwardNotify();

                if (CheckResult(response, true))
                {
                    if (response.Result)
                    {
                        await ShowAlert(SysCodeText.AWARD_NOTIFY_01);
                        Preferences.Set("AwardNotifyDate", DateTime.Now.ToString("yyyyMMdd"));
                    }
                }
            }
        }
    }
}
