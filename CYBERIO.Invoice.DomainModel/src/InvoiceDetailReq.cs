using System;

namespace CYBERIO.Invoice
{
	/// <summary>
	/// InvDate defaults to DateTime.MinValue when unset. Type is "QRCode" by default. RandomNumber
	/// and Encrypt are sent as text, exactly as read.
	/// </summary>
	public class InvoiceDetailReq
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
		/// 加密驗訂資訊(Encrypt)
		/// </summary>
		public string Encrypt { get; set; }
		/// <summary>
		/// 賣方統編
		/// </summary>
		public string SellerBan { get; set; }
		/// <summary>
		/// 隨機碼
		/// </summary>
		public string RandomNumber { get; set; }
		/// <summary>
		/// 發票期別
		/// </summary>
		public string InvPeriod { get; set; }
		/// <summary>
		/// 掃描發票上的QRCODE所得到的全部內容，做完Base64編碼的結果
		/// </summary>
		public string Type { get; set; } = "QRCode";
	}
}
