/*
 * Backs the side menu: the menu entries, navigation when one is tapped, the logout sequence, and
 * the customer-service contact block with its phone, link, image and text. At construction the
 * contact block is filled from a JSON copy cached by the common service, and the view model
 * registers for the ReloadMenu message. GetAboutApp fetches fresh contact data, updates the
 * properties, stores the JSON for the next start and clears the ReloadMenu system value. When
 * there is no connection, it adds ReloadMenu to BaseViewModel.ReloadMethodList instead.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    public class MenuViewModel : BaseViewModel
    {
        /// <summary>
        /// A new list is built on every read. Each Text value is also the key matched in
        /// OnMenuTapped, so changing a label means changing its case there as well.
        /// </summary>
        public List<MenuItem> MenusItems
        {
            get
            {
                return new List<MenuItem>()
                {
                   new MenuItem(){ Text="首頁",Image="group.png"},
                   new MenuItem(){ Text="發票存摺",Image="group2.png"},
                   new MenuItem(){ Text="對獎專區",Image="group42.png"},
                   new MenuItem(){ Text="我要領獎",Image="group3.png"} ,
                   new MenuItem(){ Text="捐贈專區",Image="group46.png"},
                   new MenuItem(){ Text="會員卡專區",Image="membership.png"},
                   new MenuItem(){ Text="載具歸戶",Image="group4.png"},
                   new MenuItem(){ Text="宣導專區",Image="group5.png"} ,
                   new MenuItem(){ Text="系統設定",Image="group26.png"},
                   new MenuItem(){ Text="常見問題",Image="group6.png"},
                   new MenuItem(){ Text="登出",Image="group7.png"}
                };
            }
        }

        public string CopyRightText => Wordings.CopyRight;
        /// <summary>
        /// Combines the version caption with the base class's Version value.
        /// </summary>
        public string AppVersionText => Wordings.AppVersion + Version;
        private string _servicePhoneText;
        public string ServicePhoneText
        {
            get => _servicePhoneText;
            set
            {
                _servicePhoneText = value;
                RaisePropertyChange("ServicePhoneText");
            }
        }
        private string _servicePngLinkText;
        public string ServicePngLinkText
        {
            get => _servicePngLinkText;
            set
            {
                _servicePngLinkText = value;
                RaisePropertyChange("ServicePngLinkText");
            }
        }
        private byte[] servicePng;
        public byte[] ServicePng
        {
            get => servicePng;
            set
            {
                servicePng = value;
                RaisePropertyChange("ServicePng");
            }
        }
        private string _serviceUrlLinkText;
        public string ServiceUrlLinkText
        {
            get => _serviceUrlLinkText;
            set
            {
                _serviceUrlLinkText = value;
                RaisePropertyChange("ServiceUrlLinkText");
            }
        }
        private string _serviceAppTextText;
        public string ServiceAppTextText
        {
            get => _serviceAppTextText;
            set
            {
                _serviceAppTextText = value;
                RaisePropertyChange("ServiceAppTextText");
            }
        }

        private AboutAPPItem _aboutAPPItem;
        public AboutAPPItem AboutAPPItem
        {
            get => _aboutAPPItem;
            set
            {
                _aboutAPPItem = value;
                RaisePropertyChange("AboutAPPItem");
            }
        }
        /// <summary>
        /// True only when both the image link and the app text are non-blank.
        /// </summary>
        private bool _serviceDataExist;
        public bool ServiceDataExist
        {
            get => _serviceDataExist; set
            {
                _serviceDataExist = value;
                RaisePropertyChange("ServiceDataExist");
            }
        }
        public ICommand OnMenuTapped { get; set; }
        public ICommand OnCall { get; set; }

        public ICommand OpenUrl { get; set; }

        public MenuViewModel()
        {
            OnMenuTapped = new DelayCommand(async item =>
            {
                // The tapped item's Text selects the destination. Any label with no matching case
                // does nothing.
                switch ((item as MenuItem).Text)
                {
                    case "首頁":
                        // Only the home entry passes a new view model instance. The other entries
                        // navigate by type name alone.
                        await NavigationService.NavigateDetailAsync(typeof(HomeViewModel).Name, new HomeViewModel());
                        break;
                    case "發票存摺":
                        await NavigationService.NavigateDetailAsync(typeof(MyInvoiceListViewModel).Name);
                        break;
                    case "對獎專區":
                        await NavigationService.NavigateDetailAsync(typeof(PrizeNoViewModel).Name);
                        break;
                    case "我要領獎":
                        await NavigationService.NavigateDetailAsync(typeof(AwardListViewModel).Name);
                        break;
                    case "捐贈專區":
                        await NavigationService.NavigateDetailAsync(typeof(DonateInvoiceViewModel).Name);
                        break;
                    case "載具歸戶":
                        await NavigationService.NavigateDetailAsync(typeof(CardNoListViewModel).Name);
                        break;
                    case "會員卡專區":
                        await NavigationService.NavigateDetailAsync(typeof(MemberCardViewModel).Name);
                        break;
                    case "宣導專區":
                        await NavigationService.NavigateDetailAsync(typeof(PolicyAnnounceViewModel).Name);
                        break;
                    case "系統設定":
                        await NavigationService.NavigateDetailAsync(typeof(NotifySettingViewModel).Name);
                        break;
                    case "常見問題":
                        await NavigationService.NavigateDetailAsync(typeof(QAQuestionClassViewModel).Name);
                        break;
                    case "登出":
                        // A three-choice dialog: cancel aborts the logout, and the other two
                        // choices set IsKeep, which decides whether local data is kept.
                        var result = await ShowConfirmForThree(Wordings.InvoiceApp, Wordings.LogOutMsg, Wordings.AlertCancel, Wordings.Keep, Wordings.NotKeep);
                        if (!result.IsCancel)
                        {
                            // The iOS group data, the invoice widget and the membership-card
                            // widget are all cleared before the service logout.
                            UnityContext.DeviceService.SetiOSGroupData(null);
                            UnityContext.DeviceService.UpdateWidget(null);
                            var cards = new List<MemberCard>();
                            UnityContext.DeviceService.SetMemberShipCardWidget(cards);
                            // Passes true when the user chose not to keep data.
                            await ServiceContext.UserService.Logout(!result.IsKeep);
                            if (!result.IsKeep)
                            {
                                // Temporary invoice data is deleted only when the user chose not
                                // to keep data.
                                await ServiceContext.InvoiceService.CleanTempInvoiceData(CurrentUser);
                            }
                            UnityContext.UserInfoService.SetFirstInvoiceListRead(!result.IsKeep);
                            // Both push topics are unsubscribed so that the device stops receiving
                            // notifications for this user.
                            UnityContext.DeviceService.UnSubscribePush(SystemKey.PushTopicAward);
                            UnityContext.DeviceService.UnSubscribePush(SystemKey.PushTopicAll);
                            // The user is cleared before navigating to the login page.
                            CurrentUser = null;
                            await NavigateAsync(new LoginViewModel());
                        }
                        break;
                    default:
                        break;
                }
            });
            OnCall = new DelayCommand(async () =>
            {
                if (AboutAPPItem != null && !string.IsNullOrWhiteSpace(AboutAPPItem.ServicePhone))
                {
                    // On devices without a phone dialer, the tap does nothing.
                    if (PhoneDialer.Default.IsSupported)
                        PhoneDialer.Default.Open(AboutAPPItem.ServicePhone);
                }
            });
            OpenUrl = new DelayCommand(async () =>
            {
                if (AboutAPPItem != null && !string.IsNullOrWhiteSpace(AboutAPPItem.UrlLink))
                {
                    // new Uri throws UriFormatException if UrlLink is not a well-formed absolute
                    // URI.
                    await Launcher.TryOpenAsync(new Uri(AboutAPPItem.UrlLink ?? ""));
                }
            });

            // Cached contact data is shown right away, before any network request.
            SetAboutApp();

            // Another view model can send ReloadMenu to refresh the contacts (the task is not
            // awaited) and the user's name and picture in the header.
            WeakReferenceMessenger.Default.Register<BaseViewModel, string>(this, SystemKey.ReloadMenu, (recipient, sender) =>
            {
                GetAboutApp();
                RaisePropertyChange(nameof(CurrentUser));
            });
        }

        public async Task GetAboutApp()
        {
            if (CheckConnectionWithoutAlert())
            {
                // Any platform other than Android requests the iOS content key.
                string aboutAPP = Device.RuntimePlatform == "Android" ? "AboutApp_Android" : "AboutApp_iOS";
                var req = new AboutAPPReq()
                {
                    AboutAPP = aboutAPP
                };
                var result = await ServiceContext.CommonService.GetAboutApp(req);

                // On failure, the current contact values and the cached JSON are left untouched.
                if (CheckResultWithoutAlert(result))
                {
                    AboutAPPItem = result.Result;
                    ServicePhoneText = Wordings.ServiceLine + result.Result.ServicePhone;
                    ServiceUrlLinkText = Wordings.ServiceLine + result.Result.UrlLink;
                    ServiceUrlLinkText = result.Result.UrlLink;
                    ServicePngLinkText = result.Result.PngLink;
                    ServiceAppTextText = result.Result.AppText;
                    ServiceDataExist = !string.IsNullOrWhiteSpace(result.Result.PngLink) && !string.IsNullOrWhiteSpace(result.Result.AppText);
                    var customerServiceData = JsonConvert.SerializeObject(result.Result);
                    // Stores the response as JSON so SetAboutApp can show it on the next start
                    // without a network call.
                    ServiceContext.CommonService.SetCustomerService(SystemKey.CustomerService, customerServiceData);
                    var imageFiles = ImageHandler.GetImageFiles(new List<string>()
                    {
                        ServicePngLinkText
                    });
                    // ServicePng takes the bytes of the first entry that GetImageFiles returns for
                    // the image link.
                    ServicePng = imageFiles.FirstOrDefault().Value;
                    // Resets the ReloadMenu system value once fresh data has been applied.
                    await ServiceContext.CommonService.SetSystemValue(SystemKey.ReloadMenu, false);
                }
            }
            else
            {
                BaseViewModel.ReloadMethodList.Add(SystemKey.ReloadMenu);
            }
        }

        private void SetAboutApp()
        {
            // Nothing is set when no cached contact data exists, so the contact properties stay at
            // their defaults until GetAboutApp succeeds.
            if (ServiceContext.CommonService.GetCustomerService(SystemKey.CustomerService) != null)
            {
                var customerServiceData = JsonConvert.DeserializeObject<AboutAPPItem>(ServiceContext.CommonService.GetCustomerService(SystemKey.CustomerService));
                AboutAPPItem = customerServiceData;
                ServicePhoneText = Wordings.ServiceLine + customerServiceData.ServicePhone;
                ServiceUrlLinkText = Wordings.ServiceLine + customerServiceData.UrlLink;
                ServiceUrlLinkText = customerServiceData.UrlLink;
                ServicePngLinkText = customerServiceData.PngLink;
                var imageFiles = ImageHandler.GetImageFiles(new List<string>()
                    {
                        ServicePngLinkText
                    });
                ServicePng = imageFiles.FirstOrDefault().Value;
                ServiceAppTextText = customerServiceData.AppText;
                ServiceDataExist = !string.IsNullOrWhiteSpace(customerServiceData.PngLink) && !string.IsNullOrWhiteSpace(customerServiceData.AppText);
            }
        }
    }
}
