/*
 * Builds the list of winning receipts and each one's claim status. GetConnectionData and OnRefresh
 * both run GetData, which loads prize periods, then collects online carrier receipts (only when
 * connected), local non-carrier receipts matched one at a time with PairAward, and local carrier
 * receipts checked in one ChkInvPrize batch. Each winner goes through SetAwardStatus, which either
 * sets a local status or builds a lookup request, and the returned statuses are copied onto
 * matching receipts. The receipts are saved by carrier type, reduced to one row per number, bound,
 * and then counted and totalled. A tap on a row reads prizeInfos and getAwardInvStatusResps from
 * the last load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// Winning-receipts screen: merges online, local paper and paper-carrier winners, asks the
    /// server for each one's claim status, saves them, and lists one row per receipt number.
    /// </summary>
    public class AwardListViewModel : BaseViewModel
    {
        /// <summary>
        /// Set by CalculateResult from the number of rows after duplicates are removed, not from
        /// the number of receipts merged.
        /// </summary>
        public string AwardCount
        {
            get => awardCount;
            set
            {
                awardCount = value;
                RaisePropertyChange(nameof(AwardCount));
            }
        }

        /// <summary>
        /// Formatted text rather than a number; it reads "0" from the field initializer until the
        /// first load completes.
        /// </summary>
        public string AwardSum
        {
            get => awardSum;
            set
            {
                awardSum = value;
                RaisePropertyChange(nameof(AwardSum));
            }
        }

        /// <summary>
        /// Each load assigns a new collection, so the view is updated through this setter's change
        /// notice rather than through collection change events.
        /// </summary>
        public ObservableCollection<InvoiceItem> AwardInvoiceList
        {
            get => awardInvoiceList;
            set
            {
                awardInvoiceList = value;
                RaisePropertyChange(nameof(AwardInvoiceList));
            }
        }

        public ICommand OnSelectInvoice { get; set; }

        public ICommand OnRefresh { get; private set; }

        /// <summary>
        /// OnRefresh sets this to false after its load finishes or is skipped.
        /// </summary>
        public bool IsRefreshing
        {
            get => isRefreshing;
            set
            {
                isRefreshing = value;
                RaisePropertyChange(nameof(IsRefreshing));
            }
        }

        /// <summary>
        /// Statuses that still need a server lookup. "3" (not yet claimable) is rechecked because
        /// the claim start date may have passed.
        /// </summary>
        string[] ckeckStatus = new[]{null, string.Empty, "3", "5", "7", "9" };
        /// <summary>
        /// Checked in SetAwardStatus right after the status is cleared to null, so the null entry
        /// is what lets the request through.
        /// </summary>
        string[] ckeckStatus2 = new[]{null, string.Empty, "5", "7", "9" };

        /// <summary>
        /// Prize periods from the last successful GetPrize. GetData uses them to pick periods,
        /// SetAwardStatus uses them for claim start dates, and the status "3" tap alert uses them
        /// too. The list is empty until the first load.
        /// </summary>
        List<PrizeInfo> prizeInfos = new List<PrizeInfo>();

        /// <summary>
        /// Responses from the last status lookup. They are assigned before the null check, so a
        /// failed lookup resets this to null.
        /// </summary>
        List<GetAwardInvStatusResp> getAwardInvStatusResps;

        private ObservableCollection<InvoiceItem> awardInvoiceList;
        private string awardSum = "0";
        private string awardCount;
        private bool isRefreshing;

        public AwardListViewModel()
        {
            // The row's AwardStatus picks the reaction. Any status with no case here, such as null
            // or "8", does nothing.
            OnSelectInvoice = new DelayCommand<InvoiceItem>(async (item) =>
            {
                switch (item.AwardStatus)
                {
                    case "0":
                        await MessageService.Alert(string.Empty, Wordings.InvAwardStatus0, Wordings.Confirm);
                        break;
                    case "1":
                        await MessageService.Alert(string.Empty, Wordings.InvAwardStatus1, Wordings.Confirm);
                        break;
                    case "2":
                        await MessageService.Alert(string.Empty, Wordings.InvAwardStatus2, Wordings.Confirm);
                        break;
                    case "3":
                        // Throws if no prize period matches this receipt's period, because First
                        // is used.
                        string d = CYBERIOExtensions.GetTwDate(prizeInfos.Where(x => x.InvoiceYM == item.InvPeriod).First().AwardBegin);
                        // The claim start date of the receipt's prize period fills the placeholder
                        // in the status "3" message.
                        await MessageService.Alert(string.Empty, string.Format(Wordings.InvAwardStatus3, d), Wordings.Confirm);
                        break;
                    case "4":
                        await MessageService.Alert(string.Empty, Wordings.InvAwardStatus4, Wordings.Confirm);
                        break;
                    case "5":
                        // Status "5" goes straight into the claim flow with no message first.
                        await AwardProcessAsync(item);
                        break;
                    case "6":
                        await MessageService.Alert(string.Empty, Wordings.InvAwardStatus6, Wordings.Confirm);
                        break;
                    case "7":
                        // Choosing the second button (re-claim) returns false and restarts the
                        // claim.
                        var result = await ShowConfirm(string.Empty, Wordings.InvAwardStatus7, Wordings.Confirm, Wordings.ReAwards);
                        if (!result)
                        {
                            await AwardProcessAsync(item);
                        }
                        break;
                    case "9":
                        await MessageService.Alert(string.Empty, Wordings.InvAwardStatus9, Wordings.Confirm);
                        break;
                    case "10":
                        await MessageService.Alert(string.Empty, Wordings.InvAwardStatus10, Wordings.Confirm);
                        break;
                    case "11":
                        // Null until GetData has fetched statuses; the lookup then finds no
                        // info.
                        var info = getAwardInvStatusResps?.FirstOrDefault(x => x.InvNum == item.InvNum);
                        await MessageService.Alert(string.Empty, info?.InvInfo, Wordings.Confirm);
                        break;
                }
            });

            // Runs GetData only when connected. CheckConnection handles the offline case itself.
            OnRefresh = new DelayCommand(async () =>
            {
                if (CheckConnection())
                {
                    await GetData();
                }
                // Always cleared, even when offline, so the pull-to-refresh spinner stops.
                IsRefreshing = false;
            });
        }

        /// <summary>
        /// Without a bank id, account and ID on file, the user must first verify by code. The
        /// profile is then reloaded; if still incomplete, the user goes to the bank-info screen,
        /// otherwise straight to the claim screen.
        /// </summary>
        public async Task AwardProcessAsync(InvoiceItem invoiceItem)
        {
            // An empty value in any one of the three fields sends the user to verification first.
            if (string.IsNullOrEmpty(CurrentUser.BankId) || string.IsNullOrEmpty(CurrentUser.BankAccount) || string.IsNullOrEmpty(CurrentUser.Id))
            {
                // The text entered in this prompt is sent as the verification code.
                var r = await MessageService.Alert(string.Empty, Wordings.secureConfirm, Wordings.AlertOK, Wordings.AlertCancel, string.Empty, true);
                // A cancelled or empty code ends the flow with no navigation.
                if (!r.IsCancel && !string.IsNullOrEmpty(r.Text))
                {
                    Response<LoginData> res = await ServiceContext.UserService
                                      .ChkVerificationCode(new ChkVerificationCodeReq
                                      {
                                          VerificationCode = r.Text
                                      });
                    if (CheckResult(res))
                    {
                        if (CheckSkip(res))
                        {
                            return;
                        }
                        // The reloaded user is merged with the current one and saved before the
                        // fields are checked again, so that check reads the updated profile.
                        CurrentUser = await ServiceContext.UserService.KeepUserInfo(res.Result.User, CurrentUser);
                        await ServiceContext.UserService.UpdateUserInfo(CurrentUser);
                        if (string.IsNullOrEmpty(CurrentUser.BankId) || string.IsNullOrEmpty(CurrentUser.BankAccount) ||
                            string.IsNullOrEmpty(CurrentUser.Id))
                        {
                            // The receipt and the FromAwardList flag are handed over here, in the
                            // same way as on the claim screen.
                            await NavigationService.NavigateDetailAsync(typeof(UserAwardsInfoViewModel).Name,
                                                                        new UserAwardsInfoViewModel()
                                                                        {
                                                                            TempInvItem = invoiceItem,
                                                                            FromAwardList = true
                                                                        });
                        }
                        else
                        {
                            await NavigateAsync(new AwardDetailViewModel(invoiceItem) { FromAwardList = true });
                        }
                    } 
                }
            }
            else
            {
                await NavigateAsync(new AwardDetailViewModel(invoiceItem) { FromAwardList = true });
            }
        }

        protected override async void GetConnectionData(object arg)
        {
            base.GetConnectionData(arg);
            // Cleared after GetData returns, which also covers its early returns on skipped
            // responses.
            IsLoading = true;
            await GetData();
            IsLoading = false;
        }

        private async Task GetData()
        {
            await SetCheckPrizeFlag();

            var getPrizeDataParams = new GetPrizeDataParams
            {
                ChkConnect = CheckConnectionWithoutAlert(),
                UserInfo = CurrentUser
            };
            var resultPrize = await ServiceContext.InvoiceService.GetPrize(getPrizeDataParams);
            if (CheckResult(resultPrize))
            {
                prizeInfos = resultPrize.Result;
            }
            // Checked even when CheckResult failed, so prizeInfos may keep earlier values.
            if (CheckSkip(resultPrize))
            {
                return;
            }

            // Blank periods are left out of the carrier call, but the local loop below still walks
            // every entry in prizeInfos.
            var tempPeriods = prizeInfos.Where(x=>!string.IsNullOrWhiteSpace(x.InvoiceYM)).Select(x => x.InvoiceYM).ToList();
            var invList = new List<InvoiceItem>();
            // When offline, the online receipts are skipped while local receipts are still
            // collected and matched.
            if (CheckConnection())
            {

                var responseCarrierInv = await ServiceContext.InvoiceService.GetCarrierInvoice(tempPeriods,true);
                if (CheckResult(responseCarrierInv))
                {
                    if (CheckSkip(responseCarrierInv))
                    {
                        return;
                    }
                    // Only winning, non-donated online receipts with prize data are kept.
                    var onlineInvs = responseCarrierInv.Result.Where(x => x.InvStatus == InvoiceStatus.O && x.PrizeData != null && x.DonateMark == "0").ToList();
                    if (onlineInvs != null && onlineInvs.Any())
                    {
                        invList.AddRange(onlineInvs);
                    }
                }
            }
            var localInvs = new List<InvoiceItem>();
            var paperCarrierInv = new List<InvoiceItem>();
            foreach (var item in prizeInfos)
            {
                var invResponse = await ServiceContext.InvoiceService.GetLocalDBInv(item.InvoiceYM, CurrentUser);
                if (CheckResult(invResponse) && invResponse.Result != null && invResponse.Result.Any())
                {
                    if (invResponse.Result != null && invResponse.Result.Any())
                    {
                        // Local receipts are split by carrier type: non-carrier ones are matched
                        // one by one, carrier ones are checked in one batch call.
                        var paperInvs = invResponse.Result.Where(x => x.CarrierStatus != CarrierStatus.C).ToList();
                        if (paperInvs != null && paperInvs.Any())
                        {
                            localInvs.AddRange(paperInvs);
                        }
                        var paperCInvs = invResponse.Result.Where(x => x.CarrierStatus == CarrierStatus.C).ToList();
                        if (paperCInvs != null && paperCInvs.Any())
                        {
                            paperCarrierInv.AddRange(paperCInvs);
                        }
                    }
                }
            }
            foreach (var inv in localInvs)
            {
                // One call per paper receipt. A skipped response ends the whole load before the
                // list, the saves or the totals are updated.
                var matchResult = await ServiceContext.InvoiceService.PairAward(inv.InvNum, inv.InvPeriod, inv.CarrierStatus);
                if (CheckResult(matchResult))
                {
                    if (CheckSkip(matchResult))
                    {
                        return;
                    }
                    // The match result overwrites the local status and prize; only a receipt whose
                    // status is O is kept as a winner.
                    inv.InvStatus = matchResult.Result.InvoiceStatus;
                    inv.PrizeData = matchResult.Result.PrizeData;
                    inv.PrizeChecked = matchResult.Result.PrizeChecked;

                    if (inv.InvStatus == InvoiceStatus.O )
                    {
                        invList.Add(inv);
                    }
                }
            }
            if (paperCarrierInv !=null && paperCarrierInv.Any())
            {
                // Each request holds only the number and the period, so winners are matched back
                // to local copies by that pair.
                var chkInvPrizeReqs = paperCarrierInv.Select(x => new ChkInvPrizeReq
                {
                    InvNum = x.InvNum,
                    InvPeriod = x.InvPeriod
                }).ToList();
                var paperCarrierInvMatchResult = await ServiceContext.InvoiceService.ChkInvPrize(chkInvPrizeReqs);
                if (CheckResult(paperCarrierInvMatchResult))
                {
                    if (CheckSkip(paperCarrierInvMatchResult))
                    {
                        return;
                    }

                    // A winner must have status O and non-null prize data; a result with O but no
                    // prize data is dropped.
                    var win = paperCarrierInvMatchResult.Result.Where(o => o.InvStatus == InvoiceStatus.O && o.PrizeData != null).ToList();
                    if (win != null && win.Any())
                    {
                        foreach (var winItem in win)
                        {
                            // Only the first local copy of a winning number and period is updated
                            // and added.
                            var winProducts = paperCarrierInv.Where(o => o.InvNum == winItem.InvNum && o.InvPeriod == winItem.InvPeriod).ToList();
                            if (winProducts != null && winProducts.Any())
                            {
                                var winProduct = winProducts.FirstOrDefault();
                                winProduct.InvStatus = winItem.InvStatus;
                                winProduct.PrizeData = winItem.PrizeData;
                                invList.Add(winProduct);
                            }
                        }
                    }
                }
            }

            //取得得獎狀態
            if (invList.Any())
            {
                //撈資料後call 得獎檢查api補資料, 輸入條件：發票開立日期、發票號碼、發票期別、發票類別（手機條碼AND自然人憑證=1/紙本=2）
                var reqs = new List<GetAwardInvStatusReq>();
                foreach (var item in invList)
                {
                    // A null result means SetAwardStatus already set a local status, and that
                    // receipt keeps it with no server lookup.
                    var req = SetAwardStatus(item);
                    if (req != null)
                    {
                        reqs.Add(req);
                    }
                }

                if (reqs.Any())
                {
                    // All lookups are sent in one batch call rather than one per receipt.
                    var responseList = await GetAwardInvStatusFromAPI(reqs.ToArray());
                    getAwardInvStatusResps = responseList;
                    if (responseList != null)
                    {
                        foreach (var result in responseList)
                        {
                            // Numbers are compared with dashes removed, so "AB-12345678" matches
                            // "AB12345678".
                            invList.Where(c => c.InvNum.ReplaceDash() == result.InvNum.ReplaceDash()).ToList().ForEach(o =>
                            {
                                o.AwardStatus = result.InvAwardStatus;
                            });
                        }

                    }
                }
            }

            // Saves happen before duplicates are removed, so every merged copy is written. Carrier
            // receipts go to temporary storage, the rest to paper storage with the user.
            var tempInvData = invList.Where(o => o.CarrierStatus == CarrierStatus.C).ToList();

            if (tempInvData != null && tempInvData.Any())
            {
                await ServiceContext.InvoiceService.SaveTempInvoiceData(tempInvData);
            }
            var paperInvData = invList.Where(inv => inv.CarrierStatus != CarrierStatus.C).ToList();
            if (paperInvData != null && paperInvData.Any())
            {
                await ServiceContext.InvoiceService.SavePaperInvoiceData(paperInvData, CurrentUser);
            }

            // Keeps the newest receipt for each receipt number, removing duplicates from the
            // merged sources.
            var awardInvGrouped = invList.OrderByDescending(x => x.InvDate).GroupBy(x => x.InvNum).Select(x => x.FirstOrDefault()).ToList();

            // The grouped rows are copied into a new observable collection for binding.
            ObservableCollection<InvoiceItem> obcInvList = new ObservableCollection<InvoiceItem>();
            foreach (var item in awardInvGrouped)
            {
                obcInvList.Add(item);
            }
            AwardInvoiceList = obcInvList;

            // Must run after AwardInvoiceList is assigned, because it counts and sums that
            // property.
            CalculateResult();
        }

        /// <summary>
        /// Sets a local status and returns null when no server lookup is needed: company buyer "0",
        /// zero amount "10", carrier status P "1", or before the claim start "3". Otherwise it
        /// returns a lookup request.
        /// </summary>
        private GetAwardInvStatusReq SetAwardStatus(InvoiceItem inv)
        {
            // A buyer id that is neither empty nor "00000000" marks a company purchase. For
            // example, "12345678" gives "0", while "00000000" moves on to the next checks.
            if (!string.IsNullOrEmpty(inv.BuyerBan) && inv.BuyerBan != "00000000")
            {
                inv.AwardStatus = "0";
                return null;
            }
            // The checks run in order, so a company receipt with zero amount gets "0", not "10".
            if (inv.Amount == 0)
            {
                inv.AwardStatus = "10";
                return null;
            }
            // Carrier status P is settled locally as "1" with no lookup.
            if (inv.CarrierStatus == CarrierStatus.P)
            {
                inv.AwardStatus = "1";
                return null;
            }
            // A status from an earlier load that is outside the set, such as "1" or "6", skips
            // this block and falls through to the final null, so it is kept.
            if (string.IsNullOrEmpty(inv.AwardStatus) || ckeckStatus.Contains(inv.AwardStatus))
            {
                // Throws if two prize periods share the same InvoiceYM.
                var period = prizeInfos.Where(c => c.InvoiceYM == inv.InvPeriod).SingleOrDefault();
                // With no matching period, the receipt is looked up on the server. For example, a
                // claim start of tomorrow gives "3" today and a lookup once that day has passed.
                if (period != null && DateTime.Now < period.AwardBegin)
                {
                    inv.AwardStatus = "3";
                    return null;
                }
                else
                {
                    // Cleared so the status is filled only from the server response.
                    inv.AwardStatus = null;
                    if (string.IsNullOrEmpty(inv.AwardStatus) || ckeckStatus2.Contains(inv.AwardStatus))
                    {
                        return new GetAwardInvStatusReq
                        {
                            InvDate = inv.InvDate,
                            InvNum = inv.InvNum,
                            InvoiceYYYMM = inv.InvPeriod,
                            InvType = inv.CarrierStatus == CarrierStatus.C ? "2" : "1"
                        };
                    }
                }
            }
            // Reached only by statuses outside ckeckStatus; no request is made and the status
            // stays as it was.
            return null;
        }

        /// <summary>
        /// Returns null on failure without showing an alert, so statuses stay unset.
        /// </summary>
        private async Task<List<GetAwardInvStatusResp>> GetAwardInvStatusFromAPI(params GetAwardInvStatusReq[] reqs)
        {
            var statusCheckResponse = await ServiceContext.InvoiceService.GetAwardInvStatus(reqs.ToList());
            // Failure is checked without an alert, so a failed lookup leaves the list showing
            // without any message.
            if (CheckResultWithoutAlert(statusCheckResponse))
            {
                return statusCheckResponse.Result;
            }
            return null;
        }

        private void CalculateResult()
        {
            // This is the number of rows after one receipt per number is kept.
            AwardCount = AwardInvoiceList.Count.ToString();
            // Rows without prize data add nothing. For example, prizes of 2000 and 200 plus one
            // row with no prize data give 2200.
            var result = AwardInvoiceList.Where(x => x.PrizeData != null).Sum(c => c.PrizeData.PrizeAmount);
            // For example, 2000 + 200 is shown as "2,200".
            AwardSum = string.Format("{0:N0}", result);
        }
    }
}
