namespace CYBERIO.Invoice
{
	/// <summary>
	/// 卡片型態
	/// </summary>
	public enum CardTypes
	{
		/// <summary>
		/// 悠遊卡
		/// </summary>
		EasyCard,
		/// <summary>
		/// 一卡通
		/// </summary>
		iPass,
		/// <summary>
		/// i 卡
		/// </summary>
		iCash,
		/// <summary>
		/// 愛金卡
		/// </summary>
		HappyCash,
        /// <summary>
        /// 無
        /// </summary>
        None,
        /// <summary>
        /// 電子商務存貨管理條碼
        /// </summary>
        ECommerce,
		/// <summary>
		/// 會員卡
		/// </summary>
		MembershipCard,
		HappyCard,
		CreditCard,
		Icash = iCash,
		IPass = iPass,
	}
}
