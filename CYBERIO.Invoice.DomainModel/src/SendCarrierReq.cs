namespace CYBERIO.Invoice
{
	/// <summary>
	/// CarrierType is a string, so the value must match one of the names below exactly as text.
	/// </summary>
	public class SendCarrierReq
	{
		/// <summary>
		/// 設備類型 EASY,I_PASS,I_CASH,H_CASH,NOT_SUPPORT,...,MobileBarcode,VerifyCode
		/// EASY:悠遊卡,MobileBarcode:手機條碼,key in 驗證碼,....
		/// </summary>
		public string CarrierType { get; set; }
		/// <summary>
		/// 設備號碼 悠遊卡末8碼
		/// </summary>
		public string CarrierId2 { get; set; }
		/// <summary>
		/// 驗證碼
		/// </summary>
		public string VerifyCode { get; set; }
		/// <summary>
		/// 設備名稱
		/// </summary>
		public string CarrierName { get; set; }
	}
}
