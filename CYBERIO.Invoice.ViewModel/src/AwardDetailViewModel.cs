/*
 * Drives a prize-claim detail screen. The constructor builds masked display values from the
 * current user's ID and bank details and the invoice's prize period, and wires cancel and confirm
 * commands. Confirm branches on two flags the caller sets after construction. With FromAwardList,
 * fraudulent or scanned invoices are forwarded to AwardFastViewModel, and other invoices post a
 * type "2" award request. With FromAwardFast, a type "1" request carrying the stored QR text is
 * posted, then the invoice is added to the carrier and any cached image is uploaded. Screenshots
 * are blocked while the page is visible.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    public class AwardDetailViewModel : BaseViewModel
    {
        string identificationNumber;
        string maskId;
        string awardsBank;
        string maskBankAccount;
        string prizePeriod;
        InvoiceItem invoiceItem;

        public string MaskId
        {
            get { return maskId; }
            set
            {
                maskId = value;
                RaisePropertyChange("MaskId");
            }
        }

        public string AwardsBank
        {
            get { return awardsBank; }
            set
            {
                awardsBank = value;
                RaisePropertyChange("AwardsBank");
            }
        }

        public string MaskBankAccount
        {
            get { return maskBankAccount; }
            set
            {
                maskBankAccount = value;
                RaisePropertyChange("MaskBankAccount");
            }
        }

        public string PrizePeriod
        {
            get { return prizePeriod; }
            set
            {
                prizePeriod = value;
                RaisePropertyChange("PrizePeriod");
            }
        }

        public InvoiceItem InvoiceItem
        {
            get { return invoiceItem; }
            set
            {
                invoiceItem = value;
                RaisePropertyChange("InvoiceItem");
            }
        }

        /// <summary>
        /// Only read in the FromAwardFast path. It is sent as LeftQRCode and also cut by
        /// Substring(17, 4), so it must hold at least 21 characters there or Substring throws.
        /// </summary>
        public string TempQRCode { get; set; }
        /// <summary>
        /// Set by the navigating caller, not the constructor, and these flags pick the confirm
        /// branch; if neither is true, confirm does nothing.
        /// </summary>
        public bool FromAwardList { get; set; }
        public bool FromAwardFast { get; set; }

        /// <summary>
        /// Raises no change notification and is only set in the constructor, so its value is fixed
        /// before the view binds to it.
        /// </summary>
        public bool ShowFraudInfo { get; set; }

        /// <summary>
        /// Computed on each read from the current InvoiceItem: fraudulent carrier status picks one
        /// warning text, any other status the other, and no item gives an empty string. No
        /// notification is raised when InvoiceItem changes.
        /// </summary>
        public string AwardWarning
        {
            get
            {
                if (this.InvoiceItem != null)
                {
                    if (this.InvoiceItem.CarrierStatus == CarrierStatus.Fraudulent)
                    {
                        return SysCodeText.AWARD_WARNING_01;
                    }
                    else
                    {
                        return SysCodeText.AWARD_WARNING_02;
                    }
                }
                else
                {
                    return "";
                }
            }
        }

        public ICommand OnCancel { get; set; }
        public ICommand OnConfirm { get; set; }

        /// <summary>
        /// CurrentUser is read right after the base call with invItem, so it must already be
        /// available; ID and bank account are masked with different argument pairs (4, 3) and (3,
        /// 4).
        /// </summary>
        public AwardDetailViewModel(InvoiceItem invItem)
            : base(invItem)
        {
            this.identificationNumber = this.CurrentUser.Id;
            this.maskId = this.CurrentUser.Id.MaskString(4, 3);
            this.awardsBank = this.CurrentUser.BankId + " " + this.CurrentUser.BankName;
            this.maskBankAccount = this.CurrentUser.BankAccount.MaskString(3, 4);            
            this.InvoiceItem = invItem;
            // The period is converted only when present, so YYYMMToChPeriod never receives a null
            // or empty string.
            this.prizePeriod = string.IsNullOrEmpty(invItem.InvPeriod)? string.Empty:invItem.InvPeriod.YYYMMToChPeriod();          

            // Only ever turned on here; non-fraudulent items keep the default false.
            if (invItem.CarrierStatus == CarrierStatus.Fraudulent)
            {
                this.ShowFraudInfo = true;
            }

            // Cancel returns to the award list regardless of which flag brought the user here.
            OnCancel = new DelayCommand(async () => { await NavigateAsync(nameof(AwardListViewModel)); });
            OnConfirm = new DelayCommand(async (object parameter) => {
                // from AwardList, check the case is Fraudulent
                if (this.FromAwardList)
                {
                    // Fraudulent or scanned invoices are not posted from this screen but handed to
                    // a fresh AwardFastViewModel carrying this same item, and the return also
                    // skips the FromAwardFast block below. Items whose status is neither
                    // Fraudulent nor Normal, and that are not scanned, fall through without any
                    // action in this branch.
                    if (this.InvoiceItem.CarrierStatus == CarrierStatus.Fraudulent || this.InvoiceItem.IsScanInv == true)
                    {
                        // go back to AwardFast to post invoice data
                        AwardFastViewModel viewModel = new AwardFastViewModel();
                        viewModel.FromAwardDetail = true;
                        viewModel.TempInvItem = this.InvoiceItem;
                        await NavigateAsync(viewModel);
                        return;
                    }
                    else if (this.InvoiceItem.CarrierStatus == CarrierStatus.Normal)
                    {
                        // post invoice data
                        SendAwardDataReq sendReq = new SendAwardDataReq
                        {
                            InvType = "2",
                            InvPeriod = this.InvoiceItem.InvPeriod,
                            InvDate = this.InvoiceItem.InvDate,
                            InvNum = this.InvoiceItem.InvNum,
                            SellerBan = this.InvoiceItem.SellerBan,
                            Amount = this.InvoiceItem.Amount.GetValueOrDefault(),
                            PrizeType = String.IsNullOrWhiteSpace(this.InvoiceItem.PrizeData?.DBPrizeType) ? this.InvoiceItem.PrizeData.PrizeType.PrizeTypeConvert() : this.InvoiceItem.PrizeData.DBPrizeType,
                            PrizeAmount = this.InvoiceItem.PrizeData.PrizeAmount,
                            SellerName = this.InvoiceItem.SellerName,
                        };

                        // The request above uses DBPrizeType when it has text, otherwise converts
                        // PrizeType; both paths dereference PrizeData, so it must be non-null.
                        // IsLoading only brackets the network call.
                        this.IsLoading = true;
                        var sendResp = await ServiceContext.InvoiceService.SendAwardData(sendReq);
                        this.IsLoading = false;

                        // On success, CheckSkip can end the flow with no alert; otherwise the user
                        // sees the bank-name alert and goes to the history page. A failed result
                        // still lands on the history page, via NavigateDetailAsync here rather
                        // than NavigateAsync as in the other branch.
                        if (this.CheckResult(sendResp, true))
                        {
                            if (this.CheckSkip(sendResp))
                            {
                                return;
                            }
                            else
                            {
                                await MessageService.Alert(string.Empty, string.Format(SysCodeText.AWARD_ALERT_01, this.CurrentUser.BankName), Wordings.Confirm);

                                // back to award history page
                                await NavigationService.NavigateDetailAsync(nameof(AwardHistoryListViewModel), null);
                            }
                        }
                        else
                        {
                            // back to award history page
                            await NavigationService.NavigateDetailAsync(nameof(AwardHistoryListViewModel), null);
                        }
                    }
                }

                // from AwardFast, need to do database insert
                if (this.FromAwardFast)
                {
                    // post invoice data
                    SendAwardDataReq sendReq = new SendAwardDataReq
                    {
                        InvType = "1",
                        LeftQRCode = TempQRCode,
                        InvPeriod = this.InvoiceItem.InvPeriod,
                        InvDate = this.InvoiceItem.InvDate,
                        InvNum = this.InvoiceItem.InvNum,
                        SellerBan = this.InvoiceItem.SellerBan,
                        Amount = this.InvoiceItem.Amount.GetValueOrDefault(),
                        PrizeType = String.IsNullOrWhiteSpace(this.InvoiceItem.PrizeData?.DBPrizeType) ? this.InvoiceItem.PrizeData.PrizeType.PrizeTypeConvert() : this.InvoiceItem.PrizeData.DBPrizeType,
                        PrizeAmount = this.InvoiceItem.PrizeData.PrizeAmount,
                        SellerName = this.InvoiceItem.SellerName,
                    };

                    // Same field mapping as the list path but InvType "1" and with LeftQRCode set
                    // from TempQRCode.
                    this.IsLoading = true;
                    var sendResp = await ServiceContext.InvoiceService.SendAwardData(sendReq);
                    this.IsLoading = false;

                    // Only a successful send triggers the carrier insert and image handling.
                    // AddInvoiceData receives 24 characters starting at index 54 via SafeSubstring
                    // and 4 characters at index 17, for example indexes 17 through 20 of
                    // TempQRCode.
                    if (await this.CheckResultAsync(sendResp))
                    {
                        // Insert the Invoice Data into carrier
                        await ServiceContext.InvoiceService.AddInvoiceData(this.InvoiceItem, CurrentUser,null, TempQRCode.SafeSubstring(54, 24), TempQRCode.Substring(17, 4));
                       
                        //Upload invoice image that cached
                        var localImage = await ServiceContext.InvoiceService.GetTempInvoiceImage(this.InvoiceItem.InvPeriod, this.InvoiceItem.InvNum.ReplaceDash(), CurrentUser);
                        // The cached image is looked up by period and the ReplaceDash form of the
                        // invoice number; without cached bytes, upload is skipped and the flow
                        // goes straight to the alert.
                        if (localImage.Result != null)
                        {
                            // The image name joins the user's mobile, the ReplaceDash invoice
                            // number and the period with a .png suffix, and the bytes are sent
                            // Base64-encoded.
                            var imgReq = new UploadInvoiceImageReq
                            {
                                ImageName = CurrentUser.Mobile + this.InvoiceItem.InvNum.ReplaceDash() + this.InvoiceItem.InvPeriod + ".png",
                                InvPeriod = this.InvoiceItem.InvPeriod,
                                Image = Convert.ToBase64String(localImage.Result)
                            };

                            this.IsLoading = true;
                            var imgResponse = await ServiceContext.InvoiceService.UploadInvoiceImage(imgReq);
                            this.IsLoading = false;

                            // Image failures are silent: a failed upload or failed local add
                            // leaves the cached image in place, and the success alert still
                            // follows because the award data itself was accepted.
                            if (this.CheckResultWithoutAlert(imgResponse))
                            {
                                var addInvoiceRet = await ServiceContext.InvoiceService.AddInvoiceImage(this.InvoiceItem.InvPeriod, this.InvoiceItem.InvNum.ReplaceDash(),localImage.Result,CurrentUser);
                                
                                // only remove cached image after upload and addremote(local copy) success
                                if (this.CheckResultWithoutAlert(addInvoiceRet))
                                {
                                    await ServiceContext.InvoiceService.DeleteTempInvoiceImage(this.InvoiceItem.InvPeriod, this.InvoiceItem.InvNum.ReplaceDash());
                                }

                            }
                        }

                        // Reached after any successful send, whether or not an image existed or
                        // uploaded.
                        await MessageService.Alert(string.Empty, string.Format(SysCodeText.AWARD_ALERT_01, this.CurrentUser.BankName), Wordings.Confirm);

                        // back to award history page
                        await NavigationService.NavigateAsync(nameof(AwardHistoryListViewModel), null);
                    }
                    else
                    {
                        // back to award history page
                        await NavigationService.NavigateAsync(nameof(AwardHistoryListViewModel), null);
                    }
                }
            });
        }


        /// <summary>
        /// Screenshots stay disabled while this page shows masked ID and bank data.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
            UnityContext.DeviceService.DisableScreenShot();
        }

        /// <summary>
        /// Re-enables screenshots on leaving, keeping the pair with OnAppearing balanced so other
        /// pages are not left blocked.
        /// </summary>
        public override void OnDisappearing()
        {
            base.OnDisappearing();
            UnityContext.DeviceService.EnableScreenShot();
        }

    }
}
