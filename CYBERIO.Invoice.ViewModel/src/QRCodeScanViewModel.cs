/*
 * Drives the camera QR screen for paper invoices. The view binds IsScan, IsAnalyzing and TorchOn
 * and sends scanner events through the four commands. HandleScanResult takes each result through
 * these steps: pick a code, parse its header with the invoice service, check whether the invoice
 * already exists, then either ask the user to confirm or (in continuous mode) vibrate and show a
 * toast. It then fetches details, pairs the prize, saves the invoice and broadcasts it with the
 * "OnAddMyInvoice" token. Every exit path ends in KeepAnalyzing, which OnAppearing and
 * OnDisappearing control through _isDisappearing.
 */
using CommunityToolkit.Mvvm.Messaging;
using System;
using System.Linq;
using System.Windows.Input;
using Microsoft.Maui.Controls;

namespace CYBERIO.Invoice.ViewModel
{
    public class QRCodeScanViewModel : BaseViewModel
    {
        private bool isAnalyzing;
        public ICommand OnScanResult { get; set; }
        public ICommand OnBeforeRaiseResult { get; set; }
        public ICommand OnTorchChanged { get; set; }
        public ICommand OnCameraPermissionsResult { get; set; }

        private bool isScan;
        public bool IsScan
        {
            get { return isScan; }
            set
            {
                isScan = value;
                RaisePropertyChange(nameof(IsScan));
            }
        }

        public bool IsAnalyzing
        {
            get => isAnalyzing;

            set
            {
                isAnalyzing = value;
                RaisePropertyChange(nameof(IsAnalyzing));
            }
        }

        private bool isContinuous;

        public bool IsContinuous
        {
            get { return isContinuous; }
            set
            {
                isContinuous = value;
                RaisePropertyChange(nameof(IsContinuous));
            }
        }

        private bool torchOn;

        public bool TorchOn
        {
            get { return torchOn; }
            set
            {
                torchOn = value;
                RaisePropertyChange(nameof(TorchOn));
            }
        }

        /// <summary>
        /// Set by OnDisappearing and cleared by OnAppearing. KeepAnalyzing reads it, so a scan that
        /// finishes after the page has gone does not switch the scanner back on. The quit check in
        /// HandleScanResult also reads it.
        /// </summary>
        private bool _isDisappearing = false;

        /// <summary>
        /// Starts true and is cleared by the first scan result or by ShowNotScan. Nothing sets it
        /// back to true, so the autofocus warning shows at most once per instance.
        /// </summary>
        private bool notScanFlag = true;

        public QRCodeScanViewModel()
        {
            // A result that carries Data is shown and added. A result without Data is not added.
            OnBeforeRaiseResult = new Command<BeforeRaiseArg>(arg =>
            {
                if (arg.Data != null)
                {
                    arg.ShowScan = true;
                    arg.AddResult = true;
                }
                else
                {
                    arg.AddResult = false;
                }
            });

            // A false permission result sends the user to the invoice list instead of leaving the
            // scanner open.
            OnCameraPermissionsResult = new DelayCommand<bool>(async b =>
            {
                if (!b)
                {
                    await NavigateAsync(nameof(MyInvoiceListViewModel));
                }
            });

            OnScanResult = new Command<QRScanData>(HandleScanResult);
            OnTorchChanged = new DelayCommand(() =>
            {
                TorchOn = !TorchOn;
            });
        }

