/*
 * Builds invoice lists for a user by combining a remote invoice repository with a local store, and
 * returns each outcome as a Response from the BaseService helpers instead of throwing. A typical
 * carrier cycle is: CouldUpDateChkInv checks the last search time, GetOnlineCarrierInv fetches
 * remote data, SaveCarrierInvToSqlite merges it into the local temporary data, and
 * SaveCarrierInvSearchtTime records the time that the next CouldUpDateChkInv reads.
 * GetSqlitePaperInv adds remote detail to locally stored invoices. OnlinePairPrize decides some
 * prize statuses locally and sends the rest to the remote repository.
 */
using Newtonsoft.Json;

namespace CYBERIO.Invoice;

public class MyInvoiceListService : BaseService
{
    /// <summary>
    /// Both repositories are set once in the constructor. The remote one answers detail, list and
    /// prize queries, and the local one holds per-user invoice data and search times.
    /// </summary>
    private IInvoiceRepository invoiceRepository;
    private ILocalInvoiceRepository localInvoiceRepository;

    public MyInvoiceListService(
        IInvoiceRepository invoiceRepository,
        ILocalInvoiceRepository localInvoiceRepository)
    {
        this.invoiceRepository = invoiceRepository;
        this.localInvoiceRepository = localInvoiceRepository;
    }

