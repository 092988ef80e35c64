/*
 * Shows the signed-in user's invoices for one selected period, drawn from a local SQLite cache
 * that is refreshed from the online carrier invoice service. On first load (GetConnectionData with
 * a null argument) or on every OnAppearing (non-null argument), GetInitData runs GetPrize,
 * UpdateSqliteCarrierInv, the carrier card list fetch and LoadCacheData in that order.
 * LoadCacheData merges cached carrier and paper invoices, pairs paper invoices with prizes when
 * prize data is loaded, and hands the result to SetList. SetList sorts, removes duplicates, marks
 * out-of-range periods, replaces List and rebuilds the per-currency HeaderItems. The month
 * commands, the refresh command and the "OnAddMyInvoice" message all re-enter LoadCacheData for
 * whatever period MonthViewModel currently holds, and prizeInfos is the shared state that gates
 * pairing and out-of-range marking.
 */
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    public class MyInvoiceListViewModel : BaseViewModel
    {
        /// <summary>
        /// Selects one of the five orderings (0 to 4) in SetList. For any other value SetList keeps
        /// the incoming order and keeps duplicates, and the donation masking is skipped because the
        /// ordered query is never enumerated.
        /// </summary>
        private int sortIndex;
        //獎項資訊
        private List<PrizeInfo> prizeInfos;
        //最後中獎日期
        private PeriodItem[] awardDate;
        private TaskCompletionSource<bool> taskCompletion;
        //中獎期間查詢
        private int requestPeriodArg;
        private int requestPeriod=3;
        private List<string> tempPeriodList = new List<string>();
        /// <summary>
        /// Backing field for List. SetList swaps in a whole new collection on each call instead of
        /// editing this one.
        /// </summary>
        private ObservableCollection<InvoiceItem> list;
        /// <summary>
        /// Per-currency totals for the list header. ChangeHeader rebuilds it after each SetList
        /// call.
        /// </summary>
        public List<MyInvoiceHeaderViewModel> HeaderItems
        {
            get { return _headerItems; }
            set
            {
                _headerItems = value;
                RaisePropertyChange();
            }
        }

        /// <summary>
        /// Bound invoice list. OnDelete and the add-invoice message change it in place and then
        /// call SetList, which replaces it with a freshly sorted collection.
        /// </summary>
        public ObservableCollection<InvoiceItem> List
        {
            get { return list; }
            set
            {
                list = value;
                RaisePropertyChange();
            }
        }
        /// <summary>
        /// Holds the selected period. Its CurrentItem.Value string is the period key passed to
        /// every cache and service call in this class.
        /// </summary>
        public ChangeMonthViewModel MonthViewModel { get; set; }

        /// <summary>
        /// Carrier cards of the user, loaded in GetInitData only while a connection exists.
        /// OnInvoiceTapped reads them to name pending carrier invoices.
        /// </summary>
        public List<CardItem> CardLists
        {
            get { return _cardLists; }
            set
            {
                _cardLists = value;
                RaisePropertyChange();
            }
        }

        #region singlepage
        /// <summary>
        /// 下拉更新
        /// </summary>
        private bool isRefreshing;
        /// <summary>
        /// Pull-to-refresh indicator. OnRefresh clears it once the sync and the reload have
        /// finished.
        /// </summary>
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                isRefreshing = value;
                RaisePropertyChange();
            }
        }
        private List<MyInvoiceHeaderViewModel> _headerItems;
        private List<CardItem> _cardLists;
        /// <summary>
        /// True when GetConnectionData got a non-null argument. Loading then moves to OnAppearing,
        /// which reloads on each appearance, and the add-invoice message handler does nothing while
        /// List is still null.
        /// </summary>
        private bool noFirstInit;

        /// <summary>
        /// Setting this does not re-sort anything. The OnSortChange command applies it by calling
        /// SetList.
        /// </summary>
        public int SortIndex
        {
            get
            {
                return sortIndex;
            }
            set
            {
                sortIndex = value;
                RaisePropertyChange();
            }
        }

        public ICommand OnInvoiceTapped { get; set; }
        public ICommand OnDelete { get; set; }
        public ICommand OnNextMonth { get; set; }
        public ICommand OnPreMonth { get; set; }
        public ICommand OnRefresh { get; private set; }
        public ICommand OnSortChange { get; private set; }
        #endregion



        public MyInvoiceListViewModel()
        {
            MonthViewModel = ChangeMonthViewModel.CreateByMyInvoiceDate();
            // Re-sorts the current items with the current SortIndex. It returns while List is
            // null, that is, before the first load.
            OnSortChange = new DelayCommand(() =>
            {
                if (List == null) return;
                SetList(List.ToList(), SortIndex);
            });

            // Fetches the invoice details on demand when the tapped item has none. If that fetch
            // fails, the tapped item is used as it is.
            OnInvoiceTapped = new DelayCommand<InvoiceItem>(async inv =>
            {
                using (LoadingScope)
                {
                    if (inv.Details.Count() == 0)
                    {
                        var detailResp = await ServiceContext.InvoiceService.GetInvoiceDetail(inv, CurrentUser);
                        if (CheckResultWithoutAlert(detailResp)) inv = detailResp?.Result;
                    }
                    // Only pending carrier invoices get a display name. A mobile barcode match
                    // gives the phone barcode label. Otherwise the CarrierId2 match from CardLists
                    // gives the card type label plus the card name, with a member-carrier
                    // fallback. If CardLists is null or empty, CarrierName is left unchanged.
                    if (inv.CarrierStatus == CarrierStatus.Pending)
                    {
                        if (inv.CardNo == CurrentUser.MobileBarcode)
                        {
                            inv.CarrierName = Wordings.PhoneBarCode + "  " + CurrentUser.MobileBarcode;
                        }
                        else if (CardLists != null && CardLists.Any())
                        {
                            var carrier = CardLists?.Where(c => c.CarrierId2 == inv.CardNo)?.ToList();
                            if (carrier != null && carrier.Any())
                                inv.CarrierName = CardTypeCovert(inv.CardType) + "  " + carrier.FirstOrDefault().CarrierName;
                            else
                                inv.CarrierName = "會員載具 " + inv.CardNo;
                        }
                    }
                    // The detail page receives the period text currently shown by MonthViewModel.
                    await NavigateAsync(new InvoiceDetailViewModel(inv) { PrizePeriod = MonthViewModel.CurrentText });
                }
            });

            // Pending carrier invoices cannot be deleted, and the user only gets an alert.
            // Otherwise the user confirms, and the item is removed locally only if CheckResult
            // accepts the delete response. SetList runs either way and recomputes the headers.
            OnDelete = new DelayCommand<InvoiceItem>(async item =>
            {
                if (item.CarrierStatus == CarrierStatus.Pending)
                {
                    await MessageService.Alert("", Wordings.ForbiddenDeleteInvoiceMsg, Wordings.Confirm);
                    return;
                }
                var confirm = await ShowConfirm("", Wordings.DeleteInvoiceMsg);
                if (confirm)
                {
                    using (LoadingScope)
                    {
                        var deleteResp = await ServiceContext.InvoiceService.DeleteInvoiceItem(item.InvPeriod, item.InvNum, CurrentUser);
                        var chkResult = CheckResult(deleteResp, false);
                        if (chkResult) List.Remove(item);
                        SetList(List, SortIndex);
                    }
                }
            });

            // Unlike the month commands, this syncs the current period online without the
            // frequency check, then reloads with paper prize pairing.
            OnRefresh = new DelayCommand(async () =>
            {
                IsLoading = true;
                await UpdateSqliteCarrierInv();
                await LoadCacheData(true);
                IsRefreshing = false;
                IsLoading = false;
            });

            // The period changes first, so CheckCarrierInvUpdate and LoadCacheData both work on
            // the new month.
            OnNextMonth = new DelayCommand(async (object obj) =>
            {
                MonthViewModel.GoNextMonth();

                IsLoading = true;
                await CheckCarrierInvUpdate();
                await LoadCacheData(true);
                IsLoading = false;
            });

            // Same flow as OnNextMonth, but it steps back one period.
            OnPreMonth = new DelayCommand(async (object obj) =>
            {
                MonthViewModel.GoPreviousMonth();

                IsLoading = true;
                await CheckCarrierInvUpdate();
                await LoadCacheData(true);
                IsLoading = false;
            });
            // Registers the handler for invoices added from elsewhere.
            AddScanInv();
        }

        /// <summary>
        /// A null argument marks the first initialisation here. A non-null one leaves loading to
        /// OnAppearing.
        /// </summary>
        protected async override void GetConnectionData(object arg)
        {
            base.GetConnectionData(arg);
            noFirstInit = arg != null;
            if (!noFirstInit)
            {
                IsLoading = true;
                await GetInitData();
                IsLoading = false;
            }
        }

        /// <summary>
        /// Reloads everything on each appearance, but only when GetConnectionData deferred loading.
        /// </summary>
        public async override void OnAppearing()
        {
            base.OnAppearing();
            if (noFirstInit)
            {
                IsLoading = true;
                await GetInitData();
                IsLoading = false;
            }
        }

        /// <summary>
        /// Listens on the "OnAddMyInvoice" token for InvoiceItem messages. An invoice for the shown
        /// period is added to List. An invoice for another period switches the month and reloads
        /// the cache for that period, with no online sync and no paper prize pairing.
        /// </summary>
        private void AddScanInv()
        {
            WeakReferenceMessenger.Default.Register<InvoiceItem, string>(this, "OnAddMyInvoice", async (recipient, e) =>
            {
                if (MonthViewModel.CurrentValue == e.InvPeriod)
                {
                    if (List == null)
                    {
                        if (noFirstInit)
                        {
                            return;
                        }
                    }
                    if (List == null) return;
                    // SingleOrDefault expects at most one entry per InvNumPeriod. When the invoice
                    // is already present, only the re-sort runs.
                    var target = List.SingleOrDefault(c => c != null && c.InvNumPeriod == e.InvNumPeriod);//避免重複寫入
                    if (target == null) List.Add(e);
                    SetList(List, SortIndex);
                }
                else
                {
                    //切換至指定期別
                    int idx = MonthViewModel.Items.FindIndex(0, i => i.Value == e.InvPeriod);
                    // idx is the position in MonthViewModel.Items whose Value equals the invoice
                    // period, as found by FindIndex.
                    MonthViewModel.GoDesignateMonth(idx);

                    IsLoading = true;
                    await LoadCacheData(false);
                    IsLoading = false;
                }

            });
        }

        /// <summary>
        /// Reads the "ChkCarrierInvFrequency" preference as a string, defaulting to "0", and asks
        /// the service whether the current period may be synced. A failed check or a Result above 0
        /// skips the sync. Only 0 or below runs UpdateSqliteCarrierInv.
        /// </summary>
        public async Task CheckCarrierInvUpdate()
        {
            var minutes = Preferences.Get("ChkCarrierInvFrequency", "0");
            var response = await ServiceContext
                              .MyInvoiceListService
                              .CouldUpDateChkInv(MonthViewModel.CurrentItem.Value, minutes, CurrentUser);
            if (!CheckResult(response, false)) return;
            if (response.Result > 0) return;

            await UpdateSqliteCarrierInv();
        }

        /// <summary>
        /// Downloads the online carrier invoices for the current period, records the search time,
        /// and then stores the invoices per period. Any failed step returns early, so when saving
        /// the time fails nothing is written to SQLite.
        /// </summary>
        private async Task UpdateSqliteCarrierInv()
        {
            var period = MonthViewModel?.CurrentItem?.Value;
            if (string.IsNullOrEmpty(period)) return;
            var resp = await ServiceContext
                               .MyInvoiceListService
                               .GetOnlineCarrierInv(new string[] { period });
            if (!CheckResult(resp, false)) return;

            var time_update = await ServiceContext
                                      .MyInvoiceListService
                                      .SaveCarrierInvSearchtTime(period, CurrentUser);
            if (!CheckResult(time_update, false)) return;

            //先取得所有本機有獎項資料的期別
            //再取得所有雲端有該期的發票資料
            //找出屬於本機有期別的雲端發票資料
            var periodsResp = await ServiceContext.MyInvoiceListService.GetPrizeInfoPeriods();
            if (!CheckResult(periodsResp, false)) return;
            // Turns the local prize periods into integers so they can be compared by size. Strings
            // that do not parse become 0 and are then filtered out.
            List<int> periodIntList = periodsResp.Result.Select(o => int.TryParse(o, out int i) ? i : 0)
                                                        .Where(c => c != 0)
                                                        .ToList();

            //依期別分類  自動提票
            if (resp.Result == null) return;
            // Distinct periods among the downloaded invoices. isSamePeriod is true only for the
            // group matching the requested period.
            var periods = resp.Result.GroupBy(o => o.InvPeriod)
                                     .Select(p => p.Key)
                                     .ToList();
            foreach (string invPeriod in periods)
            {
                var invs = resp.Result.Where(o => o.InvPeriod == invPeriod).ToList();
                var isSamePeriod = period == invPeriod;
                // There are three storage paths. A period with local prize data is saved with
                // isSamePeriod. A period numerically greater than every prize period takes the
                // second path. All others take the third path, including the case where no prize
                // period parsed. Example: prize periods 100 and 102 send period 104 to the second
                // path and 101 to the third.
                if (periodsResp.Result.Contains(invPeriod))
                {
                    await ServiceContext
                               .MyInvoiceListService
                               .SaveCarrierInvToSqlite(invs,
                                                       CurrentUser,
                                                       invPeriod,
                                                       isSamePeriod);
                }
                else if (int.TryParse(invPeriod, out int period_int)
                    && periodIntList.Any()
                    && period_int > periodIntList.Max())
                {
                    // With the preference at its default "Y", Normal and HasPrize entries are set
                    // to None before saving. Other statuses are kept.
                    var prizeDataSearch = Preferences.Get("ChkPrizePublish", "Y");
                    if (prizeDataSearch == "Y")
                    {
                        invs?.Where(o => o.InvStatus == InvoiceStatus.Normal || o.InvStatus == InvoiceStatus.HasPrize)?.ToList()?.ForEach(s =>
                        {
                            s.InvStatus = InvoiceStatus.None;
                        });
                    }

                    await ServiceContext
                               .MyInvoiceListService
                               .SaveCarrierInvToSqlite(invs,
                                                       CurrentUser,
                                                       invPeriod,
                                                       isSamePeriod);
                }
                else
                {
                    // Saved with isSamePeriod forced to false and the extra flag set to true.
                    await ServiceContext
                               .MyInvoiceListService
                               .SaveCarrierInvToSqlite(invs,
                                                       CurrentUser,
                                                       invPeriod,
                                                       false,
                                                       true);
                }
            }
        }

        /// <summary>
        /// Groups by Currency. Amount sums only invoices whose amount has a value, while Unit
        /// counts all of them. Example: TWD amounts 100, null and 50 give Amount 150 and Unit 3.
        /// SetList assigns List just before calling this.
        /// </summary>
        public void ChangeHeader()
        {
            HeaderItems = List.GroupBy(c => c.Currency).Select(c => new MyInvoiceHeaderViewModel()
            {
                Currency = c.Key,
                Amount = c.Where(x => x.Amount.HasValue).Sum(x => x.Amount.Value),
                Unit = c.Count()
            }).ToList();
        }

        /// <summary>
        /// Changes the item in place and returns it. Donated invoices keep the first 7 characters
        /// plus "***", so "AB12345678" becomes "AB12345***". InvNum must be at least 7 characters
        /// long or Substring throws. The status is set to Donate and the prize amount to 0, so
        /// repeated runs give the same result.
        /// </summary>
        private InvoiceItem ChangeDonateInvoiceNum(InvoiceItem item)
        {
            if (item.DonateMark == "1")
            {
                item.MaskInvNum = item.InvNum.Substring(0, 7) + "***";
                item.InvStatus = InvoiceStatus.Donate;
                item.PrizeAmount = 0;
            }
            return item;
        }

        /// <summary>
        /// The order matters. Prizes load first because LoadCacheData pairing and SetList marking
        /// read prizeInfos. The sync comes before the cache read so the cache holds the online
        /// data. LoadCacheData still runs offline and reads the local cache.
        /// </summary>
        private async Task GetInitData()
        {
            await GetPrize();
            //載具清單
            if (CheckConnection())
            {
                await UpdateSqliteCarrierInv();
            }

            if (CheckConnection())
            {
                var resp = await ServiceContext.UserService.GetCarrierList();
                if (CheckResult(resp, false)) CardLists = resp.Result;
            }
            await LoadCacheData();
        }

        /// <summary>
        /// The connection check is passed without an alert. On failure prizeInfos keeps its
        /// previous value, which is null before the first success.
        /// </summary>
        private async Task GetPrize()
        {
            var prizeResp = await ServiceContext.InvoiceService.GetPrize(new GetPrizeDataParams()
                            {
                                ChkConnect = CheckConnectionWithoutAlert(),
                                UserInfo = CurrentUser
                            });
            if (CheckResult(prizeResp, false))
            {
                prizeInfos = prizeResp.Result;
            }
        }

        /// <summary>
        /// pairPaperInvPrize turns off paper prize pairing. The add-invoice message handler passes
        /// false.
        /// </summary>
        private async Task LoadCacheData(bool pairPaperInvPrize = true)
        {
            var period = MonthViewModel?.CurrentItem?.Value;
            if (string.IsNullOrWhiteSpace(period)) return;

            //取出本機快取的所有載具發票
            var carrierInvResp = await ServiceContext.MyInvoiceListService
                                                     .GetSqliteCarrierInv(period, 
                                                                          CurrentUser);
            // A failed carrier read or a failed paper read returns before SetList, so the
            // previously shown list stays in place.
            if (!CheckResult(carrierInvResp)) return;
            var carrierInvs = carrierInvResp?.Result;

            var paperInvResp = await ServiceContext.MyInvoiceListService
                                                   .GetSqlitePaperInv(period, 
                                                                      CurrentUser);
            if (!CheckResult(paperInvResp, false)) return;
            var paperInvs = paperInvResp?.Result;
            //紙本發票刪除檢查
            if (paperInvs != null && paperInvs.Any())
            {
                List<string> deleteList = new List<string>();
                foreach (var inv in paperInvs.Where(c => c.CarrierStatus == CarrierStatus.Delete))
                {
                    // A paper invoice marked Delete is removed only when a pending carrier invoice
                    // has the same InvNumPeriod. It is deleted through the service and dropped
                    // from the list whatever the service returns. Delete-marked paper invoices
                    // without such a match remain.
                    if (inv.InvNumPeriod == carrierInvs?.Where(c => c.InvNumPeriod == inv.InvNumPeriod
                                                          && c.CarrierStatus == CarrierStatus.Pending)
                                                        ?.Select(c => c.InvNumPeriod)
                                                        ?.FirstOrDefault())
                    {

                        deleteList.Add(inv.InvNumPeriod);
                        await ServiceContext.InvoiceService.DeleteInvoiceItem(inv.InvPeriod, inv.InvNum, CurrentUser);
                    }
                }
                paperInvs = paperInvs.Where(o => !deleteList.Contains(o.InvNumPeriod))?.ToList();
            }

            //對獎
            List<InvoiceItem> invList = new List<InvoiceItem>();
            // Pairing needs the flag, at least one paper invoice and loaded prize data. Otherwise
            // the stored statuses are kept.
            if (pairPaperInvPrize && paperInvs != null && paperInvs.Any()
                && prizeInfos != null && prizeInfos.Any())
            {
                // Pairing runs only when prize data is loaded. Otherwise the entries are shown
                // with their stored status.
                var list = paperInvs.Where(o => o.CarrierStatus != CarrierStatus.Pending)?.ToList();
                    if (list != null)
                    {
                        //爲提高大量筆數的中獎對應速度，改用函數中獎方法：重新計算發票中獎狀態及獎項是否命中再重新儲存資料庫
                        foreach (var inv in list)
                        {
                            // Non-pending paper invoices are paired one at a time. Successful ones
                            // get status, prize data and checked flag, and go into invList. They
                            // are appended again below with paperInvs as the same object, and
                            // SetList's grouping by InvNum keeps one copy.
                            var result = await ServiceContext.InvoiceService.PairAward(inv.InvNum,
                                                                                       inv.InvPeriod,
                                                                                       inv.CarrierStatus);
                            if (CheckResult(result,false) && result.Result != null)
                            {
                                
                                inv.InvStatus = result.Result.InvoiceStatus;
                                inv.PrizeData = result.Result.PrizeData;
                                inv.PrizeChecked =result.Result.PrizeChecked;
                               
                                invList.Add(inv);
                            }
                        }
                    }
    
                // Pending paper invoices are paired in one batch against prizeInfos. Each result
                // updates every paper invoice with the same InvNum and InvPeriod.
                var resultTask = paperInvs.Where(o => o.CarrierStatus == CarrierStatus.Pending).ToList();
                var results = await ServiceContext.MyInvoiceListService.OnlinePairPrize(resultTask,prizeInfos);
           
                if (CheckResult(results) && results.Result != null)
                {
                    foreach (var resp in results.Result)
                    {
                        var target = paperInvs.Where(c => c.InvNum == resp.InvNum
                                                    && c.InvPeriod == resp.InvPeriod);
                        if (target == null) continue;
                        target.ToList()
                              .ForEach(inv =>
                              {
                                  inv.InvStatus = resp.InvStatus;
                                  inv.PrizeData = resp.PrizeData;
                              });
                    }
                }

            }

            //合併在一起
            if (carrierInvs != null)
            {
                // Carrier invoices come before paper invoices. For equal sort keys, SetList keeps
                // the first-seen entry of a duplicated InvNum.
                invList.AddRange(carrierInvs);
            }
            if (paperInvs != null)
            {
                invList.AddRange(paperInvs);
            }
            // Sorted with the user's current choice, so a reload keeps the chosen order.
            SetList(invList, SortIndex);
        }

        /// <summary>
        /// Invoices without a currency are set to "TWD". The base order puts HasPrize first, since
        /// false sorts before true, then higher PrizeAmount. Each case adds tie-breakers and then
        /// keeps the first item per InvNum, because GroupBy keeps first-appearance order. Example:
        /// for two entries with one number, the HasPrize entry survives.
        /// </summary>
        private void SetList(IEnumerable<InvoiceItem> items, int index = 0)
        {
            foreach (var item in items)//萬一卡整包前的資料Currency欄位是null
            {
                if (string.IsNullOrEmpty(item.Currency)) item.Currency = "TWD";
            }
            var orderItems = items.Select(x => ChangeDonateInvoiceNum(x))
                                   .OrderBy(s => s.InvStatus != InvoiceStatus.HasPrize)
                                   .ThenByDescending(p => p.PrizeAmount);
            switch (index)
            {
                case 0:
                    // Case 0 adds the newest invoice date first.
                    items = orderItems.ThenByDescending(x => x.InvDate).GroupBy(x => x.InvNum).Select(x => x.FirstOrDefault()).ToList();
                    break;

                case 1:
                    // Case 1 adds newest date, then the CurrencyOrder comparer, then larger
                    // amount.
                    items = (orderItems.ThenByDescending(x => x.InvDate).ThenBy(x => x.Currency, new CurrencyOrder()).ThenByDescending(x => x.Amount)).GroupBy(x => x.InvNum).Select(x => x.FirstOrDefault()).ToList();
                    break;

                case 2:
                    // Case 2 is like case 1 but puts the oldest date first.
                    items = (orderItems.ThenBy(x => x.InvDate).ThenBy(x => x.Currency, new CurrencyOrder()).ThenByDescending(x => x.Amount)).GroupBy(x => x.InvNum).Select(x => x.FirstOrDefault()).ToList();
                    break;

                case 3:
                    // Case 3 adds currency, then larger amount, then newest date.
                    items = (orderItems.ThenBy(x => x.Currency, new CurrencyOrder()).ThenByDescending(x => x.Amount).ThenByDescending(x => x.InvDate)).GroupBy(x => x.InvNum).Select(x => x.FirstOrDefault()).ToList();
                    break;

                case 4:
                    // Case 4 is like case 3 but puts the smaller amount first.
                    items = (orderItems.ThenBy(x => x.Currency, new CurrencyOrder()).ThenBy(x => x.Amount).ThenByDescending(x => x.InvDate)).GroupBy(x => x.InvNum).Select(x => x.FirstOrDefault()).ToList();
                    break;
            }
            var target = new ObservableCollection<InvoiceItem>();
            int? minPeriod = null;
            if (prizeInfos != null)
            {
                // Min over strings uses string comparison. If no InvoiceYM is set, it returns null
                // and minPeriod stays null.
                string minPrizePeriod = prizeInfos.Where(x => x?.InvoiceYM!=null).Min(x => x.InvoiceYM);
                // Convert.ToInt16 throws for values above 32767 or for non-numeric text.
                if (!string.IsNullOrEmpty(minPrizePeriod)) { minPeriod = Convert.ToInt16(minPrizePeriod); } else { minPeriod = null; }
            }
            // Items are always copied into target. The out-of-range marking applies only when
            // prize data is loaded.
            foreach (var i in items)
            {
                //單張發票中獎期別大於最大獎項獎期時，對獎回來的狀態仍會是OutOfRange，因此統一將超過中獎區間者在這裡顯示成OutOfRange。
                if (minPeriod != null)
                {
                    // Periods below the smallest prize period become OutOfRange, overriding any
                    // paired status. Example: with minPeriod 200, period 199 is marked and 200 is
                    // not.
                    var invPeriod = Convert.ToInt16(i.InvPeriod);
                    if (invPeriod < minPeriod)
                    {
                        i.InvStatus = InvoiceStatus.OutOfRange;
                    }
                }
                target.Add(i);
            }
            // Assigning a new collection raises the property change. The headers are then rebuilt
            // from it.
            List = target;

            ChangeHeader();
        }

        /// <summary>
        /// With prize info, the service checks the invoice against that prize data, and a failed
        /// check returns a result with default fields. Without prize info, the period is compared
        /// with the smallest awardDate period. Example: smallest "105" and invoice "104" give
        /// OutOfRange, and "105" gives None.
        /// </summary>
        private async Task<PairAwardResult> CheckPrizeAsync(InvoiceItem invItem, PrizeInfo prizeInfo)
        {
            PairAwardResult invPairResult = new PairAwardResult();
            if (prizeInfo != null)
            {
                var prizeResp = await ServiceContext.InvoiceService.CheckPrizeWithPrizeData(prizeInfo.PrizeData, invItem.InvNum, invItem.InvPeriod, invItem.CarrierStatus);
                if (CheckResult(prizeResp, false) && prizeResp.Result != null)
                {
                    invPairResult.InvoiceStatus = prizeResp.Result.InvoiceStatus;
                    invPairResult.PrizeData = prizeResp.Result.PrizeData;
                }
            }
            else
            {
                // The smallest period is picked by string comparison, and both values are then
                // compared as Int32.
                string minPrizePeriod = awardDate.Min(c => c.PeriodValue);

                if (Convert.ToInt32(invItem.InvPeriod) < Convert.ToInt32(minPrizePeriod))
                {
                    invPairResult.InvoiceStatus = InvoiceStatus.OutOfRange;
                }
                else
                {
                    invPairResult.InvoiceStatus = InvoiceStatus.None;
                }
            }

            return invPairResult;
        }

        /// <summary>
        /// Maps a carrier card type code to its Wordings label. Unknown codes return an empty
        /// string, so the tapped invoice's name then starts with the two separating spaces.
        /// </summary>
        private string CardTypeCovert(string cardType)
        {
            switch (cardType)
            {
                case "CQ0001":
                    return Wordings.CardTypeCQ0001;

                case "3J0002":
                    return Wordings.CardType3J0002;

                case "1K0001":
                    return Wordings.CardType1K0001;

                case "1H0001":
                    return Wordings.CardType1H0001;

                case "2G0001":
                    return Wordings.CardType2G0001;

                case "EK0002":
                    return Wordings.CardTypeEK0002;

                case "1J0001":
                    return Wordings.CardType1J0001;

                case "5G0001":
                    return Wordings.CardType5G0001;

                default:
                    return "";
            }
        }
    }
}
