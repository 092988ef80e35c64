/*
 * Edits the identity document and prize bank account kept on CurrentUser. The constructor copies
 * the stored values into this model, and into LocalModel for a national ID or into ResidentModel
 * for a resident certificate, with IdentityItem as the zero-based document index. The bank choice
 * comes back from AwardsBankListViewModel through the OnSelectBank callback. OnSubmit validates,
 * sends an UpdateIDAccountReq, copies the request onto the user and navigates on, while GoBack
 * uses CheckCange to ask before discarding edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// 个人資訊.帳戶資訊.
    /// </summary>
    public class UserAwardsInfoViewModel : BaseViewModel
    {
        string id = string.Empty;
        private bool showResidentDesc;
        /// <summary>
        /// Zero-based position in IdList: 0 for the national ID card, 1 for the chip resident
        /// certificate and 2 for the paper one. It is stored on the user as this value plus one.
        /// </summary>
        private int identityItem;
        private string bankName;
        private string bankAcc;
        /// <summary>
        /// bankCode and bankId are set only from the user or from the bank picker callback, and a
        /// null bankCode is saved as "0".
        /// </summary>
        private string bankCode;
        private string bankId;
        private string licenseIssueDateTitle;
        private bool isResident;

        public IList<IdentityType> IdList { get; set; }

        /// <summary>
        /// Setting this also updates ShowResidentDesc through the overridden RaisePropertyChange.
        /// </summary>
        public int IdentityItem { 
            get { return identityItem; }
            set { identityItem = value; RaisePropertyChange(nameof(IdentityItem)); } 
        }

        public bool ShowResidentDesc {
            get { return showResidentDesc; }
            set { showResidentDesc = value; RaisePropertyChange(nameof(ShowResidentDesc)); } 
        }

        public UserLocalInfoViewModel LocalModel { get; set; }
        public UserResidentViewModel ResidentModel { get; set; }

        public string LicenseIssueDateTitle {
            get { return licenseIssueDateTitle; }
            set { licenseIssueDateTitle = value; RaisePropertyChange(nameof(LicenseIssueDateTitle)); }
        }

        [Required(ErrorMessageResourceName = "InputAwardsAcc", ErrorMessageResourceType = typeof(Wordings))]
        public string BankName {
            get { return bankName; }
            set { bankName = value; RaisePropertyChange(nameof(BankName)); } 
        }

        /// <summary>
        /// RegularExpressionAttribute accepts a value only when the match spans the whole string,
        /// so this allows 1 to 16 characters; a 17-digit account fails with UpToSixteenAlert.
        /// </summary>
        [Required(ErrorMessageResourceName = "InputBankAccount", ErrorMessageResourceType = typeof(Wordings))]
        [RegularExpression(@"^.{1,16}", ErrorMessageResourceName = "UpToSixteenAlert", ErrorMessageResourceType = typeof(Wordings))]
        public string BankAcc { 
            get { return bankAcc; }
            set { bankAcc = value; RaisePropertyChange(nameof(BankAcc)); } 
        }

        /// <summary>
        /// These four values are only passed on. When either flag is set, a successful save opens
        /// AwardDetailViewModel for TempInvItem with the same QR code and flags.
        /// </summary>
        public InvoiceItem TempInvItem { get; set; }
        public string TempQRCode { get; set; }
        public bool FromAwardList { get; set; }
        public bool FromAwardFast { get; set; }
        public System.Windows.Input.ICommand OnSubmit { get; set; }
        public System.Windows.Input.ICommand OnResidentSubmit { get; set; }
        public System.Windows.Input.ICommand OnIdentitySubmit { get; set; }
        public System.Windows.Input.ICommand OnAwardsBankList { get; set; }
        public System.Windows.Input.ICommand OnIndexChange { get; set; }

        /// <summary>
        /// Starts true to match IdentityItem's default of 0 when the user has no stored IdType.
        /// </summary>
        private bool isLocal = true;
        public bool IsLocal { 
            get { return isLocal; }
            set { isLocal = value; RaisePropertyChange(nameof(IsLocal)); } 
        }

        public bool IsResident {
            get { return isResident; }
            set { isResident = value; RaisePropertyChange(nameof(IsResident)); } 
        }

        /// <summary>
        /// Handed to AwardsBankListViewModel. BankName is set through its property and raises a
        /// change, while the id and code go straight into the fields.
        /// </summary>
        private Action<string /* bankName */, string /* bankID */, string /* bankCode */> OnSelectBank { get; set; }

        public UserAwardsInfoViewModel()
        {
            LicenseIssueDateTitle = Wordings.LicenseDate;
            IdList = new List<IdentityType>
            {
                new IdentityType{Text = Wordings.NationalIdentificationCard, Value = "0"},
                new IdentityType{Text = Wordings.ChipResidentCertificate, Value = "1"},
                new IdentityType{Text = Wordings.PaperResidentCertificate, Value = "2"},
            };
            LocalModel = new UserLocalInfoViewModel();
            ResidentModel = new UserResidentViewModel();

            var user = CurrentUser;
            // With no IdType stored, every field keeps its default, IdentityItem stays 0 and
            // IsLocal stays true.
            if (user.IdType != null)
            {
                // IdType holds the number as text, so "2" gives index 1; a value that is not a
                // number makes Convert.ToInt32 throw.
                IdentityItem = Convert.ToInt32(user.IdType) - 1;
                IsLocal = IdentityItem == 0;
                IsResident = IdentityItem != 0;

                bankId = user.BankId;
                bankCode = user.BankCode;
                BankName = user.BankName;
                BankAcc  = user.BankAccount;

                // Only the sub-model for the stored document type is filled; the other keeps its
                // defaults.
                if (IdentityItem == 0)
                {
                    LocalModel.Birth = user.Brithday;
                    LocalModel.Id = user.Id;
                    LocalModel.LicenseDate = user.IdDate;
                }
                else
                {
                    ResidentModel.Id = user.Id;
                    ResidentModel.DateOfIssue = user.IdDate;
                    ResidentModel.No = user.IcSeqNum;
                    ResidentModel.ResidentDate = user.StayDate;
                }
            }



            OnSelectBank = (string bank, string id, string code) => {
                BankName = bank;
                bankId = id;
                bankCode = code;
            };

            // Driven by the selected IdentityType rather than by IdentityItem. Value "1" switches
            // the date title to IssueDate, "0" and "2" use LicenseDate, and a null selection
            // changes nothing.
            OnIndexChange = new Command<IdentityType> ((IdentityType type) => {
            if (type != null)
            {
                LicenseIssueDateTitle = type.Value == "1" ? Wordings.IssueDate : Wordings.LicenseDate;
                IsLocal = type.Value == "0";
                IsResident = type.Value != "0";
            }});

            OnResidentSubmit = new DelayCommand(async async=> {
                await NavigateAsync(new ResidentDescViewModel() { ResidentType = IdentityItem });
            });

            OnIdentitySubmit = new DelayCommand(async async => {
                await NavigateAsync(new IdentityDescViewModel());
            });

            OnAwardsBankList = new DelayCommand(async async => {
                await NavigateAsync(new AwardsBankListViewModel() { OnSelectBank = OnSelectBank });
            });

            OnSubmit = new DelayCommand(async () => {
                // Index 0 validates LocalModel; indexes 1 and 2 both validate ResidentModel.
                BaseViewModel current = IdentityItem == 0 ? LocalModel:ResidentModel;
                // Only the chip certificate requires the serial number. A blank or whitespace
                // value stops the submit before any other validation runs.
                if (IdentityItem == 1)
                {
                    if (string.IsNullOrWhiteSpace(ResidentModel.No))
                    {
                        await ShowAlert(Wordings.BackSerialNumber);
                        return;
                    }
                }
                // This model, which carries the bank annotations, and the chosen sub-model are
                // both passed in.
                if (!await ValidAndAlert(this, current))
                {
                    return;
                }

                // IsLoading is cleared when the call ends, whether or not it succeeds.
                IsLoading = true;
                // The request keeps only the fields of the chosen type. For example, IdentityItem
                // 2 sends IDType "3", the resident ID and dates, and null for both ICSeqNum and
                // Birthday.
                var req = new UpdateIDAccountReq
                {
                    BankAccount = BankAcc,
                    BankID = bankId,
                    BankCode = bankCode ?? "0",
                    Birthday = IdentityItem == 0 ? LocalModel.Birth : null,
                    ICSeqNum = IdentityItem == 1 ? ResidentModel.No : null,
                    ID = IdentityItem == 0 ? LocalModel.Id : ResidentModel.Id,
                    IDDate = IdentityItem == 0 ? LocalModel.LicenseDate : ResidentModel.DateOfIssue,
                    IDType = (IdentityItem + 1).ToString(),
                    StayDate = IdentityItem == 0 ? null : ResidentModel.ResidentDate,
                };
                var res = await ServiceContext.UserService.UpdateIDAccount(req);
                // On failure only IsLoading is cleared; the user object and the page stay as they
                // were.
                if (CheckResult(res,true))
                {
                    // The request is copied onto the user, with the account trimmed and a null
                    // bank code stored as "0". CheckCange later compares the edits against these
                    // saved values.
                    user.BankAccount = req.BankAccount.Trim();
                    user.BankId = bankId;
                    user.BankName = BankName;
                    user.BankCode = bankCode ?? "0";
                    user.Brithday = req.Birthday;
                    user.IcSeqNum = req.ICSeqNum;
                    user.Id = req.ID;
                    user.IdType = req.IDType;
                    user.IdDate = req.IDDate;
                    user.StayDate = req.StayDate;
                    CurrentUser = user;

                    await ServiceContext.UserService.UpdateUserInfo(CurrentUser);
                    IsLoading = false;
                    await ShowAlert(Wordings.SuccessfulStorage);
                    // Either award flag sends the user back to award detail; otherwise
                    // NotifySettingViewModel opens with no argument.
                    if (FromAwardFast || FromAwardList)
                    {
                        await NavigationService.NavigateDetailAsync(nameof(AwardDetailViewModel), new AwardDetailViewModel(TempInvItem) {TempQRCode = TempQRCode,FromAwardFast = FromAwardFast,FromAwardList = FromAwardList } );
                    }
                    else
                    {
                        await NavigationService.NavigateDetailAsync(nameof(NotifySettingViewModel), null);
                    }
                }
                else
                {
                    IsLoading = false;
                }
            });
        }


        /// <summary>
        /// Returns true as soon as any edited value differs from CurrentUser. It checks the type,
        /// bank id, code and account first, then only the fields of the current type. BankName is
        /// not compared, so a bank pick is caught through bankId and bankCode. For example, stored
        /// IdType "1" with IdentityItem 0 passes the first test and moves on to the birth date, ID
        /// and licence date.
        /// </summary>
        bool CheckCange() {
            var user = CurrentUser;

             if (user.IdType != $"{IdentityItem + 1}"
             || user.BankId != bankId
             || user.BankCode != bankCode
             || user.BankAccount != BankAcc)
            {
                return true;
            }

            if (IdentityItem == 0)
            {
                if (user.Brithday != LocalModel.Birth
                    || user.Id != LocalModel.Id
                    || user.IdDate != LocalModel.LicenseDate)
                {
                    return true;
                }
            }
            else
            {
                if (user.Id != ResidentModel.Id
                    || user.IdDate != ResidentModel.DateOfIssue
                    || user.StayDate != ResidentModel.ResidentDate
                    || user.IcSeqNum != ResidentModel.No)
                {
                    return true;
                }
            }

            return false;

        }

        /// <summary>
        /// Before the usual notification, an IdentityItem change sets ShowResidentDesc to true for
        /// 1 or 2 and false for 0, so its change is raised first.
        /// </summary>
        public override void RaisePropertyChange(string name)
        {
            if(name == nameof(IdentityItem))
            {
                ShowResidentDesc = IdentityItem == 1 || IdentityItem == 2 ? true : false;
            }
            base.RaisePropertyChange(name);
        }

        /// <summary>
        /// Screenshots are disabled while this page is shown and are enabled again in
        /// OnDisappearing.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
            UnityContext.DeviceService.DisableScreenShot();
        }
        public override void OnDisappearing()
        {
            base.OnDisappearing();
            UnityContext.DeviceService.EnableScreenShot();
        }
        /// <summary>
        /// When CheckCange finds edits, the alert's result decides: true leaves the page and false
        /// keeps it. With no edits the page is left at once.
        /// </summary>
        public override async void GoBack()
        {
            bool changeFlag = CheckCange();
            if (changeFlag) {

                // changeFlag is reused here to mean stay on the page.
                changeFlag = !(await MessageService.Alert(Wordings.AlertTitle, Wordings.leaveConfirm, Wordings.AlertOK, Wordings.AlertCancel));

           }

            if (changeFlag)
            {
                return;
            }
            
            await NavigationService.GoBackAsync();
        }
    }
}
