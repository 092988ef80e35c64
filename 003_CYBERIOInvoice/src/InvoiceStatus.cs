namespace CYBERIO.Invoice
{
    /// <summary>
    /// 發票狀態
    /// </summary>
    public enum InvoiceStatus
    {
        /// <summary>
        /// 未對獎
        /// </summary>
        NoResult = 0,
        /// <summary>
        /// 中獎
        /// </summary>
        GotPrize = 1,
        /// <summary>
        /// 未中獎
        /// </summary>
        LostPrize = 2,
        /// <summary>
        /// 已捐贈
        /// </summary>
        Donated = 3,
        /// <summary>
        /// 過期作廢
        /// </summary>
        Expired = 4,
    }
}
