/*
 * Loads the user's award log from the invoice service and turns each returned item into an
 * AwardLog with display text, a masked bank account and a status label. It totals prize amounts
 * and counts the items, then publishes the list sorted by invoice date, newest first. Invoices
 * that came back without an image link are queued, and after the list is shown UploadImage fetches
 * each one's image and sends it back as base64. GetData runs from GetConnectionData, and tapping
 * an item navigates to a detail view model that carries that AwardLog.
 */
using System;
using System.Runtime;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CYBERIO.Invoice;
namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// Bound by the award history tab; AwardCount, AwardSum and AwardInvoiceList are all filled in
    /// by GetData.
    /// </summary>
    public class AwardHistoryListViewModel : BaseViewModel
    {
        public string AwardCount { 
            get => awardCount;
            set
            {
                awardCount = value;
                RaisePropertyChange(nameof(AwardCount));
            }
        }

        private List<AwardLog> awardInvoiceList;

        /// <summary>
        /// Backing fields for AwardCount and AwardSum; writing them directly skips the
        /// RaisePropertyChange notification.
        /// </summary>
        public string awardCount;
        public decimal awardSum;
        public decimal AwardSum
        {
            get => awardSum;
            set
            {
                awardSum = value;
                RaisePropertyChange(nameof(AwardSum));
            }
        }

        public List<AwardLog> AwardInvoiceList
        {
            get => awardInvoiceList;
            set
            {
                awardInvoiceList = value;
                RaisePropertyChange(nameof(AwardInvoiceList));
            }
        }

        public ICommand OnSelectInvoice { get; set; }
        public AwardHistoryListViewModel()
        {
            // The command parameter is the tapped AwardLog, handed unchanged to the detail view
            // model.
            OnSelectInvoice = new DelayCommand<AwardLog>(async (item) =>
            {
                await NavigateAsync(new AwardHistoryDetailViewModel() { AwardLog = item });
            });
        }

        private async Task GetData()
        {
            using (LoadingScope)
            {
                // If CheckResult fails these stay zero, so AwardCount becomes "0" and AwardSum 0
                // while AwardInvoiceList keeps its previous value; a CheckSkip return leaves all
                // three untouched.
                decimal sum = 0;
                int count = 0;
                List<PeriodAndNumber> uploadList = new List<PeriodAndNumber>();
                var awardLogResponse = await ServiceContext.InvoiceService.GetAwardLog();
                if (CheckResult(awardLogResponse))
                {
                    if (CheckSkip(awardLogResponse))
                    {
                        return;
                    }
                    // Prize types whose display amount is replaced by PrizeHelper.GetPrizeAmountC;
                    // when that returns null, the service's PrizeAmountC text is kept.
                    string[] changeAmountList = new[]
                    {
                        "0","A","B","C","D","E"
                    };

                    List<AwardLog> awardLogList = new List<AwardLog>();

                    foreach (var item in awardLogResponse.Result)
                    {
                        AwardLog log = new AwardLog();
                        log.TxnNo = item.TxnNo;
                        log.SendDate = item.SendDate;
                        log.TxnDate = item.TxnDate;
                        log.InvNum = item.InvNum;
                        log.InvDate = item.InvDate;
                        log.SellerName = item.SellerName;
                        // A null status is stored as "3", but the switch below reads item.Status,
                        // so null reaches the default branch; both paths give ChargeFailed.
                        if (item.Status is null)
                        {
                            log.Status = "3";
                        }
                        else
                        {
                            log.Status = item.Status;
                        }
                        log.TxnInfo = item.TxnInfo;
                        log.InvAmount = item.InvAmount;
                        log.InvPeriod = item.InvPeriod;
                        log.SellerBan = item.SellerBan;
                        log.Id = item.Id;
                        log.BankId = item.BankId;
                        log.BankAccount = CYBERIOExtensions.MaskString(item.BankAccount, 4, 4);
                        log.PrizeType = item.PrizeType;
                        log.PrizeTypeC = item.PrizeTypeC;
                        // A missing prize amount counts as 0, so it adds nothing to the sum.
                        log.PrizeAmount = item.PrizeAmount ?? 0;
                        sum += log.PrizeAmount ?? 0;
                        log.PrizeAmountC = item.PrizeAmountC;

                        if (changeAmountList.Contains(item.PrizeType))
                        {
                            log.PrizeAmountC =
                                PrizeHelper.GetPrizeAmountC(item.PrizeType) ?? item.PrizeAmountC;
                        }

                        log.TxnAmount = item.TxnAmount;
                        // N0 drops decimals and adds group separators, so under a culture using
                        // commas 1234 becomes "1,234元"; a null amount leaves the text null.
                        log.TxnAmountC = item.TxnAmount != null
                                             ? $"{item.TxnAmount:N0}" + "元"
                                             : null;
                        log.InvPngLink = item.InvPngLink;

                        // Only invoices with no image link are queued for the image upload after
                        // the loop.
                        if (string.IsNullOrEmpty(item.InvPngLink))
                        {
                            PeriodAndNumber periodAndNumber = new PeriodAndNumber();
                            periodAndNumber.InvPeriod = item.InvPeriod;
                            periodAndNumber.InvNum = item.InvNum;
                            uploadList.Add(periodAndNumber);
                        }

                        // "1" shows as awarded; "0", "2" and "4" show as being credited; every
                        // other value, including null, shows as failed.
                        switch (item.Status)
                        {
                            case "1":
                                log.StatusC = Wordings.AlreadyAward;
                                break;
                            case "0":
                                log.StatusC = Wordings.NowCredited;
                                break;
                            case "2":
                                log.StatusC = Wordings.NowCredited;
                                break;
                            case "4":
                                log.StatusC = Wordings.NowCredited;
                                break;
                            case "3":
                            case "9":
                            case "D":
                            case "W":
                            case "P":
                                log.StatusC = Wordings.ChargeFailed;
                                break;
                            default:
                                log.StatusC = Wordings.ChargeFailed;
                                break;
                        }
                        log.InvPeriodC = ChangePeriod(item.InvPeriod);
                        awardLogList.Add(log);
                        // count ends equal to the number of items in the response.
                        count++;
                    }
                    // 按發票日期由新至舊排序
                    AwardInvoiceList = awardLogList.OrderByDescending(x => x.InvDate).ToList();
                }
                AwardCount = count.ToString();
                AwardSum = sum;

                // uploadList is always created above, so only the count check matters; an empty
                // queue skips the upload.
                if (uploadList != null && uploadList.Count > 0)
                {
                    UploadImage(uploadList);
                }
            }
        }

        /// <summary>
        /// Runs base handling first, then reloads the award data.
        /// </summary>
        protected override async void GetConnectionData(object arg)
        {
            base.GetConnectionData(arg);
            await GetData();
        }

        /// <summary>
        /// For each queued invoice, fetches its image using the period and the invoice number
        /// passed through ReplaceDash, and uploads only when bytes came back. The image name joins
        /// the user's mobile number, invoice number and period, then ".png". The method is async
        /// void, so GetData does not wait for it.
        /// </summary>
        private async void UploadImage(List<PeriodAndNumber> upLoadInvList)
        {
            foreach (var periodAndNumber in upLoadInvList)
            {
                var response = await ServiceContext.InvoiceService.GetInvoiceImage(periodAndNumber.InvPeriod,
                                                   periodAndNumber.InvNum.ReplaceDash(),
                                                   CurrentUser);
                if (response.Result != null && response.Result.Count() != 0)
                {
                    UploadInvoiceImageReq uploadInvoiceImageReq = new UploadInvoiceImageReq()
                    {
                        ImageName = CurrentUser.Mobile + periodAndNumber.InvNum + periodAndNumber.InvPeriod +
                                ".png",
                        InvPeriod = periodAndNumber.InvPeriod,
                        Image = Convert.ToBase64String(response.Result),
                    };

                    ServiceContext.InvoiceService.UploadInvoiceImage(uploadInvoiceImageReq);
                }
            }
        }

        /// <summary>
        /// Turns a five-character period, a three-digit year followed by a two-digit month, into a
        /// two-month range. For "11203", month 3 is odd, so 3 / 2 = 1 and the result is
        /// "112年03-04月". For "11204", month 4 is even, so 4 / 2 - 1 = 1 and the result is the same.
        /// Null or empty input returns an empty string.
        /// </summary>
        private string ChangePeriod(string YYYMM)
        {
            if (string.IsNullOrEmpty(YYYMM))
            {
                return string.Empty;
            }
            var YYYPrefix = YYYMM.Substring(0, 3);
            var periodPrefixArr = new[] { "01-02", "03-04", "05-06", "07-08", "09-10", "11-12" };
            var mmPrefixIndex = int.Parse(YYYMM.Substring(3, 2)) % 2 == 0
                                    ? (int.Parse(YYYMM.Substring(3, 2)) / 2) - 1
                                    : int.Parse(YYYMM.Substring(3, 2)) / 2;

            return $"{YYYPrefix}年{periodPrefixArr[mmPrefixIndex]}月";
        }
    }
}