    /// <summary>
    /// 取得會員載具本地端資料
    /// </summary>
    /// <param name="period"></param>
    /// <param name="user"></param>
    /// <returns></returns>
    public async Task<Response<List<InvoiceItem>>> GetSqliteCarrierInv(string period, UserInfo user)
    {
        try
        {
            // The synchronous local read runs on the thread pool so the caller can await it.
            var response = await Task.Run(() =>
            {
                return localInvoiceRepository.GetTempInvoiceData(period, user);
            });
            return this.CreateSucessResponse(response);
        }
        catch (Exception ex)
        {
            return this.CreateErrorResponse<List<InvoiceItem>>(ex);
        }
    }
    /// <summary>
    /// 取得紙本發票本地端資料
    /// </summary>
    /// <param name="period"></param>
    /// <param name="user"></param>
    /// <returns></returns>
    public async Task<Response<List<InvoiceItem>>> GetSqlitePaperInv(string period, UserInfo user)
    {
        try
        {
            var respList = new List<InvoiceItem>();

            // This local read is called directly, not through Task.Run as most other repository
            // calls here are.
            var invs = localInvoiceRepository.GetInvoiceData(period, user);

            foreach (var inv in invs)
            {
                // Every item whose status is not Carrier is passed through unchanged. Only Carrier
                // items can be swapped for remote detail.
                switch (inv.CarrierStatus)
                {
                    default:
                        respList.Add(inv);
                        break;
                    case CarrierStatus.Carrier:

                        // Carrier items with RemoteFlag set are kept as stored. Only those without
                        // it trigger a remote lookup by invoice number, date, seller, random
                        // number and period.
                        if (inv.RemoteFlag)
                        {
                            respList.Add(inv);
                        }
                        else
                        {
                            // Any exception in one lookup falls back to the local item, so one
                            // failed invoice does not fail the whole list.
                            try
                            {
                                var req = new InvoiceDetailReq()
                                {
                                    InvNum = inv.InvNum,
                                    InvDate = inv.InvDate,
                                    SellerBan = inv.SellerBan,
                                    RandomNumber = inv.RandomNumber,
                                    InvPeriod = inv.InvPeriod
                                };

                                var response = await Task.Run(() => invoiceRepository.GetInvoiceDetailDataByQRCode(req));
                                // A null from CheckResult is treated as success. Any other value
                                // makes the code keep the local item.
                                var errorResponse = CheckResult(response);

                                if (errorResponse == null)
                                {
                                    var paperInv = response.Result;
                                    // The remote result is used only when it carries both an
                                    // invoice number and a period.
                                    if (!string.IsNullOrEmpty(paperInv.InvNum) && !string.IsNullOrEmpty(paperInv.InvPeriod))
                                    {
                                        // The remote amount wins when present. Otherwise the
                                        // stored amount is copied over so the value is not lost.
                                        paperInv.Amount = paperInv.Amount ?? inv.Amount;//紙本發票存在交易金額則使用
                                        // The replacement item is added to the result and then
                                        // saved locally through AddInvoiceData.
                                        respList.Add(paperInv);
                                        //原使用載具紙本發票存本機SQLITE
                                        await Task.Run(() => localInvoiceRepository.AddInvoiceData(paperInv,user));

                                    }
                                    else
                                    {
                                        respList.Add(inv);
                                    }
                                }
                                else
                                {
                                    respList.Add(inv);
                                }
                            }
                            catch
                            {
                                respList.Add(inv);
                            }
                        }
                        break;
                }
            }

            return this.CreateSucessResponse(respList);
        }
        catch (Exception ex)
        {
            return this.CreateErrorResponse<List<InvoiceItem>>(ex);
        }
    }
    /// <summary>
    /// 取得會員雲端載具快取資料
    /// </summary>
    /// <param name="periods"></param>
    /// <param name="onlyWinningInv"></param>
    /// <returns></returns>
    public async Task<Response<List<InvoiceItem>>> GetOnlineCarrierInv(IEnumerable<string> periods, bool onlyWinningInv = false)
    {
        DateTime startDate,endDate;
        try
        {
            //由查詢時間早至近為呼叫財政部離線模式api順序
            periods = periods.OrderBy(s => s).ToList();
            //財政部的起訖條件於月初查詢時，需要往前查一個月
            startDate = periods.First().YYYMMToDateTime().Value.AddMonths(-1).AddDays(-5);
            // The range is widened at both ends: if YYYMMToDateTime yields March 1 for the first
            // period and April 1 for the last, then startDate is February 1 minus 5 days (January
            // 27) and endDate is May 1 minus 1 day (April 30). Empty periods, or a period that
            // does not convert, throws inside the try and returns an error response.
            endDate = periods.Last().YYYMMToDateTime().Value.AddMonths(1).AddDays(-1);

            // The repository's own Response is returned as is, without being wrapped again.
            return await Task.Run(() =>
                {
                    var request = new CarrierInvoiceReq()
                    {
                        StartDate = startDate.ToString("yyyy/MM/dd"),
                        EndDate = endDate.ToString("yyyy/MM/dd"),
                        OnlyWinningInv = onlyWinningInv,
                        InvPeriod = periods.First()
                    };

                    return invoiceRepository.GetInvoiceData(request);
                }
            );

        }
        catch (Exception ex)
        {
            return this.CreateErrorResponse<List<InvoiceItem>>(ex);
        }

    }
    /// <summary>
    /// 取得是否可更新，搜尋間隔是否超過檢查頻率設定 
    /// </summary>
    /// <param name="period"></param>
    /// <param name="frequency"></param>
    /// <param name="user"></param>
    /// <returns></returns>
    public async Task<Response<int>> CouldUpDateChkInv(string period,string frequency, UserInfo user)
    {
        try
        {
            // A non-numeric frequency throws and produces an error response. A null frequency
            // converts to 0.
            var checkTime = Convert.ToInt32(frequency);

            var lastSearchTime = localInvoiceRepository.ChkCarrierLastTime(period, user);

            if (lastSearchTime == null)
            {
                // With no recorded search for this period, 0 is returned, meaning an update may
                // run now.
                return CreateSucessResponse(0);
            }
            var diff=DateTime.Now - lastSearchTime.GetValueOrDefault();
            var total = diff.TotalSeconds;

            // The return value is the number of seconds still to wait. For example, with frequency
            // 300 and a last search 120.6 seconds ago, Convert.ToInt32 rounds 120.6 to 121 and the
            // method returns 179. Once the interval has passed, it returns 0.
            if ((total - checkTime)<0)
            {
                int returnValue= checkTime - Convert.ToInt32(total);
                return CreateSucessResponse(returnValue);
            }
            else
            {
                return CreateSucessResponse(0);
            }

        }
        catch (Exception ex)
        {

            return this.CreateErrorResponse<int>(ex);
        }
    }
    /// <summary>
    /// 儲存雲端或第三方載具發票資料
    /// </summary>
    /// <param name="invs"></param>
    /// <param name="user"></param>
    /// <param name="deleteOldData"></param>
    /// <returns></returns>
    public async Task<Response> SaveCarrierInvToSqlite(List<InvoiceItem> invs, UserInfo user,string period, bool deleteOldData = false,bool isExpired=false)
    {
        try
        {
            //刪除舊有資料
            if (deleteOldData)
            {
                // This clears the stored temporary data for this user and period, so the incoming
                // list replaces it.
                await Task.Run(() => localInvoiceRepository.CleanTempInvoiceData(user, period));
            }
            else
            {
                // Without deletion, stored items are kept and only incoming items whose
                // InvNumPeriod is not already stored are appended, so stored copies win over
                // incoming duplicates. If nothing is stored, the incoming list is saved as given.
                var localInvs = localInvoiceRepository.GetTempInvoiceData(period, user);
                if (localInvs.Any())
                {
                    var localdbInvNums = localInvs?.Select(o => o.InvNumPeriod).ToList();

                    var newInvoices = invs.Where(o => !localdbInvNums.Contains(o.InvNumPeriod)).ToList();
                    localInvs.AddRange(newInvoices);
                    invs = localInvs;
                }
            }

            await Task.Run(() =>
                {
                    foreach (var inv in invs)
                    {
                        // Every item, including items merged from local data, is stamped with the
                        // user's mobile barcode before saving.
                        inv.MobileBarcode = user.MobileBarcode;
                        if (isExpired)
                        {
                            // When isExpired is set, every item except Reversed or Winning ones is
                            // marked Expired.
                            if (!(inv.InvStatus == InvoiceStatus.Reversed || inv.InvStatus == InvoiceStatus.Winning))
                            {
                                inv.InvStatus = InvoiceStatus.Expired;
                            }                            
                        }
                    }
                    // An empty list skips the save but still returns success.
                    if (invs != null && invs.Any())
                    {
                        localInvoiceRepository.SaveTempInvoiceData(invs);
                    }

                }
            );
            return CreateSucessResponse();
        }
        catch (Exception ex)
        {
            return CreateErrorResponse(ex);
        }
    }

