namespace CYBERIO.Invoice
{
	/// <summary>
	/// Birth is a month-and-day string, not a DateTime. CardNo and Id are plain strings and are not
	/// masked in this class.
	/// </summary>
	public class SendCreditCardReq
	{
		/// <summary>
		/// 設備類型 EASY,I_PASS,I_CASH,H_CASH,NOT_SUPPORT,... CreditCard
		/// EASY:悠遊卡,I_PASS:一卡通,...,CreditCard:信用卡
		/// </summary>
		public string CarrierType { get; set; }
		/// <summary>
		/// 信用卡號
		/// </summary>
		public string CardNo { get; set; }
		/// <summary>
		/// 身分證號碼
		/// </summary>
		public string Id { get; set; }
		/// <summary>
		/// 生日月日
		/// </summary>
		public string Birth { get; set; }
		/// <summary>
		/// 設備名稱
		/// </summary>
		public string CarrierName { get; set; }
		/// <summary>
		/// 銀行代碼
		/// </summary>
		public string BankNo { get; set; }
	}
}
