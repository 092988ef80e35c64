using System;

namespace CYBERIO.Invoice
{
	/// <summary>
	/// Every date and amount is nullable, so missing fields come through as null. Status is a
	/// string code, so compare it with "1", "2" or "3" as text. PrizeType is a string here, unlike
	/// PrizeData, and fits PrizeHelper.GetPrizeAmountC(string).
	/// </summary>
	public class GetAwardLogResp
	{
		/// <summary>
		/// 交易序號
		/// </summary>
		public string TxnNo { get; set; }
		/// <summary>
		/// 發送日期時間
		/// </summary>
		public DateTime? SendDate { get; set; }
		/// <summary>
		/// 交易日期時間
		/// </summary>
		public DateTime? TxnDate { get; set; }
		/// <summary>
		/// 發票號碼
		/// </summary>
		public string InvNum { get; set; }
		/// <summary>
		/// 發票日期
		/// </summary>
		public DateTime? InvDate { get; set; }
		/// <summary>
		/// 賣方名稱
		/// </summary>
		public string SellerName { get; set; }
		/// <summary>
		/// 交易狀態 1:交易成功,2:交易失敗,3:交易失敗(請退稅人聯絡財政部)
		/// </summary>
		public string Status { get; set; }
		/// <summary>
		/// 交易狀態描述
		/// </summary>
		public string TxnInfo { get; set; }
		/// <summary>
		/// 消費金額
		/// </summary>
		public decimal? InvAmount { get; set; }
		/// <summary>
		/// 發票期別
		/// </summary>
		public string InvPeriod { get; set; }
		/// <summary>
		/// 賣方統編
		/// </summary>
		public string SellerBan { get; set; }
		/// <summary>
		/// ID戶號:自然人、法人
		/// </summary>
		public string Id { get; set; }
		/// <summary>
		/// 退稅專戶代號
		/// </summary>
		public string BankId { get; set; }
		/// <summary>
		/// 退稅專戶帳號
		/// </summary>
		public string BankAccount { get; set; }
		/// <summary>
		/// 獎項類別
		/// </summary>
		public string PrizeType { get; set; }
		/// <summary>
		/// 獎項型態
		/// </summary>
		public string PrizeTypeC { get; set; }
		/// <summary>
		/// 獎項金額
		/// </summary>
		public decimal? PrizeAmount { get; set; }
		/// <summary>
		/// 獎項描述
		/// </summary>
		public string PrizeAmountC { get; set; }
		/// <summary>
		/// 交易金額
		/// </summary>
		public decimal? TxnAmount { get; set; }
		/// <summary>
		/// 發票圖片解碼後存到此，但在伺服器端不存資料，目的是要讓中獎發票供應商可壓圖片使用
		/// </summary>
		public string InvPngLink { get; set; }
	}
}
