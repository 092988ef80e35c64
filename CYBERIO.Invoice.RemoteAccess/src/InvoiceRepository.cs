/*
 * Wraps the invoice routes, which cover carrier invoice lists and details, QR-code lookups, award
 * claims and status, love-code donation settings, invoice image uploads and prize number
 * downloads. Each method creates a one-off TPHttpClient on Url plus a route. It then either posts
 * headers only or posts a request object with them, and returns the reply typed as Response or as
 * a Response of a result. The four prize-data methods ask for headers marked to skip encryption
 * and put the last update time in the URL path. Nothing is cached, so every call is a fresh round
 * trip.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CYBERIO.Invoice.RemoteAccess
{
    public class InvoiceRepository : BaseRepository, IInvoiceRepository
    {
        public InvoiceRepository(string url, int timeout, Func<UserInfo> getCurrentUser, IAppService appService) : base(url, timeout , getCurrentUser, appService)
        {
        }

        /// <summary>
        /// 取個人單張發票明細
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Response<List<InvoiceItem>> GetInvoiceData(CarrierInvoiceReq req)
        {
            // Maps onto the ChkCarrierInv route. GetInvoiceDonation further down takes the same
            // CarrierInvoiceReq type but reads a different route.
            var api = Path.Combine(Url, "Invoice/ChkCarrierInv");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response<List<InvoiceItem>>>(req, GetUserHeader());
        }

        public Response<ChkCarrierInvDetailResp> ChkCarrierInvDetail(ChkCarrierInvDetailReq req)
        {
            var api = Path.Combine(Url, "Invoice/ChkCarrierInvDetail");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response<ChkCarrierInvDetailResp>>(req, GetUserHeader());
        }

        /// <summary>
        /// 二維發票查詢
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Response<InvoiceItem> GetInvoiceDetailDataByQRCode(InvoiceDetailReq req)
        {
            // There are two QR lookups. This one posts an InvoiceDetailReq to ChkInvDetail, while
            // GetInvoiceDataByQRCode posts a ChkInvReq to ChkInv, and both return a single
            // InvoiceItem.
            var api = Path.Combine(Url, "Invoice/ChkInvDetail");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response<InvoiceItem>>(req, GetUserHeader());
        }

        public Response<InvoiceItem> GetInvoiceDataByQRCode(ChkInvReq req)
        {
            var api = Path.Combine(Url, "Invoice/ChkInv");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response<InvoiceItem>>(req, GetUserHeader());
        }

        public Response<SendAwardDataResp> SendAwardData(SendAwardDataReq req)
        {
            var api = Path.Combine(Url, "Invoice/SendAwardData");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response<SendAwardDataResp>>(req, GetUserHeader());
        }

        /// <summary>
        /// 取得發票捐贈鎖碼，慈善機構列表
        /// </summary>
        /// <returns></returns>
        public Response<List<SocialWelfareItem>> GetLoveCode()
        {
            var api = Path.Combine(Url, "Invoice/GetLoveCode");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostRequest<Response<List<SocialWelfareItem>>>(GetUserHeader());
        }

        /// <summary>
        /// 取得手機條碼中奬號碼
        /// </summary>
        /// <returns></returns>
        public Response<List<GetAwardLogResp>> GetAwardLog()
        {
            var api = Path.Combine(Url, "Invoice/GetAwardLog");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostRequest<Response<List<GetAwardLogResp>>>(GetUserHeader());
        }

        /// <summary>
        /// 發票捐贈鎖碼更新
        /// </summary>
        public Response UpdateLoveCode(LoveCodeReq loveCode)
        {
            var api = Path.Combine(Url, "Invoice/UpdateLoveCode");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            // The reply is the untyped Response, so the caller learns only the return code and
            // message, not the stored value.
            return http.PostJsonRequest<Response>(loveCode, GetUserHeader());
        }

        /// <summary>
        /// Get, LoveCode
        /// </summary>
        /// <returns></returns>
        public Response<List<LoveCodeReq>> GetSetLoveCode()
        {
            var api = Path.Combine(Url, "Invoice/GetSetLoveCode");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            // The reply uses LoveCodeReq as its item type, the same shape that UpdateLoveCode
            // sends.
            return http.PostRequest<Response<List<LoveCodeReq>>>(GetUserHeader());
        }

        /// <summary>
        /// Post, LoveCode
        /// </summary>
        /// <returns></returns>
        public Response<InvoiceDonationResp> InvoiceDonation(InvoiceDonationReq req)
        {
            var api = Path.Combine(Url, "Invoice/InvoiceDonation");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response<InvoiceDonationResp>>(req, GetUserHeader());
        }

        /// <summary>
        /// 取得發票中獎狀態，若中獎者，回傳中獎獎金
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Response<List<GetAwardInvStatusResp>> GetAwardInvStatus(List<GetAwardInvStatusReq> req)
        {
            var api = Path.Combine(Url, "Invoice/GetAwardInvStatus");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            // The whole list goes out in one request and the statuses come back as one list. An
            // empty list still makes the round trip.
            return http.PostJsonRequest<Response<List<GetAwardInvStatusResp>>>(req, GetUserHeader());
        }

        /// <summary>
        /// 雲端發票上傳圖檔
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Response UploadInvoiceImage(UploadInvoiceImageReq req)
        {
            var api = Path.Combine(Url, "Invoice/UploadInvoiceImage");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            // This image upload and GetInvoiceImage below post to separate routes and both return
            // only a status Response.
            return http.PostJsonRequest<Response>(req, GetUserHeader());
        }

        /// <summary>
        /// 上傳雲端發票圖檔，並讀入圖檔上條碼將發票存入手機條碼。
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Response GetInvoiceImage(GetInvoiceImageReq req)
        {
            var api = Path.Combine(Url, "Invoice/GetInvoiceImage");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response>(req, GetUserHeader());
        }

        /// <summary>
        /// 發票中獎獎項獎號
        /// </summary>
        public Response<List<PrizeInfo>> GetPrizeData(string lastUpdateTime)
        {
            // Unlike the neighbouring methods, this route sits under User/. lastUpdateTime is
            // inserted into the path as given, so a null value interpolates to nothing and gives
            // User/GetPrizeData/.
            var api = Path.Combine(Url, $"User/GetPrizeData/{lastUpdateTime}");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            // Passing true adds the IgnoreEncrypt header. GetPrizeTime, GetPrizeDataCloud and
            // GetPrizeDataNormal do the same.
            return http.PostRequest<Response<List<PrizeInfo>>>(GetUserHeader(true));
        }

        public Response GetPrizeTime()
        {
            var api = Path.Combine(Url, "User/GetPrizeTime");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostRequest<Response>(GetUserHeader(true));
        }

        /// <summary>
        /// 二維發票中獎獎項
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Response<List<ChkInvPrizeResp>> ChkInvPrize(List<ChkInvPrizeReq> req)
        {
            var api = Path.Combine(Url, "Invoice/ChkInvPrize");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            // As with GetAwardInvStatus, the whole list of requests is sent in a single post.
            return http.PostJsonRequest<Response<List<ChkInvPrizeResp>>>(req, GetUserHeader());
        }

        public Response<List<InvoiceItem>> GetInvoiceDonation(CarrierInvoiceReq req)
        {
            var api = Path.Combine(Url, "Invoice/GetInvoiceDonation");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response<List<InvoiceItem>>>(req, GetUserHeader());
        }

        public Response GetPrizeDataCloud(string lastUpdateTime)
        {
            // Cloud and normal prize data use parallel routes with the same path parameter and
            // skip-encryption header. Both return an untyped Response.
            var api = Path.Combine(Url, $"Invoice/GetPrizeDataCloud/{lastUpdateTime}");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostRequest<Response>(GetUserHeader(true));
        }

        public Response GetPrizeDataNormal(string lastUpdateTime)
        {
            var api = Path.Combine(Url, $"Invoice/GetPrizeDataNormal/{lastUpdateTime}");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostRequest<Response>(GetUserHeader(true));
        }

        public Response<bool> CheckAwardNotify()
        {
            var api = Path.Combine(Url, "Invoice/CheckAwardNotify");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            // The answer arrives as a bool payload inside the Response wrapper.
            return http.PostRequest<Response<bool>>(GetUserHeader());
        }
    }
}
