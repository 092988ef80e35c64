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
        NONE = NoResult,
        None = NoResult,
        Win = GotPrize,
        Winning = GotPrize,
        HasPrize = GotPrize,
        /// <summary>
        /// 中獎(遠端狀態)
        /// </summary>
        O = GotPrize,
        Lose = LostPrize,
        Donate = Donated,
        /// <summary>
        /// 尚未開獎
        /// </summary>
        NotYet = 5,
        /// <summary>
        /// 超出對獎期間
        /// </summary>
        OutOfRange = 6,
        /// <summary>
        /// 已折讓作廢
        /// </summary>
        Reversed = 7,
        Normal = 8,
        /// <summary>
        /// 中獎/未中獎 (快速領獎對獎結果)
        /// </summary>
        NormalHit = GotPrize,
        NormalNoHit = LostPrize,
        NormalHitNoBuyerBan = 11,
        NormalNoHitButNationalAmount = 12,
        IssueHit = 13,
    }
}
