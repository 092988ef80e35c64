using System;

namespace CYBERIO.Invoice
{
	/// <summary>
	/// InvDate is nullable, and Type defaults to "QRCode" unless it is overwritten.
	/// </summary>
	public class ChkInvReq
	{
		/// <summary>
		/// 發票號碼
		/// </summary>
		public string InvNum { get; set; }
		/// <summary>
		/// 發票日期
		/// </summary>
		public DateTime? InvDate { get; set; }
		/// <summary>
		/// 掃描發票上的QRCODE所得到的全部內容，做完Base64編碼的結果
		/// </summary>
		public string Type { get; set; } = "QRCode";
	}
}
