/*
 * Declares the remote invoice calls as synchronous methods that each return a Response wrapper,
 * typed with the payload where one is expected.
 */
using System.Collections.Generic;

namespace CYBERIO.Invoice
{
    /// <summary>
    /// Remote invoices, prizes, awards and donations.
    /// </summary>
    public interface IInvoiceRepository
    {
        Response<List<InvoiceItem>> GetInvoiceData(CarrierInvoiceReq req);
        Response<ChkCarrierInvDetailResp> ChkCarrierInvDetail(ChkCarrierInvDetailReq req);
        Response<InvoiceItem> GetInvoiceDetailDataByQRCode(InvoiceDetailReq req);
        Response<InvoiceItem> GetInvoiceDataByQRCode(ChkInvReq req);
        Response<SendAwardDataResp> SendAwardData(SendAwardDataReq req);
        Response<List<SocialWelfareItem>> GetLoveCode();
        Response<List<GetAwardLogResp>> GetAwardLog();
        Response UpdateLoveCode(LoveCodeReq loveCode);
        Response<List<LoveCodeReq>> GetSetLoveCode();
        Response<InvoiceDonationResp> InvoiceDonation(InvoiceDonationReq req);
        /// <summary>
        /// This method and ChkInvPrize take a list of requests, so several invoices go in one call
        /// and come back as a list.
        /// </summary>
        Response<List<GetAwardInvStatusResp>> GetAwardInvStatus(List<GetAwardInvStatusReq> req);
        Response UploadInvoiceImage(UploadInvoiceImageReq req);
        /// <summary>
        /// This method, GetPrizeTime and both prize-data calls return the non-generic Response, so
        /// this interface fixes no payload type for them.
        /// </summary>
        Response GetInvoiceImage(GetInvoiceImageReq req);
        Response GetPrizeTime();
        /// <summary>
        /// Both prize-data calls take the last update time as a string, not as a DateTime.
        /// </summary>
        Response GetPrizeDataCloud(string lastUpdateTime);
        Response GetPrizeDataNormal(string lastUpdateTime);
        Response<List<ChkInvPrizeResp>> ChkInvPrize(List<ChkInvPrizeReq> req);
        Response<List<InvoiceItem>> GetInvoiceDonation(CarrierInvoiceReq req);
        Response<bool> CheckAwardNotify();
    }
}
