using System;

namespace CYBERIO.Invoice
{
	/// <summary>
	/// Random, SellerNumber and BuyerNumber start with default digit strings, so they stay non-null
	/// unless null is assigned. Amout and Date are value types that default to 0 and
	/// DateTime.MinValue.
	/// </summary>
	public class QRCodeData
	{
		/// <summary>
		/// 字軌14碼
		/// </summary>
		public string InvoiceNumber { get; set; }

		/// <summary>
		/// 發票日期
		/// </summary>
		public DateTime Date { get; set; }

		/// <summary>
		/// 隨機碼
		/// </summary>
		public string Random { get; set; } = "0000";

		/// <summary>
		/// 銷售額
		/// </summary>
		public decimal Amout { get; set; }


		/// <summary>
		/// 賣方統一編號
		/// </summary>
		public string SellerNumber { get; set; } = "00000000";
		/// <summary>
		/// A19
		/// </summary>
		public string BuyerNumber { get; set; } = "00000000";

		/// <summary>
		/// 發票期別
		/// </summary>
		public string Period { get; set; }


		/// <summary>
		/// 加密驗證資訊
		/// </summary>
		public string EncryptionCode { get; set; }

		/// <summary>
		/// 加密驗訂資訊之編碼構面（介紹）
		/// C-每一張發票使用固定位置且定長24位的加密驗證資訊編碼
		/// D-例外規範非固定長度24位的加密驗證資訊編碼，整張發票均由參數所指定之編碼套件進行編碼
		/// </summary>
		public string EncodingType { get; set; }



		/// <summary>
		/// 品目項數
		/// </summary>
		public int NumberOfProducts { get; set; }
		/// <summary>
		/// 交易筆數
		/// </summary>
		public int NumberOfTransactions { get; set; }
	}
}
