using System;
using System.Collections.Generic;

namespace CYBERIO.Invoice
{
	/// <summary>
	/// Unlike the request, Amount is a string here, so parse it before doing arithmetic. Details is
	/// null when missing from the response.
	/// </summary>
	public class ChkCarrierInvDetailResp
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
		/// 幣別
		/// </summary>
		public string Currency { get; set; }
		/// <summary>
		/// 消費金額
		/// </summary>
		public string Amount { get; set; }
		/// <summary>
		/// 發票狀態
		/// </summary>
		public string InvStatus { get; set; }
		/// <summary>
		/// 發票期別
		/// </summary>
		public string InvPeriod { get; set; }
		/// <summary>
		/// 賣方統編
		/// </summary>
		public string SellerBan { get; set; }
		/// <summary>
		/// 賣方地址
		/// </summary>
		public string SellerAddress { get; set; }
		/// <summary>
		/// 消費明細
		/// </summary>
		public List<ChkCarrierInvDetail> Details { get; set; }
	}

	/// <summary>
	/// Quantity, UnitPrice and Amount arrive as strings. Parse them before any sum, and expect text
	/// that may not be a whole number.
	/// </summary>
	public class ChkCarrierInvDetail
	{
		/// <summary>
		/// 消費流水號
		/// </summary>
		public string RowNum { get; set; }
		/// <summary>
		/// 消費描述
		/// </summary>
		public string Description { get; set; }
		/// <summary>
		/// 消費數量
		/// </summary>
		public string Quantity { get; set; }
		/// <summary>
		/// 消費單價
		/// </summary>
		public string UnitPrice { get; set; }
		/// <summary>
		/// 消費總金額
		/// </summary>
		public string Amount { get; set; }
	}
}
