namespace CYBERIO.Invoice
{
	/// <summary>
	/// CarrierType takes the listed names as plain strings, not CardTypes values.
	/// </summary>
	public class CardVerifyCodeReq
	{
		/// <summary>
		/// 設備類型 EASY,I_PASS,I_CASH,H_CASH,NOT_SUPPORT,...
		/// </summary>
		public string CarrierType { get; set; }
		/// <summary>
		/// 設備號碼 悠遊卡末8碼
		/// </summary>
		public string CarrierId2 { get; set; }
	}
}
