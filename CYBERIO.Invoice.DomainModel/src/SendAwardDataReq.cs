using System;

namespace CYBERIO.Invoice
{
	/// <summary>
	/// PrizeType is a string code and PrizeAmount a nullable decimal. InvDate and Amount are also
	/// nullable, so they may be left out. InvPng carries the image as text.
	/// </summary>
	public class SendAwardDataReq
	{
		/// <summary>
		/// 發票類型
		/// </summary>
		public string InvType { get; set; }
		/// <summary>
		/// 載具零式QRCode
		/// </summary>
		public string LeftQRCode { get; set; }
		/// <summary>
		/// 發票期別
		/// </summary>
		public string InvPeriod { get; set; }
		/// <summary>
		/// 發票日期
		/// </summary>
		public DateTime? InvDate { get; set; }
		/// <summary>
		/// 發票號碼
		/// </summary>
		public string InvNum { get; set; }
		/// <summary>
		/// 賣方統一編號
		/// </summary>
		public string SellerBan { get; set; }
		/// <summary>
		/// 賣方名稱
		/// </summary>
		public string SellerName { get; set; }
		/// <summary>
		/// 消費金額
		/// </summary>
		public decimal? Amount { get; set; }
		/// <summary>
		/// 中獎類別
		/// </summary>
		public string PrizeType { get; set; }
		/// <summary>
		/// 中獎金額
		/// </summary>
		public decimal? PrizeAmount { get; set; }
		/// <summary>
		/// 發票圖片
		/// </summary>
		public string InvPng { get; set; }
	}
}
