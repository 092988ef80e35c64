namespace CYBERIO.Invoice
{
	/// <summary>
	/// Identifies an image by invoice number together with its period.
	/// </summary>
	public class GetInvoiceImageReq
	{
		/// <summary>
		/// 發票號碼
		/// </summary>
		public string InvNum { get; set; }
		/// <summary>
		/// 發票期別
		/// </summary>
		public string InvPeriod { get; set; }
	}
}
