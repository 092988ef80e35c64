/*
 * Contract for the app's on-device store of invoice data, scoped per user and per period string.
 * Saved invoices, their images and existence checks live beside a separate temporary set that has
 * its own save, read, image and clean-up members. Prize lists and their periods, donation records,
 * and the last mobile-barcode check time per period are kept here too. The interface fixes no call
 * order; each implementation decides how the stores relate.
 */
using System;
using System.Collections.Generic;

namespace CYBERIO.Invoice
{
    /// <summary>
    /// Most members take a UserInfo to scope the data, but UpdateDonateStatus, SaveTempInvoiceData,
    /// GetPrizeList, AddDonatedInvoice, GetDonatedInvoice, GetPrizeInfoPeriods and DeleteTempImage
    /// do not.
    /// </summary>
    public interface ILocalInvoiceRepository
    {
        //更新捐贈狀態
        void UpdateDonateStatus(InvoiceItem data);
        //刪除全部發票資料
        void DeleteAllInvoiceDataByUser(UserInfo user);

        //取得所有發票已存在期別
        List<string> GetInvoicPeriodsWithoutCarrier(UserInfo user);
        /// <summary>
        /// Removes every saved invoice of one period for the given user.
        /// </summary>
        void DeleteInvoiceByPeriod(string period, UserInfo user);
        /// <summary>
        /// Stores one invoice item under the given user.
        /// </summary>
        void AddInvoiceData(InvoiceItem item, UserInfo user);
        /// <summary>
        /// Returns the user's saved invoices for one period; the temporary set is read through
        /// GetTempInvoiceData instead.
        /// </summary>
        List<InvoiceItem> GetInvoiceData(string InvPeriod, UserInfo user);
        //檢查發票是否存在
        bool CheckInvoiceExist(string invNum, string InvPeriod, UserInfo user);
        /// <summary>
        /// Same key as CheckInvoiceExist (number, period, user), answered separately for carrier
        /// invoices.
        /// </summary>
        bool CheckCarrierInvoiceExist(string invNum, string InvPeriod, UserInfo user);

        //取得發票期別符合發票末三碼
        PrizeInfo GetPrizeList(string period);
        /// <summary>
        /// Parameterless overload that returns a list, where the period overload returns a single
        /// PrizeInfo.
        /// </summary>
        List<PrizeInfo> GetPrizeList();

        //更新發票獎項(全部更新)
        void UpdatePrizeList(List<PrizeInfo> items, UserInfo user);

        //刪除發票
        void DeleteInvoice(string invNum, string invPeriod, UserInfo user);

        //新增發票圖片
        void AddInvoiceImage(byte[] image, string invNum, string invPeriod, UserInfo user);

        //取得發票圖片
        byte[] GetInvoiceImage(string invoiceNum, string invoicePeriod, UserInfo user);

        //發票捐贈
        void AddDonatedInvoice(string invNumPeriod, string loveCode, string donatedName);
        /// <summary>
        /// Looks up a donation by the combined number-and-period key passed to AddDonatedInvoice,
        /// with no user argument.
        /// </summary>
        string GetDonatedInvoice(string invNumPeriod);



        //取得暫存發票資料
        List<InvoiceItem> GetTempInvoiceData(string InvPeriod, UserInfo user);

        //取得發票資訊
        InvoiceItem GetLocalInvoiceItem(string invNumPeriod, UserInfo user);

        //存放暫存發票資訊
        void SaveTempInvoiceData(List<InvoiceItem> tempDatas);

        //清除暫存發票資讯
        void CleanTempInvoiceData(UserInfo user, string InvPeriod = null);

        //取得暫存發票資訊
        InvoiceItem GetLocalTempInvoiceItem(string invNumPeriod, UserInfo user);

        //查詢上次手機條碼對獎時間
        DateTime? ChkCarrierLastTime(string period, UserInfo user);

        //新增檢查碼時間
        void AddChkCarrierTime(string period, UserInfo user);

        /// <summary>
        /// Returns the period strings held with stored prize info.
        /// </summary>
        List<string> GetPrizeInfoPeriods();

        //新增暫存發票圖片
        void AddTempInvImage(byte[] image, string invNum, string invPeriod, UserInfo user);
        /// <summary>
        /// Reads back an image written by AddTempInvImage for the same number, period and user.
        /// </summary>
        byte[] GetTempInvoiceImage(string invNum, string invPeriod, UserInfo user);

        /// <summary>
        /// Takes no user, so the temporary image is found by invoice number and period alone.
        /// </summary>
        void DeleteTempImage(string invNum, string invPeriod);
    }
}
