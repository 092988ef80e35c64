using System;

namespace CYBERIO.Invoice
{
	/// <summary>
	/// Amount is nullable so it can be left out. InvDate is not nullable and defaults to
	/// DateTime.MinValue when unset.
	/// </summary>
	public class ChkCarrierInvDetailReq
	{
		/// <summary>
		/// 發票號碼
		/// </summary>
		public string InvNum { get; set; }
		/// <summary>
		/// 發票日期
		/// </summary>
		public DateTime InvDate { get; set; }
		/// <summary>
		/// 賣方名稱
		/// </summary>
		public string SellerName { get; set; }
		/// <summary>
		/// 消費金額
		/// </summary>
		public decimal? Amount { get; set; }
		/// <summary>
		/// 發票期別
		/// </summary>
		public string InvPeriod { get; set; }
	}
}
