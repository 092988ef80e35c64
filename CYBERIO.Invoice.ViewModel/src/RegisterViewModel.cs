/*
 * Registers an account in two steps, both through UserService.AppCarRegOTP. OnGetOneTimeVerify
 * sends the phone number, email and the two verify fields, and shows the one-time code input when
 * the call succeeds. OnSubmit sends the same fields plus the one-time code; on success it shows a
 * message and returns to the login page. Both commands run CheckInput first. Screenshots are
 * disabled while the page is shown.
 */
using System.ComponentModel.DataAnnotations;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel;

public class RegisterViewModel : BaseViewModel
{
    private string mobile;
    public string Mobile
    {
        get { return mobile; }
        set
        {
            mobile = value; RaisePropertyChange(nameof(Mobile));
        }
    }

    private string email;
    public string Email
    {
        get { return email; }
        set
        {
            email = value; RaisePropertyChange(nameof(Email));
        }
    }

    private string verify;
    [Required(ErrorMessageResourceType = typeof(Wordings), ErrorMessageResourceName = "inputPWD")]
    public string Verify
    {
        get { return verify; }
        set
        {
            verify = value; RaisePropertyChange(nameof(Verify));
        }
    }

    private string checkVerify;

    [Required(ErrorMessageResourceType = typeof(Wordings), ErrorMessageResourceName = "inputCheckPWD")]
    public string CheckVerify
    {
        get { return checkVerify; }
        set
        {
            checkVerify = value; RaisePropertyChange(nameof(CheckVerify));
        }
    }

    /// <summary>
    /// Becomes true only after a successful code request. Nothing in this class sets it back to
    /// false.
    /// </summary>
    private bool showOneTimeVerify;

    public ICommand OnSubmit { get; set; }

    private string oneTimeVerify;
    public string OneTimeVerify
    {
        get
        {
            return oneTimeVerify;
        }
        set
        {
            oneTimeVerify = value;
            RaisePropertyChange(nameof(OneTimeVerify));
        }
    }

    public bool ShowOneTimeVerify
    {
        get
        {
            return showOneTimeVerify;
        }
        set
        {
            showOneTimeVerify = value;
            RaisePropertyChange(nameof(ShowOneTimeVerify));
        }
    }

    public ICommand OnGetOneTimeVerify { get; set; }

    public RegisterViewModel()
    {
        OnGetOneTimeVerify = new ConnectionCommand(this, async obj =>
        {
            if (!await CheckInput())
            {
                return;
            }

            // The using block disposes LoadingScope when the call finishes, and also when it
            // throws.
            using (this.LoadingScope)
            {
                var resp = await ServiceContext.UserService.AppCarRegOTP(new AppCarRegOTPInfo() { PhoneNo = Mobile, Email = Email, Verify = Verify, CheckVerify = CheckVerify });
                if (CheckResult(resp, true))
                {
                    ShowOneTimeVerify = true;
                }
            }
        });

        OnSubmit = new ConnectionCommand(this, async obj =>
        {
            if (!await CheckInput())
            {
                return;
            }

            // The one-time code is required only for the final submit, not for the code request.
            if (string.IsNullOrEmpty(OneTimeVerify))
            {
                await ShowAlert(Wordings.inputOneTimePWD);
                return;
            }

            using (this.LoadingScope)
            {
                var resp = await ServiceContext.UserService.AppCarRegOTP(
                    new AppCarRegOTPInfo { PhoneNo = Mobile, Email = Email, Verify = Verify, CheckVerify = CheckVerify, OneTimeVerify = OneTimeVerify });
                if (CheckResult(resp, true))
                {
                    await ShowAlert(Wordings.RegSucess);

                    await NavigateBackTo(nameof(LoginViewModel));
                }
            }

        });
    }

    /// <summary>
    /// Runs the checks in order and stops at the first failure. The order is mobile present, email
    /// present, mobile format, email format, then ValidAndAlert. A bad mobile or email is cleared
    /// before its alert, so the user has to type it again.
    /// </summary>
    private async Task<bool> CheckInput()
    {
        if (string.IsNullOrEmpty(Mobile))
        {
            await ShowAlert(Wordings.MobileNumberHint);
            return false;
        }
        if (string.IsNullOrEmpty(Email))
        {
            await ShowAlert(Wordings.RequiredEmail);
            return false;
        }

        // The mobile number must be exactly 10 characters and start with "09". For example,
        // "0912345678" passes, while "912345678" and "0812345678" fail.
        if (!(Mobile.Length == 10 && Mobile.Substring(0, 2) == "09"))
        {
            Mobile = string.Empty;
            await MessageService.Alert("", Wordings.RequiredMobileErrorMsg, Wordings.Confirm);
            return false;
        }

        if (!IsValidEmail(Email))
        {
            Email = string.Empty;
            await MessageService.Alert("", Wordings.EmailFormatErrorMsg, Wordings.Confirm);

            return false;
        }

        if (!await ValidAndAlert())
        {
            return false;
        }

        return true;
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

    public override void OnAppearing()
    {
        base.OnAppearing();
        // Screenshots stay disabled while this page is shown and are enabled again in
        // OnDisappearing.
        UnityContext.DeviceService.DisableScreenShot();
    }

    public override void OnDisappearing()
    {
        base.OnDisappearing();
        UnityContext.DeviceService.EnableScreenShot();
    }
}
