using System;

namespace CYBERIO.Invoice
{
    /// <summary>
    /// Echoes the request's date, period and number. InvAwardStatus and InvInfo are free text, not
    /// InvoiceStatus values.
    /// </summary>
    public class GetAwardInvStatusResp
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
		/// 發票對獎狀態
		/// </summary>
		public string InvAwardStatus { get; set; }
		/// <summary>
		/// 發票中獎資訊
		/// </summary>
		public string InvInfo { get; set; }
	}
}
