using System;

namespace CYBERIO.Invoice
{
	/// <summary>
	/// InvDate is not nullable and defaults to DateTime.MinValue. InvoiceYYYMM holds the period as
	/// text.
	/// </summary>
	public class GetAwardInvStatusReq
	{
		/// <summary>
		/// 發票日期
		/// </summary>
		public DateTime InvDate { get; set; }
		/// <summary>
		/// 發票期別
		/// </summary>
		public string InvoiceYYYMM { get; set; }
		/// <summary>
		/// 發票號碼
		/// </summary>
		public string InvNum { get; set; }
		/// <summary>
		/// 發票類型
		/// </summary>
		public string InvType { get; set; }
	}
}
