/*
 * Drives a camera screen that reads an invoice's two QR codes and either checks it for a prize or
 * sends an award claim for it. Each scan result enters the OnScanResult command, which gathers the
 * left code (any text not starting with "**") and, when the "QRCodeSwitch" preference is "2", the
 * right code ("**" prefix), from one frame or from two frames up to 2 seconds apart. The left code
 * is then validated, optionally re-scanned from its image, and decoded into header data. That data
 * goes to CheckDataFromAwardDetail (claim flow) or to CheckData, PairPrizeResult and GetPrize
 * (check flow). IsAnalyzing gates every scan, and KeepAnalyzing clears the stored halves and turns
 * scanning back on after each rejection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using CYBERIO.Invoice;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace CYBERIO.Invoice.ViewModel
{
    public class AwardFastViewModel : BaseViewModel
    {
        /// <summary>
        /// Bound to the scanner's result event; each QRScanData carries the decoded strings, the
        /// frame image and platform buffers used for the re-check.
        /// </summary>
        public ICommand OnScanResult { get; set; }
        public ICommand OnBeforeRaiseResult { get; set; }
        public ICommand OnTorchChanged { get; set; }
        public ICommand OnCameraPermissionsResult { get; set; }
        /// <summary>
        /// Cancels the 2-second timer that forgets a lone half-code, once the other half arrives in
        /// time.
        /// </summary>
        private CancellationTokenSource cancellationToken;
        /// <summary>
        /// Left and right QR texts found so far for the current invoice; both are null when no
        /// pairing is under way.
        /// </summary>
        private string tempLeftQRCode;
        private string tempRightQRCode;
        /// <summary>
        /// Image of the frame that gave the left code, kept as base64 between scan callbacks so it
        /// survives until the right code arrives.
        /// </summary>
        private string base64leftQrcodeImage;
        /// <summary>
        /// Starts true and is only ever set false, so the autofocus hint in ShowNotScan appears at
        /// most once per instance, and only when no scan arrives within its delay.
        /// </summary>
        private bool notScanFlag = true;

        private List<string> noPrizeNumbers = new List<string>();
        private InvoiceItem _TempInvItem;
        public InvoiceItem TempInvItem
        {
            get { return _TempInvItem; }
            set
            {

                _TempInvItem = value;

            }
        }
        private bool _FromAwardDetail = false;
        public bool FromAwardDetail
        {
            get { return _FromAwardDetail; }
            set
            {
                _FromAwardDetail = value;
            }
        }
        private bool _isScan;
        public bool IsScan
        {
            get { return _isScan; }
            set
            {
                _isScan = value;
                RaisePropertyChange(nameof(IsScan));
            }
        }
        private bool _IsAnalyzing;
        public bool IsAnalyzing
        {
            get { return _IsAnalyzing; }
            set
            {
                _IsAnalyzing = value;
                RaisePropertyChange(nameof(IsAnalyzing));
            }
        }
        private bool _torchOn;
        public bool TorchOn
        {
            get { return _torchOn; }
            set
            {
                _torchOn = value;
                RaisePropertyChange(nameof(TorchOn));
            }
        }
        public AwardFastViewModel()
        {
            // Flips the torch state; the view reads the change through TorchOn.
            OnTorchChanged = new DelayCommand(() =>
            {
                TorchOn = !TorchOn;
            });
            // A denied camera permission leaves the scan page for the award list; a granted one
            // needs no action.
            OnCameraPermissionsResult = new DelayCommand<bool>(async b =>
            {
                if (!b)
                {
                    await NavigateAsync(nameof(AwardListViewModel));
                }
            });
            // Marks every raw result to be shown and passed on, with no filtering at this stage.
            OnBeforeRaiseResult = new Command<BeforeRaiseArg>((arg) =>
            {
                var data = arg.Data;
                arg.ShowScan = true;
                arg.AddResult = true;
            });
            OnScanResult = new Command<QRScanData>(async (QRScanData itemData) =>
            {
                // Frames that arrive while a previous result is still being handled, or while the
                // page is hidden, are dropped here.
                if (!IsAnalyzing)
                {
                    return;
                }
                // Any delivered result, even an empty one, counts as a scan and suppresses the
                // pending autofocus hint.
                notScanFlag = false;
                string showUrlSwitch = Preferences.Get("QRCodeSwitch", "2");
                if (itemData is null || !itemData.Items.Any()) return;
                // Scanning is switched off before any await, so later frames cannot start a second
                // pass while this one runs.
                IsAnalyzing = false;
                string repStr = char.ConvertFromUtf32(65279);

                // The character built on the previous line is stripped from every text before
                // de-duplication, so two codes that differ only by it count as one in the two-code
                // branch.
                var filterList = itemData.Items.Select(c => c.Replace(repStr, "")).Distinct();



                if (itemData.Items.Count() == 1)
                {
                    // With the setting at "2", both halves are needed; otherwise only the left
                    // code is used and right-code frames are skipped.
                    if (showUrlSwitch == "2")
                    {
                        var str = itemData.Items.FirstOrDefault();

                        // The first half of a new pair starts a 2-second window; if the other half
                        // has not arrived by then, both stored halves are cleared and pairing
                        // starts over.
                        if (tempRightQRCode == null && tempLeftQRCode == null)
                        {
                            cancellationToken = new CancellationTokenSource();
                            Task.Run(() =>
                            {
                                // Runs on a pool thread and blocks it for the delay; the flag is
                                // checked afterwards, so Cancel only stops the clearing and does
                                // not end the wait early.
                                Task.Delay(2000).Wait();
                                if (!cancellationToken.IsCancellationRequested)
                                {
                                    tempLeftQRCode = null;
                                    tempRightQRCode = null;
                                }
                            }, cancellationToken.Token);
                        }

                        // The "**" prefix marks the right-hand code; any other text is taken as
                        // the left code.
                        if (str.Length >= 2 && str.Substring(0, 2) == "**")
                        {
                            // The matching half is already stored, so the timer is cancelled
                            // before this half completes the pair.
                            if (tempLeftQRCode != null)
                            {
                                cancellationToken?.Cancel();
                            }
                            tempRightQRCode = str;
                        }
                        else
                        {
                            if (tempRightQRCode != null)
                            {
                                cancellationToken?.Cancel();
                            }
                            tempLeftQRCode = str;
                            base64leftQrcodeImage = Convert.ToBase64String(itemData.ImageData);
                        }

                        // Example: frame 1 holds "AB..." and stores the left code, then returns
                        // with scanning re-enabled; frame 2, within 2 seconds, holds "**..." and
                        // fills the right code, so processing continues.
                        if (tempLeftQRCode != null && tempRightQRCode != null)
                        {
                            IsAnalyzing = false;
                        }
                        else
                        {
                            IsAnalyzing = true;
                            return;
                        }
                    }
                    else
                    {
                        String scandata = itemData.Items.FirstOrDefault();

                        // In single-code mode a right-hand frame is ignored and scanning resumes
                        // at once.
                        if (scandata.Length >= 2 && scandata.Substring(0, 2) == "**")
                        {
                            IsAnalyzing = true;
                            return;
                        }
                        else
                        {
                            tempLeftQRCode = scandata;
                            base64leftQrcodeImage = Convert.ToBase64String(itemData.ImageData);
                        }

                        if (tempLeftQRCode != null)
                        {
                            IsAnalyzing = false;
                        }
                        else
                        {
                            IsAnalyzing = true;
                            return;
                        }
                        // Cancels any timer still pending from an earlier pairing attempt, so it
                        // cannot wipe the code in use.
                        cancellationToken?.Cancel();
                    }
                }

                // Both halves in one frame: the first non-"**" text becomes the left code and the
                // first "**" text the right; texts shorter than 2 characters fit neither.
                if (filterList.Count() == 2)
                {
                    IsAnalyzing = false;
                    tempLeftQRCode = filterList.Where(c => c.Length >= 2 && c.Substring(0, 2) != "**").FirstOrDefault();
                    tempRightQRCode = filterList.Where(c => c.Length >= 2 && c.Substring(0, 2) == "**").FirstOrDefault();
                    // Two distinct texts with the same kind of prefix fill only one side, so the
                    // frame is rejected and scanning resumes.
                    if (tempLeftQRCode == null || tempRightQRCode == null)
                    {
                        KeepAnalyzing();
                        return;
                    }
                    cancellationToken?.Cancel();
                    // In this branch the whole current frame image is stored, since both codes
                    // came from it.
                    base64leftQrcodeImage = Convert.ToBase64String(itemData.ImageData);
                }
                

                //檢查是否為發票號碼
                if (!ServiceContext.InvoiceService.CheckILeftQRCodeIsInvoice(tempLeftQRCode))
                {

                    await MessageService.Alert("", SysCodeText.QRCODE_ALERT_02, Wordings.Confirm);
                    KeepAnalyzing();
                    return;
                }
                // Converts the stored base64 back to bytes; this is the image later checked,
                // stored and uploaded for the invoice.
                byte[] leftQrcodeImage = Convert.FromBase64String(base64leftQrcodeImage);

                // The re-check is on unless the "ReChkQrcode" preference is set to something other
                // than "Y".
                if (Preferences.Get("ReChkQrcode", "Y") == "Y")
                {
                    Console.WriteLine("快速領獎，再次檢查圖片Qrcode");
                    try
                    {
                        // Android re-scans the frame's FastArray buffer and other platforms the
                        // stored left-code image, both limited to itemData.Rect; the result must
                        // contain the left code, or the frame is dropped without any message.
                        var reChkResult = UnityContext.DeviceService.MultiScan(Device.RuntimePlatform == "Android" ? itemData.FastArray : leftQrcodeImage, itemData.Rect);
                        if (reChkResult == null)
                        {
                            KeepAnalyzing();
                            return;
                        }
                        if (!reChkResult.Contains(tempLeftQRCode))
                        {
                            KeepAnalyzing();
                            return;
                        }
                    }
                    catch (Exception)
                    {
                        KeepAnalyzing();
                        return;
                    }
                }
                

                // An empty string stands in for a null left code so the header reader always gets
                // a string.
                string leftQr = tempLeftQRCode ?? "";
                var qrcodeDataRes = await ServiceContext.InvoiceService.ReadLeftQrCodeHeaderString(leftQr);
                if (CheckResult(qrcodeDataRes, true) && qrcodeDataRes.Result != null)
                {
                    // When CheckSkip holds, the method returns without calling KeepAnalyzing, so
                    // scanning stays off.
                    if (CheckSkip(qrcodeDataRes)) return;
                    // With no connection, nothing is looked up and scanning simply resumes.
                    if (CheckConnection())
                    {
                        QRCodeData qrcodeData = qrcodeDataRes.Result;
                        // FromAwardDetail is set by the caller before the page shows and cleared
                        // in OnDisappearing; it picks between a claim for TempInvItem and a plain
                        // prize check.
                        if (FromAwardDetail)
                        {
                            await CheckDataFromAwardDetail(qrcodeData, leftQrcodeImage);
                        }
                        else
                        {
                            await CheckData(qrcodeData, leftQrcodeImage);
                        }
                    }
                    else
                    {
                        KeepAnalyzing();
                    }
                }
                else
                {
                    KeepAnalyzing();
                }
            });
        }

        /// <summary>
        /// async void because it overrides a void hook; the caller does not wait for the first-use
        /// confirmation to finish.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();
            // Android starts the 5-second hint timer without awaiting it.
            if (Device.RuntimePlatform == "Android")
            {
                //手機快速領獎，偵測不到自動時提示碰撞提示
                ShowNotScan();
            }

            // 預防此頁面一開始就被顯示，並沒有跑完onDisappearing再跑這面onAppearing
            tempLeftQRCode = null;
            tempRightQRCode = null;
            // First use needs the user to accept the AwardFastFirst prompt; accepting stores the
            // flag and starts scanning, declining goes to the award list.
            if (!UnityContext.UserInfoService.GetFirstAwardSetting())
            {
                if (await ShowConfirm(Wordings.AwardFastFirst))
                {
                    UnityContext.UserInfoService.SetFirstAwardSetting(true);


                    // IsScan and IsAnalyzing are only set true here, after the first-use prompt,
                    // so the camera and frame handling start together.
                    IsScan = true;
                    IsAnalyzing = true;
                }
                else
                {
                    await NavigationService.NavigateDetailAsync(nameof(AwardListViewModel), null);
                }
            }
            else
            {
                IsScan = true;
                IsAnalyzing = true;
            }


        }
        public override void OnDisappearing()
        {
            base.OnDisappearing();

            // Turns scanning off first, so frames still in flight are dropped by the IsAnalyzing
            // check.
            IsAnalyzing = false;
            IsScan = false;
            TorchOn = false;
            // Clearing these means each new entry to the page defaults to the prize-check flow
            // unless the caller sets them again.
            FromAwardDetail = false;
            TempInvItem = null;
        }
        /// <summary>
        /// Fires once per call: after 5 seconds it shows the autofocus alert only if no result has
        /// reached OnScanResult.
        /// </summary>
        private async void ShowNotScan()
        {

            await Task.Delay(5000);
            if (notScanFlag)
            {
                await ShowAlert(Wordings.AutoFocusFail);
                notScanFlag = false;
            }
        }
        /// <summary>
        /// Claim flow: the scanned invoice must have the same number as TempInvItem; without an
        /// item the page returns to the award list, and a mismatch alerts and resumes scanning.
        /// </summary>
        private async Task CheckDataFromAwardDetail(QRCodeData qrcodeData, byte[] imageData)
        {
            if (TempInvItem == null)
            {
                await NavigationService.NavigateDetailAsync(nameof(AwardListViewModel), null);
                return;
            }
            if (qrcodeData.InvoiceNumber != TempInvItem.InvNum)
            {
                await ShowAlert(Wordings.InvoiceNumNotMatch);
                KeepAnalyzing();
                return;
            }
            await GoPrize(qrcodeData, imageData);
        }
        /// <summary>
        /// Check flow: gets the invoice details from the QR header, finds the prize list for its
        /// period, works out the hit status where the carrier allows, then passes on to
        /// PairPrizeResult; each failure alerts or resumes scanning.
        /// </summary>
        private async Task CheckData(QRCodeData qrcodeData, byte[] imageData)
        {
            if (noPrizeNumbers.Any() && noPrizeNumbers.Contains(qrcodeData.InvoiceNumber))
            {
                await MessageService.Alert("", Wordings.MissPrize, Wordings.Confirm);
                KeepAnalyzing();
                return;
            }

            // A zero amount in the QR header is rejected before any detail lookup.
            if (qrcodeData.Amout == 0)
            {
                await ShowAlert(Wordings.InvAwardStatus10);
                KeepAnalyzing();
                return;
            }

            var apiInvData = new InvoiceItem();

            var req = new InvoiceDetailReq
            {
                InvNum = qrcodeData.InvoiceNumber,
                InvDate = qrcodeData.Date,
                SellerBan = qrcodeData.SellerNumber,
                Encrypt = qrcodeData.EncryptionCode,
                RandomNumber = qrcodeData.Random,
                InvPeriod = qrcodeData.Period
            };
            // The detail request is built only from QR header fields; random number and encryption
            // code come from the scanned code itself.
            Response<InvoiceItem> resultRes = await ServiceContext.InvoiceService.GetInvoiceDetailDataByQRCode(req);

            if (CheckResult(resultRes, true))
            {
                // A result without InvPeriod is handled as not found, because the period drives
                // every later prize lookup.
                if (resultRes.Result == null || string.IsNullOrWhiteSpace(resultRes.Result.InvPeriod))
                {
                    await MessageService.Alert("", Wordings.EInvoiceNotFound, Wordings.Confirm);
                    KeepAnalyzing();
                    return;
                }
                apiInvData = resultRes.Result;

                // API沒有金額時改用QRCode的金額
                apiInvData.Amount = apiInvData.Amount ?? qrcodeData.Amout;
                // IsScanInv marks this item as coming from a camera scan.
                apiInvData.IsScanInv = true;


                if (apiInvData != null)
                {
                    // A buyer number other than "00000000" that is also non-empty rejects the
                    // invoice; only a blank value or "00000000" passes.
                    if (apiInvData?.BuyerBan != "00000000")
                    {
                        if (!string.IsNullOrEmpty(apiInvData?.BuyerBan))
                        {
                            await ShowAlert(Wordings.InvAwardStatus0);
                            KeepAnalyzing();
                            return;
                        }
                    }
                }


                PrizeInfo prizeInfo = new PrizeInfo();
                // The first prize record for the invoice's period is used; a failed call leaves
                // prizeInfo as the empty instance created above, not null.
                var prizeDataRes = await ServiceContext.InvoiceService.GetPrize(new GetPrizeDataParams { ChkConnect = false, InvPeriod = apiInvData.InvPeriod, UserInfo = CurrentUser });
                if (CheckResult(prizeDataRes, true))
                {
                    prizeInfo = prizeDataRes.Result?.FirstOrDefault();
                }

                if (prizeInfo == null) //沒有對獎結果
                {
                    // With no record for the period, all prize data is loaded to tell whether the
                    // period is newer than the newest known one or older.
                    var prizeDatasRes = await ServiceContext.InvoiceService.GetPrize(new GetPrizeDataParams { ChkConnect = false, UserInfo = CurrentUser });
                    var prizeDatas = prizeDatasRes.Result?.OrderByDescending(o => o.InvoiceYM).ToList();
                    if (prizeDatas != null && prizeDatas.Any())
                    {
                        // Culture-aware string order: with InvPeriod "B2" and newest InvoiceYM
                        // "B1", Compare is positive and NoResult2 is shown; an equal or smaller
                        // period shows InvAwardStatus2. With no prize data at all, no message is
                        // shown.
                        if (string.Compare(apiInvData.InvPeriod, prizeDatas.FirstOrDefault().InvoiceYM) > 0)
                        {
                            //發票期別大於沒有的期別(未來消費)
                            await MessageService.Alert("", Wordings.NoResult2, Wordings.Confirm);
                        }
                        else
                        {
                            //發票期別小於沒有的期別(已過期)
                            await MessageService.Alert("", Wordings.InvAwardStatus2, Wordings.Confirm);
                        }
                    }
                    KeepAnalyzing();
                    return;
                }

                //如果為手機版發票，需進一步確認是否中獎，目前只有手機版發票可查詢中獎金額
                if (apiInvData.CarrierStatus != CarrierStatus.Paper)
                {
                    // A stored record replaces the API item only when it has a non-blank
                    // InvNumPeriod; otherwise the API data is kept.
                    var tempInvRes = await ServiceContext.InvoiceService.GetTempInvoiceData(apiInvData.InvNumPeriod, CurrentUser);
                    if (!CheckResult(tempInvRes, true))
                    {
                        KeepAnalyzing();
                        return;
                    }
                    if (tempInvRes.Result != null)
                    {
                        if (!string.IsNullOrWhiteSpace(tempInvRes.Result?.InvNumPeriod))
                        {
                            apiInvData = tempInvRes.Result;
                        }
                    }


                    // Like the check after the header read, a skip here leaves scanning off.
                    if (CheckSkip(tempInvRes)) return;
                    // Checks the invoice number and period against the period's prize data and
                    // writes the status, prize details and checked flag onto the item; paper
                    // invoices skip this and keep the status from the detail call.
                    var checkoutResultRes = await ServiceContext.InvoiceService.CheckPrizeWithPrizeData(prizeInfo.PrizeData, apiInvData.InvNum, apiInvData.InvPeriod, apiInvData.CarrierStatus);
                    if (!CheckResult(checkoutResultRes, true))
                    {
                        KeepAnalyzing();
                        return;
                    }
                    apiInvData.InvStatus = checkoutResultRes.Result.InvoiceStatus;
                    apiInvData.PrizeData = checkoutResultRes.Result.PrizeData;
                    apiInvData.PrizeChecked = true;

                }

                await PairPrizeResult(prizeInfo, qrcodeData, apiInvData, imageData);
            }
            else
            {
                KeepAnalyzing();
                return;
            }
        }
        /// <summary>
        /// Only IssueHit and NormalHit go on to claiming; every other status goes to StatusAlert,
        /// which shows a message for some and then resumes scanning.
        /// </summary>
        private async Task PairPrizeResult(PrizeInfo prizeInfo, QRCodeData qrcodeData, InvoiceItem apiInvData, byte[] imageData)
        {
            if (apiInvData.InvStatus == InvoiceStatus.IssueHit || apiInvData.InvStatus == InvoiceStatus.NormalHit)
            {
                // A winning invoice scanned before the award start gets the start date in a
                // message and scanning resumes.
                if (DateTime.Now < prizeInfo.AwardBegin)
                {
                    var date = prizeInfo?.AwardBegin.GetTwDate();
                    await MessageService.Alert(string.Empty, string.Format(Wordings.InvAwardStatus3, date), Wordings.Confirm);
                    KeepAnalyzing();
                }
                else
                {
                    await GetPrize(qrcodeData, apiInvData, imageData);
                }

            }
            else
            {
                await StatusAlert(apiInvData.InvStatus);
            }
        }
        /// <summary>
        /// Reports the successful shot and keeps the image as a temporary invoice image under the
        /// period and dash-free number, then opens the award detail or asks for a verification
        /// code.
        /// </summary>
        private async Task GetPrize(QRCodeData qrcodeData, InvoiceItem apiInvData, byte[] imageData)
        {

            await MessageService.Alert("", Wordings.SuccessfulShooting, Wordings.Confirm);

            await ServiceContext.InvoiceService.AddTempInvoiceImage(
                qrcodeData.Period,
                qrcodeData.InvoiceNumber.ReplaceDash(),
                imageData, CurrentUser);

            // 未登入或未綁帳戶也會進來
            if (string.IsNullOrEmpty(CurrentUser.BankId) || string.IsNullOrEmpty(CurrentUser.BankAccount) || string.IsNullOrEmpty(CurrentUser.Id))
            {
                // Missing bank ID, bank account or user ID sends the user through verification,
                // which decides where to go next.
                await InputVerificationCode(apiInvData);
                return;
            }

            // The left QR text goes with the item so the detail page can carry on the claim.
            await NavigateAsync(new AwardDetailViewModel(apiInvData) { FromAwardFast = true, TempQRCode = tempLeftQRCode });
        }
        /// <summary>
        /// Three statuses get their own message; any other status resumes scanning silently.
        /// </summary>
        private async Task StatusAlert(InvoiceStatus invoiceStatus)
        {
            switch (invoiceStatus)
            {
                case InvoiceStatus.NormalHitNoBuyerBan:
                    await MessageService.Alert("", Wordings.InvAwardStatus2, Wordings.Confirm);
                    break;
                case InvoiceStatus.NormalNoHit:
                    await MessageService.Alert("", Wordings.NoResult2, Wordings.Confirm);
                    break;
                case InvoiceStatus.NormalNoHitButNationalAmount:
                    await MessageService.Alert("", Wordings.MissPrize, Wordings.Confirm);
                    break;
            }
            KeepAnalyzing();
        }
        /// <summary>
        /// Asks for a code in a text-entry alert; cancel resumes scanning, while an empty entry or
        /// a failed check asks again by recursion until the user cancels or passes.
        /// </summary>
        private async Task InputVerificationCode(InvoiceItem invoiceItem)
        {
            var result = await MessageService.Alert("", Wordings.secureConfirm, Wordings.AlertOK, Wordings.AlertCancel, "", true);
            if (result.IsCancel)
            {
                KeepAnalyzing();
                return;
            }

            if (string.IsNullOrEmpty(result.Text))
            {
                await InputVerificationCode(invoiceItem);
                return;
            }
            var req = new ChkVerificationCodeReq
            {
                VerificationCode = result.Text
            };
            var resultRes = await ServiceContext.UserService.ChkVerificationCode(req);
            if (CheckResult(resultRes, true))
            {
                if (CheckSkip(resultRes)) return;
                // Merges the verified user into CurrentUser and saves it before the bank fields
                // are checked again.
                CurrentUser = await ServiceContext.UserService.KeepUserInfo(resultRes.Result.User, CurrentUser);
                await ServiceContext.UserService.UpdateUserInfo(CurrentUser);

                // 如果有帳戶也當登入
                if (string.IsNullOrEmpty(CurrentUser.BankId) || string.IsNullOrEmpty(CurrentUser.BankAccount) || string.IsNullOrEmpty(CurrentUser.Id))
                {
                    // Still missing bank data: go to the awards-info page carrying the invoice and
                    // left QR text so the claim can go on once the user fills it in.
                    await NavigationService.NavigateDetailAsync(nameof(UserAwardsInfoViewModel),
                                                                new UserAwardsInfoViewModel()
                                                                {
                                                                    TempInvItem = invoiceItem,
                                                                    FromAwardFast = true,
                                                                    TempQRCode = tempLeftQRCode
                                                                });
                }
                else
                {
                    await NavigateAsync(new AwardDetailViewModel(invoiceItem) { FromAwardFast = true, TempQRCode = tempLeftQRCode });
                }
            }
            else
            {
                await InputVerificationCode(invoiceItem);
            }
        }
        /// <summary>
        /// Sends the award claim for TempInvItem, using the scanned header for invoice fields and
        /// the item for seller name and prize data; TempInvItem must be set, as
        /// CheckDataFromAwardDetail ensures.
        /// </summary>
        private async Task GoPrize(QRCodeData qRCode, byte[] imageData)
        {
            // PrizeType prefers a non-blank DBPrizeType and otherwise converts PrizeType.
            var req = new SendAwardDataReq
            {
                InvType = "1",
                LeftQRCode = tempLeftQRCode,
                InvPeriod = qRCode.Period,
                InvDate = qRCode.Date,
                InvNum = qRCode.InvoiceNumber,
                SellerBan = qRCode.SellerNumber,
                SellerName = TempInvItem.SellerName,
                Amount = qRCode.Amout,
                PrizeType = !string.IsNullOrWhiteSpace(TempInvItem.PrizeData?.DBPrizeType) ? TempInvItem.PrizeData.DBPrizeType : TempInvItem.PrizeData.PrizeType.PrizeTypeConvert(),
                PrizeAmount = (decimal)TempInvItem.PrizeData.PrizeAmount
            };
            var resData = await ServiceContext.InvoiceService.SendAwardData(req);
            if (CheckResult(resData, true))
            {
                // The image name joins mobile number, invoice number and period, for example
                // mobile "M", number "N" and period "P" give "MNP.png".
                var uploadReq = new UploadInvoiceImageReq
                {
                    ImageName = CurrentUser.Mobile + qRCode.InvoiceNumber + qRCode.Period + ".png",
                    InvPeriod = qRCode.Period,
                    Image = Convert.ToBase64String(imageData)
                };
                var imageResponse = await ServiceContext.InvoiceService.UploadInvoiceImage(uploadReq);
                // The image is stored locally only after the upload succeeds, and the temporary
                // copy is deleted only after that local store succeeds; failures here show no
                // message.
                if (CheckResultWithoutAlert(imageResponse))
                {
                    var addresponseRes = await ServiceContext.InvoiceService.AddInvoiceImage(
                    qRCode.Period,
                    qRCode.InvoiceNumber.ReplaceDash(),
                    imageData, CurrentUser);
                    if (CheckResultWithoutAlert(addresponseRes))
                    {
                        await ServiceContext.InvoiceService.DeleteTempInvoiceImage(
                        qRCode.Period,
                        qRCode.InvoiceNumber.ReplaceDash());
                    }

                }
                // The success message includes the user's bank name before opening the award
                // history.
                await MessageService.Alert("", string.Format(SysCodeText.AWARD_ALERT_01, CurrentUser.BankName),
                    Wordings.Confirm);

                await NavigationService.NavigateDetailAsync(nameof(AwardHistoryListViewModel), null);

                return;
            }
            // A failed claim also ends on the award history page, without the success message.
            await NavigationService.NavigateDetailAsync(nameof(AwardHistoryListViewModel), null);
        }
        /// <summary>
        /// async void, so callers return at once; both halves are cleared right away, and frames
        /// during the 200 ms pause are still dropped because IsAnalyzing stays false until it ends.
        /// </summary>
        private async void KeepAnalyzing()
        {
            tempLeftQRCode = null;
            tempRightQRCode = null;
            await Task.Delay(200);
            IsAnalyzing = true;
        }
    }
    /// <summary>
    /// Holds image bytes given to its constructor, for a page that displays them.
    /// </summary>
    public class TestImageViewModel : BaseViewModel
    {
        public byte[] Image { get; set; }
        public TestImageViewModel(byte[] img)
        {
            Image = img;
        }
    }
}
