/*
 * Password-change form with three required fields, whose empty-field messages come from Wordings
 * resources. OnSubmit validates them and checks that the new password and its confirmation agree.
 * It then sends all three to the user service, shows the server's message, and goes back to the
 * previous page only on success.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// 編輯密碼畫面
    /// </summary>
    public class EditPwdViewModel : BaseViewModel
    {
        private string originalPwd;

        /// <summary>
        /// 原始密碼
        /// </summary>
        [Required(ErrorMessageResourceName = "InputOldPwd", ErrorMessageResourceType = typeof(Wordings))]
        public string OriginalPwd
        {
            get
            {
                return originalPwd;
            }
            set
            {
                originalPwd = value;
                this.RaisePropertyChange("OriginalPwd");
            }
        }

        private string newPwd;

        /// <summary>
        /// 新密碼
        /// </summary>
        [Required(ErrorMessageResourceName = "InputNewPwd", ErrorMessageResourceType = typeof(Wordings))]
        public string NewPwd
        {
            get
            {
                return newPwd;
            }
            set
            {
                newPwd = value;
                this.RaisePropertyChange("NewPwd");
            }
        }

        private string confirmPwd;

        /// <summary>
        /// confirm 密碼
        /// </summary>
        [Required(ErrorMessageResourceName = "InputConfirmNewPwd", ErrorMessageResourceType = typeof(Wordings))]
        public string ConfirmPwd
        {
            get
            {
                return confirmPwd;
            }
            set
            {
                confirmPwd = value;
                this.RaisePropertyChange("ConfirmPwd");
            }
        }

        /// <summary>
        /// 儲存
        /// </summary>
        public ICommand OnSubmit { get; set; }

        public EditPwdViewModel()
        {
            this.OnSubmit = new DelayCommand(async (arg) =>
            {
                // Continues only when ValidAndAlert returns true.
                if (await this.ValidAndAlert())
                {
                    // The comparison is ordinal and case-sensitive; a mismatch alerts and returns
                    // before any service call.
                    if (NewPwd != ConfirmPwd)
                    {
                        await MessageService.Alert("", Wordings.PwdIstSame, Wordings.Confirm);
                        return;
                    }

                    IsLoading = true;
                    var result = await ServiceContext.UserService.ChangeVerificationCode(new ChangeVerificationReq()
                    {
                        OldVerificationCode = OriginalPwd,
                        NewVerificationCode = NewPwd,
                        CVerificationCode = ConfirmPwd,
                    });
                    IsLoading = false;
                    // The server's message is shown for success and failure alike; only
                    // CODE_SUCCESS leads to GoBack.
                    await MessageService.Alert("", result.Message, Wordings.Confirm);
                    if (result.ReturnCode != ReturnCodes.CODE_SUCCESS)
                    {
                        return;
                    }
                    this.GoBack();
                }
            });
        }
        /// <summary>
        /// Returns true when NewPwd fails the pattern: 8 to 16 characters, at least one letter and
        /// one digit, and none of ' / + = ? ". For example "abc12345" matches and gives false,
        /// while "abcdefgh" has no digit and gives true. A null NewPwd makes IsMatch throw.
        /// </summary>
        private bool CheckCorrectVertify()
        {
            var reg = new Regex(@"^(?=.*[a-zA-Z])(?=.*\d)(?!.*['\/+=?\""]).{8,16}$");
            return !reg.IsMatch(NewPwd);
        }
    }
}
