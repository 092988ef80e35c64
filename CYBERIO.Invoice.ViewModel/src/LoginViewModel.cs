/*
 * Signs a user in with a mobile number and verification code, and offers commands for the
 * forgot-code link and for registration. Login checks the mobile, validates VerifyCode by
 * attribute, then sends the credentials with the device ID, platform and push token. On success it
 * stores prizes and the user, sets up push topics and widgets, and navigates home. Screen capture
 * is turned off while the page is shown.
 */
using Microsoft.Maui.ApplicationModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// 登入畫面
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        /// <summary>
        /// Mobile has no Required attribute; OnLogin checks for empty input and format by hand.
        /// </summary>
        private string mobile;

        /// <summary>
        /// 手機號碼
        /// </summary>
        public string Mobile
        {
            get
            {
                return mobile;
            }
            set
            {
                mobile = value;
                this.RaisePropertyChange("Mobile");
            }
        }

        /// <summary>
        /// 密碼
        /// </summary>
        [Required(ErrorMessageResourceName = "PWDHint", ErrorMessageResourceType = typeof(Wordings))]
        public string VerifyCode

        {
            // VerifyCode is an auto-property, so changes made to it in code raise no
            // property-change notice.
            get;
            set;
        }

        /// <summary>
        /// 忘記密碼
        /// </summary>
        public ICommand OnForgetVerifyCode { get; set; }

        public ICommand OnRegister { get; set; }

        /// <summary>
        /// Login api
        /// </summary>
        public ICommand OnLogin { get; set; }

        public LoginViewModel()
        {
            // Empty strings let the Length and Substring checks run without a null guard.
            Mobile = string.Empty;
            VerifyCode = string.Empty;

            this.OnForgetVerifyCode = new DelayCommand(async () =>
            {
                if (this.CheckConnection())
                {
                    // IsLoading is cleared right after the call and before the result is checked,
                    // so a failed check does not leave loading on.
                    this.IsLoading = true;
                    var req = await ServiceContext.UserService.Forget();
                    this.IsLoading = false;
                    // On success, Message is opened as a link, not shown as text.
                    if (this.CheckResult(req, false))
                    {
                        // The boolean returned by TryOpenAsync is ignored, so a link that cannot
                        // be opened shows nothing.
                        await Launcher.TryOpenAsync(req.Message);
                    }
                }
            });

            this.OnRegister = new DelayCommand(async () =>
            {
                if (this.CheckConnection())
                {
                    // Registration goes to the terms page first.
                    await this.NavigateAsync(new TermsAgreeViewModel());
                }
            });

            // The checks stop at the first failure: empty mobile, bad format (which also clears
            // the field), then ValidAndAlert. Only after all three is the login request sent.
            this.OnLogin = new ConnectionCommand(this, async () =>
            {
                if (string.IsNullOrEmpty(Mobile))
                {
                    await this.MessageService.Alert(string.Empty, Wordings.MobileNumberHint, Wordings.Confirm);
                    return;
                }

                // Same 10-digit "09" rule as the forgot-password page.
                if (Mobile.Length != 10 || Mobile.Substring(0, 2) != "09")
                {
                    Mobile = string.Empty;
                    await this.MessageService.Alert(string.Empty, Wordings.RequiredMobileErrorMsg, Wordings.Confirm);
                    return;
                }

                if (await this.ValidAndAlert())
                {
                    using (this.LoadingScope)
                    {
                        // GetDeviceID is awaited while the request object is built, so the device
                        // ID is read before Login is called.
                        var result = await ServiceContext.UserService.Login(new LoginInfo()
                        {
                            DeviceID = await UnityContext.DeviceService.GetDeviceID(false),
                            Id = this.Mobile,
                            VerifyCode = this.VerifyCode,
                            Platform = Microsoft.Maui.Controls.Device.RuntimePlatform,
                            PushToken = UnityContext.DeviceService.GetPushId(),
                        });

                        // Result must be non-null as well as passing CheckResult, because the
                        // lines below read result.Result.User and PrizeInfoList.
                        if (this.CheckResult(result, false) && result.Result != null)
                        {
                            // Prizes are stored before CurrentUser is set, and both happen before
                            // the push, widget and store-list steps that read the barcode.
                            await ServiceContext.InvoiceService.UpdatePrizes(result.Result.PrizeInfoList, result.Result.User);
                            this.CurrentUser = result.Result.User;
                            // MobileBarcode is read from the newly set CurrentUser, so the reply's
                            // User must not be null.
                            UnityContext.DeviceService.SetiOSGroupData(this.CurrentUser.MobileBarcode);
                            UnityContext
                                .DeviceService
                                .SubscribePush(SystemKey.PushTopicAward);
                            UnityContext
                                .DeviceService
                                .SubscribePush(SystemKey.PushTopicAll);
                            UnityContext
                                .DeviceService
                                .UpdateWidget(this.CurrentUser.MobileBarcode);
                            var resq = await ServiceContext.UserService.GetStoreList(CurrentUser.MobileBarcode);
                            // A failed store list only skips the widget; login still goes on to
                            // the home page.
                            if (CheckResult(resq, false) && resq.Result != null)
                            {
                                UnityContext.DeviceService.SetMemberShipCardWidget(resq.Result);
                            }
                            await this.NavigateAsync(new HomeViewModel());
                        }
                    }
                }
            });
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Screenshots are blocked while credentials are on screen and allowed again when the
            // page goes.
            UnityContext.DeviceService.DisableScreenShot();
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();

            UnityContext.DeviceService.EnableScreenShot();
        }
    }
}
