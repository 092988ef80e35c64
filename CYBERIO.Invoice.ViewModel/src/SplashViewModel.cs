/*
 * Handles startup routing. OnAppearing broadcasts "SplashInit". GoNext waits 500 ms, warns on a
 * rooted or jailbroken device, then chooses the first page. When online, it checks the app
 * version, restores the current user, refreshes the widgets and the push token, and then opens the
 * guide, home, member card or login page. When offline, it decides from the guide setting and any
 * CurrentUser already set. InitType and IdForWidget are static, so they outlive any single
 * instance.
 */
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;

namespace CYBERIO.Invoice.ViewModel
{
    public class SplashViewModel : BaseViewModel
    {
        private static string _initType;
        public static string IdForWidget { get; set; }

        /// <summary>
        /// Read once: the getter returns the stored value and clears it. If "x" is set, the first
        /// read returns "x" and the next returns null.
        /// </summary>
        public static string InitType
        {
            get
            {
                var temp = _initType;
                _initType = null;
                return temp;
            }
            set
            {
                _initType = value;
            }
        }

        public SplashViewModel(string initType = null)
        {
            // Each new instance overwrites the stored value, with null when no argument is given.
            InitType = initType;
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            WeakReferenceMessenger.Default.Send("SplashInit", "SplashInit");
        }

        public async void GoNext()
        {
            await Task.Delay(500);

            if (UnityContext.DeviceService.IsRootOrJailbreaking())
            {
                // This alert is not awaited, so routing continues straight away.
                MessageService.Alert(Wordings.AlertMessage, Wordings.DeviceHighRisk, Wordings.Confirm);
            }

            if (ConnectionService.IsConnected)
            {
                // 版本檢查
                var checkVerResp = await ServiceContext.CommonService.CheckAppVersion(true, UnityContext.AppVersionService.GetVersionNumber());

                // A failed version check sends the user to login without restoring a user.
                if (await CheckResultAsync(checkVerResp))
                {
                    var resp = ServiceContext.UserService.GetCurrentUser();
                    if (CheckResult(resp, false) && resp.Result != null)
                    {
                        CurrentUser = resp.Result;
                        // The widgets are updated with the user's mobile barcode on both platforms
                        // before any navigation.
                        UnityContext.DeviceService.UpdateWidget(CurrentUser.MobileBarcode);
                        UnityContext.DeviceService.SetiOSGroupData(CurrentUser.MobileBarcode);
                        UpdateMemberCardWidge();
                        var pushToken = UnityContext.DeviceService.GetPushId();
                        // The push token is sent again only when the device push ID differs from
                        // the stored one. That update is not awaited.
                        if (CurrentUser.PushToken != pushToken)
                        {
                            var deviceId = await UnityContext.DeviceService.GetDeviceID(false);
                            ServiceContext.UserService.UpdatePushToken(CurrentUser, pushToken, UnityContext.DeviceService.GetOS(), deviceId);
                        }

                        // Until the guide setting is true, the guide page comes before home or
                        // login.
                        if (!UnityContext.UserInfoService.GetGuideSetting())
                        {
                            await NavigateAsync(PageKeys.GuideCarouse);
                        }
                        else
                        {
                            await GoToHomeOrMemberCard();
                        }
                    }
                    else
                    {
                        if (!UnityContext.UserInfoService.GetGuideSetting())
                        {
                            await NavigateAsync(PageKeys.GuideCarouse);
                        }
                        else
                        {
                            await NavigateAsync(new LoginViewModel());
                        }
                    }
                }
                else
                {
                    await NavigateAsync(new LoginViewModel());
                }

            }
            else
            {
                if (!UnityContext.UserInfoService.GetGuideSetting())
                {
                    await NavigateAsync(PageKeys.GuideCarouse);
                }
                else
                {
                    // Offline there is no user lookup, so this branch depends on CurrentUser
                    // already being set.
                    if (CurrentUser != null)
                    {
                        await GoToHomeOrMemberCard();
                    }
                    else
                    {
                        await NavigateAsync(new LoginViewModel());
                    }
                }
            }
        }

        /// <summary>
        /// A non-null IdForWidget opens the member card list and then pushes the barcode page for
        /// that ID. Otherwise the user goes to home.
        /// </summary>
        private async Task GoToHomeOrMemberCard()
        {
            if (IdForWidget != null)
            {
                MemberCardViewModel vm = new MemberCardViewModel();
                await NavigateAsync(vm);
                await vm.PushToMemberBarcodePageAsync(IdForWidget);
            }
            else
            {
                await NavigateAsync(new HomeViewModel());
            }
        }

        /// <summary>
        /// Sends the user's store cards, sorted by SORT, to the member card widget. It returns
        /// early when there is no user or mobile barcode, and leaves the widget unchanged when the
        /// call fails or the list is empty.
        /// </summary>
        private async void UpdateMemberCardWidge()
        {

            if (CurrentUser == null) return;
            if (string.IsNullOrWhiteSpace(CurrentUser.MobileBarcode)) return;

            var result = await ServiceContext.UserService.GetStoreList(CurrentUser.MobileBarcode);
            if (CheckResult(result,true) && result.Result != null && result.Result != null && result.Result.Any())
            {
                var memberShipCards = result.Result.OrderBy(x => x.SORT).ToList();
                UnityContext.DeviceService.SetMemberShipCardWidget(memberShipCards);
            }
        }
    }
}
