namespace CYBERIO.Invoice
{
	/// <summary>
	/// The dates are YYYY/MM/DD strings, not DateTime, so the caller formats them.
	/// </summary>
	public class CarrierInvoiceReq
	{
		/// <summary>
		/// 發票開始日期(YYYY/MM/DD)
		/// </summary>
		public string StartDate { get; set; }
		/// <summary>
		/// 發票結束日期(YYYY/MM/DD)
		/// </summary>
		public string EndDate { get; set; }
		/// <summary>
		/// 僅供中獎者查詢(false-不是、true-是)
		/// </summary>
		public bool OnlyWinningInv { get; set; }
		/// <summary>
		/// 發票期別
		/// </summary>
		public string InvPeriod { get; set; }
	}
}
