namespace CYBERIO.Invoice
{
	/// <summary>
	/// Each status is the string "0" or "1", not a bool.
	/// </summary>
	public class NotifySettingModel
	{
		/// <summary>
		/// 查詢後有中獎通知(0-關閉、1-開啟)
		/// </summary>
		public string AwardsStatus { get; set; }
		/// <summary>
		/// 電子發票年節稅額扣抵通知(0-關閉、1-開啟)
		/// </summary>
		public string IncomeStatus { get; set; }
		
		/// <summary>
		/// 電子發票限期新增或捐贈通知(0-關閉、1-開啟)
		/// </summary>
		public string InvoiceStatus { get; set; }
	}
}