    /// <summary>
    /// 紀錄雲端或第三方載具搜尋時間
    /// </summary>
    /// <param name="period"></param>
    /// <param name="user"></param>
    /// <returns></returns>
    public async Task<Response> SaveCarrierInvSearchtTime(string period, UserInfo user)
    {
        try
        {
            // This runs synchronously even though the method is async.
            localInvoiceRepository.AddChkCarrierTime(period, user);
            return CreateSucessResponse();
        }
        catch (Exception ex)
        {
            return CreateErrorResponse(ex);
        }
    }

    /// <summary>
    /// 找到有對獎期別
    /// </summary>
    /// <returns></returns>
    public async Task<Response<List<string>>> GetPrizeInfoPeriods()
    {
        try
        {
            var periods = localInvoiceRepository.GetPrizeInfoPeriods();

            return CreateSucessResponse(periods);
        }
        catch (Exception ex)
        {
            return CreateErrorResponse<List<string>>(ex);
        }
    }

    /// <summary>
    /// 進行線上發票中獎獎項配對       
    /// InvoiceStatus
    ///   NONE = 0,     初始值
    ///   Winning=1,    中獎
    ///   NotWinning=2, 未中獎
    ///   Expired=4,    已過期
    /// </summary>
    /// <param name="invs"></param>
    /// <param name="prizeInfo"></param>
    /// <returns></returns>
    public async Task<Response<List<ChkInvPrizeResp>>> OnlinePairPrize(List<InvoiceItem> invs, List<PrizeInfo> prizeInfo)
    {
        try
        {
            var response = new List<ChkInvPrizeResp>();
            //invReqs 由雲端財政部取得對獎期別者
            var invReqs = new List<ChkInvPrizeReq>();
            // The earliest prize period is found with string ordering. Invoices before it are
            // treated as expired.
            var invsEarliestPeriod = prizeInfo.Select(o => o.InvoiceYM).Min();

            var invoiceYMs = prizeInfo.Select(o => o.InvoiceYM).ToList();

            foreach (var inv in invs)
            {
                var resp = new ChkInvPrizeResp();
                resp.InvNum = inv.InvNum;
                resp.InvPeriod = inv.InvPeriod;
                resp.CarrierStatus = inv.CarrierStatus;
                // Periods without prize info are decided locally. For example, with prize periods
                // "11302" and "11304", invoice period "11212" becomes Expired because 11212 <
                // 11302, while "11306" becomes NONE.
                if (invoiceYMs.Contains(inv.InvPeriod) == false)
                {
                    if (Convert.ToInt32(inv.InvPeriod) < Convert.ToInt32(invsEarliestPeriod))
                    {
                        resp.InvStatus = InvoiceStatus.Expired;
                    }
                    else
                    {
                        resp.InvStatus = InvoiceStatus.NONE;
                    }
                    response.Add(resp);
                }
                else
                {
                    invReqs.Add(new ChkInvPrizeReq()
                    {
                        InvNum = inv.InvNum,
                        InvPeriod = inv.InvPeriod,
                        CarrierStatus = inv.CarrierStatus
                    });
                }
            }

            // Invoices in prize periods are sent in one batch. If CheckResult reports an error,
            // those invoices are left out of the response, which is still returned as success.
            if (invReqs != null && invReqs.Any())
            {
                var result = invoiceRepository.ChkInvPrize(invReqs);

                if (CheckResult(result) == null)
                {
                    response.AddRange(result.Result);
                }
            }

            return CreateSucessResponse(response);
        }
        catch (Exception ex)
        {
            return CreateErrorResponse<List<ChkInvPrizeResp>>(ex);
        }
    }
}
