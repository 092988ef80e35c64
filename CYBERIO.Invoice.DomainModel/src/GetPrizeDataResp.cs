using System.Collections.Generic;

namespace CYBERIO.Invoice
{
	/// <summary>
	/// Mirrors PrizeInfo but keeps the dates as strings. Parse them before filling PrizeInfo's
	/// DateTime fields.
	/// </summary>
	public class GetPrizeDataResp
	{
		/// <summary>
		/// 發票期別
		/// </summary>
		public string InvoiceYM { get; set; }
		/// <summary>
		/// 開獎日
		/// </summary>
		public string AwardDate { get; set; }
		/// <summary>
		/// 領獎起日
		/// </summary>
		public string AwardBegin { get; set; }
		/// <summary>
		/// 領獎迄日
		/// </summary>
		public string AwardEnd { get; set; }
		/// <summary>
		/// 獎項資料
		/// </summary>
		public virtual List<PrizeDatas> PrizeData { get; set; }
	}
	/// <summary>
	/// Every field is a string, including PrizeAmount and PrizeDigit, which are ints in PrizeData.
	/// Parse them when converting.
	/// </summary>
	public class PrizeDatas
	{
		/// <summary>
		/// 獎項類別
		/// </summary>
		public string PrizeType { get; set; }
		/// <summary>
		/// 獎金
		/// </summary>
		public string PrizeAmount { get; set; }
		/// <summary>
		/// 獎項類別中文名稱
		/// </summary>
		public string PrizeAmountC { get; set; }
		/// <summary>
		/// 獎號位數
		/// </summary>
		public string PrizeDigit { get; set; }
		/// <summary>
		/// 獎號
		/// </summary>
		public List<string> PrizeNum { get; set; }
	}
}
