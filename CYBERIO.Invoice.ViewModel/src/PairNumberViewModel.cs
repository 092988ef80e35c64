/*
 * Init loads prize info for every month it returns into PrizeInfoList, and OnCheckNumber then
 * picks the entry whose InvoiceYM equals MonthViewModel.CurrentValue and sends its PrizeData and
 * the typed number to CheckPrizeWithPrizeData. A win or a last-three-digit match sets PrizeText
 * and splits the matched prize number into PrizeNumPre and PrizeNumSuf. It also loads that month's
 * winning numbers into Data. The month commands clear IsGotPrize and IsReload, so a result from
 * one month is not left showing for another. Checking needs no further server call for prize data
 * once Init has filled the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.ComponentModel.DataAnnotations;
using CYBERIO.Invoice;

namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// Checks a typed number against the locally held prize draw for the month selected in
    /// MonthViewModel.
    /// </summary>
    public class PairNumberViewModel : BaseViewModel
    {
        private LuckyPrizeNoViewModel data;
        private bool isGotPrize;
        private bool isReload;
        private string prizeText;
        private string prizeNumPre;
        private string prizeNumSuf;
        /// <summary>
        /// Holds the GetPrize result for several months and is filtered by InvoiceYM on each check;
        /// it stays null if the fetch fails.
        /// </summary>
        private List<PrizeInfo> PrizeInfoList { get; set; }

        public ChangeMonthViewModel MonthViewModel { get; set; }

        public LuckyPrizeNoViewModel Data
        {
            get
            {
                return this.data;
            }
            set
            {
                this.data = value;
                RaisePropertyChange("Data");
            }
        }

        public string PrizeText
        {
            get
            {
                return this.prizeText;
            }
            set
            {
                this.prizeText = value;
                RaisePropertyChange("PrizeText");
            }
        }

        /// <summary>
        /// 對中的獎號: 前段
        /// </summary>
        public string PrizeNumPre
        {
            get
            {
                return this.prizeNumPre;
            }
            set
            {
                this.prizeNumPre = value;
                RaisePropertyChange("PrizeNumPre");
            }
        }

        /// <summary>
        /// 對中的獎號: 輸入的末碼
        /// </summary>
        public string PrizeNumSuf
        {
            get
            {
                return this.prizeNumSuf;
            }
            set
            {
                this.prizeNumSuf = value;
                RaisePropertyChange("PrizeNumSuf");
            }
        }

        public bool IsGotPrize
        {
            get
            {
                return this.isGotPrize;
            }
            set
            {
                this.isGotPrize = value;
                RaisePropertyChange("IsGotPrize");
            }
        }

        public bool IsReload
        {
            get
            {
                return this.isReload;
            }
            set
            {
                this.isReload = value;
                RaisePropertyChange("IsReload");
            }
        }

        public ICommand OnCheckNumber { get; set; }

        public ICommand OnNextMonth { get; set; }

        public ICommand OnPreMonth { get; set; }

        public PairNumberViewModel()
        {
            // CurrentValue of this object is the month key compared with each PrizeInfo.InvoiceYM
            // when a number is checked.
            MonthViewModel = ChangeMonthViewModel.CreateByAwardDate();

            OnNextMonth = new DelayCommand((Object obj) =>
            {
                // Only the two flags are cleared; PrizeText, PrizeNumPre, PrizeNumSuf and Data
                // keep their old values until the next hit overwrites them.
                MonthViewModel.GoNextMonth();
                IsGotPrize = false;
                IsReload = false;
            });

            OnPreMonth = new DelayCommand((Object obj) =>
            {
                MonthViewModel.GoPreviousMonth();
                IsGotPrize = false;
                IsReload = false;
            });

            OnCheckNumber = new DelayCommand<string>(async (string num) =>
            {
                // Set before any lookup, so it turns true even when the month has no prize info
                // and nothing else changes.
                IsReload = true;

                // PrizeInfoList is null until Init finishes, so a check before then does nothing
                // beyond setting IsReload.
                var prizeInfo = PrizeInfoList?.Where(x => x.InvoiceYM == MonthViewModel.CurrentValue);
                // Any() guarantees FirstOrDefault below returns an entry, so PrizeData is read
                // from a real item.
                if (prizeInfo != null && prizeInfo.Any())
                {
                    var result = await ServiceContext.InvoiceService.CheckPrizeWithPrizeData(prizeInfo.FirstOrDefault().PrizeData, num, MonthViewModel.CurrentValue, CarrierStatus.ClassifiedCarrier);
                    // A failed result ends the command here and leaves every earlier result
                    // property as it was.
                    if (CheckResultWithoutAlert(result))
                    {
                        var pairAwardResult = result.Result;
                        if (pairAwardResult.InvoiceStatus == InvoiceStatus.Win)
                        {
                            this.PrizeText = Wordings.YouGotPrize;
                        }

                        // A last-three-digit match overrides the win text when both hold.
                        if (pairAwardResult.Last3Meets)
                        {
                            this.PrizeText = string.Format(Wordings.Last3Meets, pairAwardResult.PrizeData.PrizeTypeC);
                        }

                        // PrizeText is left unchanged on a miss, so it keeps the previous text;
                        // only IsGotPrize hides it.
                        this.IsGotPrize = (pairAwardResult.InvoiceStatus == InvoiceStatus.Win || pairAwardResult.Last3Meets) ? true : false;

                        if (IsGotPrize)
                        {
                            // The prize number ending in the typed digits is cut into its leading
                            // part and the typed tail, e.g. prize 12345678 with num 678 gives
                            // PrizeNumPre 12345 and PrizeNumSuf 678.
                            var prizeNum = pairAwardResult.PrizeData.PrizeNum.First(n => n.EndsWith(num));
                            this.PrizeNumPre = prizeNum.Substring(0, prizeNum.Length - num.Length);
                            this.PrizeNumSuf = num;
                            // The winning numbers are loaded only on a hit, for display beside the
                            // result.
                            var data = new LuckyPrizeNoViewModel();
                            await data.Update(MonthViewModel.CurrentValue, true);
                            this.Data = data;
                        }

                    }
                }
            });
        }

        /// <summary>
        /// Init is async void, so OnCheckNumber can run before this fetch completes and then finds
        /// PrizeInfoList still null.
        /// </summary>
        protected override async void Init(object arg)
        {
            // ChkConnect false lets the prize data come back without a connection check, so
            // offline checking can work from what is returned.
            var getPrizeResp = await ServiceContext.InvoiceService.GetPrize(new GetPrizeDataParams()
            {
                ChkConnect = false,
                UserInfo = CurrentUser
            });
            // On a failed check PrizeInfoList keeps its previous value and nothing retries the
            // fetch here.
            if (CheckResultWithoutAlert(getPrizeResp))
            {
                PrizeInfoList = getPrizeResp.Result;
            }
        }
    }
}
