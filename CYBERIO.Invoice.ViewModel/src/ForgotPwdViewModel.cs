/*
 * Collects a mobile number and an email for a password reset and checks each one in turn. The
 * first failed check shows an alert and stops. Only then are both sent to the user service. When
 * the result passes CheckResult and CheckSkip is false, an alert is shown and navigation returns
 * to the login page. A separate command opens the phone dialler for a number that the view passes
 * in.
 */
using Microsoft.Maui.ApplicationModel;
using System;
using System.Net.Mail;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// 忘記密碼
    /// </summary>
    public class ForgotPwdViewModel : BaseViewModel
    {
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

        private string email;

        /// <summary>
        /// 電子郵件
        /// </summary>
        public string Email
        {
            get
            {
                return email;
            }
            set
            {
                email = value;
                this.RaisePropertyChange("Email");
            }
        }

        public ICommand OnSubmit { get; set; }

        public ICommand OnCall { get; set; }

        public ForgotPwdViewModel()
        {
            // The number comes from the command parameter, not from Mobile.
            this.OnCall = new DelayCommand(async (phoneNum) =>
            {
                // A null argument gives "tel:" with no number.
                await Launcher.TryOpenAsync(new Uri("tel:" + phoneNum?.ToString()));
            });

            // The checks run in a fixed order: empty mobile, empty email, mobile format, email
            // format, then ValidAndAlert. With both fields empty, the user sees only the mobile
            // message.
            this.OnSubmit = new ConnectionCommand(this, async (arg) =>
            {
                if (string.IsNullOrEmpty(Mobile))
                {
                    await ShowAlert(Wordings.MobileNumberHint);
                    return;
                }

                if (string.IsNullOrEmpty(Email))
                {
                    await ShowAlert(Wordings.RequiredEmail);
                    return;
                }

                // The mobile must be 10 characters starting with "09", e.g. "0912345678". Length
                // is checked first, so Substring never goes out of range.
                if (Mobile.Length != 10 || Mobile.Substring(0, 2) != "09")
                {
                    // An invalid field is cleared so the user retypes it.
                    Mobile = string.Empty;
                    await this.MessageService.Alert(string.Empty, Wordings.RequiredMobileErrorMsg, Wordings.Confirm);
                    return;
                }

                if (!this.IsValidEmail(Email))
                {

                    Email = string.Empty;
                    await this.MessageService.Alert(string.Empty, Wordings.EmailFormatErrorMsg, Wordings.Confirm);
                    return;
                }

                if (await this.ValidAndAlert())
                {
                    // The loading scope is disposed when this block ends, including on the early
                    // return after CheckSkip.
                    using (this.LoadingScope)
                    {
                        var req = await ServiceContext.UserService.Forget(new RegisterAndForgetInfo { PhoneNo = Mobile, Email = Email });
                        if (this.CheckResult(req))
                        {
                            // If CheckSkip is true, the method returns without the barcode alert
                            // or the navigation.
                            if (CheckSkip(req))
                            {
                                return;
                            }
                            await ShowAlert(Wordings.MobileBarcodeAlert);
                            await NavigateBackTo(nameof(LoginViewModel));
                        }
                    }
                }
            });

        }

        private bool IsValidEmail(string email)
        {
            try
            {
                var addr = new MailAddress(email);
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }
    }
}