        private async void HandleScanResult(QRScanData itemData)
        {
            // Analysis is switched off before any await, so the scanner does not deliver more
            // results while this one is being handled. Clearing notScanFlag cancels the pending
            // autofocus warning.
            notScanFlag = false;
            IsAnalyzing = false;

            if (itemData == null || !itemData.Items.Any())
            {
                KeepAnalyzing();
                return;
            }

            // Takes the first code that has at least two characters and does not start with "**".
            // For example, items ["**ABC", "AB12..."] yield the second one. If no code qualifies,
            // scanning simply resumes.
            var qrcodeData = itemData.Items?.Where(c => c.Length >= 2 && c.Substring(0, 2) != "**").FirstOrDefault();

            if (qrcodeData == null)
            {
                KeepAnalyzing();
                return;
            }

            var parseResp = await ServiceContext.InvoiceService.WeakReadLeftQrCodeHeaderString(qrcodeData);
            // A failed parse or a null result shows the QR alert and resumes scanning without
            // saving anything.
            if (parseResp.ReturnCode != ReturnCodes.CODE_SUCCESS || parseResp.Result == null)
            {
                await MessageService.Alert(string.Empty, SysCodeText.QRCODE_ALERT_01, Wordings.Confirm);
                KeepAnalyzing();
                return;
            }


            var qr = parseResp.Result;

            // The summary is built before the existence check because the confirm dialog and the
            // continuous-mode toast both use it.
            var msg = $"發票號碼 : {qr.InvoiceNumber}\n發票日期 :{qr.Date:yyyy/MM/dd}\n金額 :{qr.Amout}\n\n發票掃描成功\n請保留紙本發票，以利中獎後領獎";

            var existCheckResponse = await ServiceContext.InvoiceService.CheckInvoiceExist(qr.Period, qr.InvoiceNumber, CurrentUser);
            if (!CheckResult(existCheckResponse, true))
            {
                KeepAnalyzing();
                return;
            }

            if (!isContinuous)
            {
                // In single mode, an existing invoice first asks whether to add it again. A new
                // invoice instead asks the user to confirm the summary. Declining either sets
                // isQuit. For example, exists=true and the user declines gives isQuit=true;
                // exists=false and the user accepts gives isQuit=false.
                var isQuit = existCheckResponse.Result && !await ShowConfirm(Wordings.InoviceExistAsk);

                if (!isQuit && !existCheckResponse.Result)
                {
                    isQuit = !await ShowConfirm(msg);
                }

                // Quitting returns early only while the page is still shown. If the page has
                // already disappeared, the flow falls through and the invoice is saved.
                if (isQuit && !_isDisappearing)
                {
                    KeepAnalyzing();
                    return;
                }
            }
            else
            {
                // Continuous mode shows no dialogs and saves every scanned invoice, including ones
                // that already exist.
                Vibrate();
                Toast(msg);
            }

            InvoiceItem invoiceItem = new();
            var req = new InvoiceDetailReq
            {
                InvNum = qr.InvoiceNumber,
                InvDate = qr.Date,
                SellerBan = qr.SellerNumber,
                Encrypt = qr.EncryptionCode,
                RandomNumber = qr.Random,
                InvPeriod = qr.Period
            };
            var detailResp = await ServiceContext.InvoiceService.GetInvoiceDetailDataByQRCode(req);
            // Service details are used only when they carry both an invoice number and a period. A
            // missing amount, date or period is then filled from the QR header.
            if (CheckResult(detailResp, true) && !string.IsNullOrEmpty(detailResp?.Result?.InvNum)
                && !string.IsNullOrEmpty(detailResp?.Result?.InvPeriod))
            {
                invoiceItem = detailResp.Result;
                invoiceItem.Amount = invoiceItem.Amount ?? qr.Amout;
                if (invoiceItem.InvDate == DateTime.MinValue)
                {
                    invoiceItem.InvDate = qr.Date;
                }
                if (String.IsNullOrWhiteSpace(invoiceItem.InvPeriod))
                {
                    invoiceItem.InvPeriod = qr.Period;
                }
                invoiceItem.Amount ??= qr.Amout;
            }
            else
            {
                // Otherwise the item is built from the QR header alone: not remote, carrier status
                // Unknown, and not donatable.
                invoiceItem.Amount = qr.Amout;
                invoiceItem.InvDate = qr.Date;
                invoiceItem.InvNum = qr.InvoiceNumber;
                invoiceItem.InvPeriod = qr.Period;
                invoiceItem.SellerBan = qr.SellerNumber;
                invoiceItem.RandomNumber = qr.Random;
                invoiceItem.RemoteFlag = false;
                invoiceItem.CarrierStatus = CarrierStatus.Unknown;
                invoiceItem.InvDonatable = false;
            }

            invoiceItem.IsScanInv = true;
            // The random number from the QR code always replaces whatever the detail service
            // returned.
            invoiceItem.RandomNumber = qr.Random;

            // Prize pairing runs for every carrier status except None, including the Unknown
            // status set on the fallback path.
            if (invoiceItem.CarrierStatus != CarrierStatus.None)
            {
                await LocalPairPrize(invoiceItem);
            }

            // Only a Win status from pairing triggers the alert. N0 adds thousand separators, so
            // 200000 shows as 200,000.
            if (invoiceItem.InvStatus == InvoiceStatus.Win)
            {
                var alertString = $"{Wordings.YouGotPrize}{Wordings.PrizeAmount}:{invoiceItem.PrizeData.PrizeAmount:N0}{Wordings.Dollar}";
                await ShowAlert(alertString);
            }

            var saveResp = await ServiceContext.InvoiceService.SavePaperInvoiceData(
                new System.Collections.Generic.List<InvoiceItem> { invoiceItem }, CurrentUser);
            CheckResult(saveResp, true);
            // The item is broadcast whatever the save response was.
            WeakReferenceMessenger.Default.Send(invoiceItem, "OnAddMyInvoice");

            KeepAnalyzing();
        }

        private async void KeepAnalyzing()
        {
            // Waits 300 ms, then re-enables analysis and scanning only if the page is still shown.
            await System.Threading.Tasks.Task.Delay(300);
            if (!_isDisappearing)
            {
                IsAnalyzing = true;
                IsScan = true;
            }
        }

        private async System.Threading.Tasks.Task LocalPairPrize(InvoiceItem invoiceItem)
        {
            // On success, copies the prize data, status and checked flag onto the same item. On
            // failure the item keeps its earlier values.
            var resp = await ServiceContext.InvoiceService.PairAward(invoiceItem.InvNum, invoiceItem.InvPeriod, invoiceItem.CarrierStatus);
            if (CheckResult(resp, true) && resp.Result != null)
            {
                invoiceItem.PrizeData = resp.Result.PrizeData;
                invoiceItem.InvStatus = resp.Result.InvoiceStatus;
                invoiceItem.PrizeChecked = resp.Result.PrizeChecked;
            }
        }

        public override void OnAppearing()
        {
            _isDisappearing = false;
            base.OnAppearing();

            // Only Android schedules the autofocus warning.
            if (Device.RuntimePlatform == Device.Android)
            {
                ShowNotScan();
            }

            IsScan = true;
            IsAnalyzing = true;
        }

        private async void ShowNotScan()
        {
            // If no scan result has arrived within 5 seconds, warns that autofocus failed and
            // clears the flag so the warning is not repeated.
            await System.Threading.Tasks.Task.Delay(5000);

            if (notScanFlag)
            {
                await ShowAlert(Wordings.AutoFocusFail);
                notScanFlag = false;
            }
        }

        public override void OnDisappearing()
        {
            _isDisappearing = true;
            base.OnDisappearing();
            // Turns the torch off and stops the scanner before the page goes away.
            TorchOn = false;
            IsScan = false;
            IsAnalyzing = false;
        }
    }
}
