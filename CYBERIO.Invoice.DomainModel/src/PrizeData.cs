using System;
using System.Collections.Generic;

namespace CYBERIO.Invoice
{
	/// <summary>
	/// Groups one draw's dates with its list of prizes. PrizeData is null until it is assigned.
	/// </summary>
	[Serializable]
	public class PrizeInfo 
	{
		/// <summary>
		/// 發票期別
		/// </summary>
		public virtual string InvoiceYM { get; set; }
		/// <summary>
		/// 開獎日
		/// </summary>
		public DateTime AwardDate { get; set; }
		/// <summary>
		/// 領獎起日
		/// </summary>
		public DateTime AwardBegin { get; set; }
		/// <summary>
		/// 領獎迄日
		/// </summary>
		public DateTime AwardEnd { get; set; }
		/// <summary>
		/// 獎項資料
		/// </summary>
		public virtual List<PrizeData> PrizeData { get; set; }
	}

	/// <summary>
	/// PrizeType is the enum form and DBPrizeType the raw text. For display, use GetPrizeAmountC,
	/// which overrides the text for Main and Special.
	/// </summary>
	[Serializable]
	public class PrizeData
	{
		/// <summary>
		/// 獎項類別(預設使用PrizeType)
		/// </summary>
		public string DBPrizeType { get; set; }
		/// <summary>
		/// 獎項類別
		/// </summary>
		public PrizeTypes PrizeType { get; set; }
		/// <summary>
		/// 獎項類別中文名稱
		/// </summary>
		public string PrizeTypeC { get; set; }
		/// <summary>
		/// 獎金(預設使用PrizeAmountC)
		/// </summary>
		public int PrizeAmount { get; set; }
		/// <summary>
		/// 獎金(UI顯示使用)
		/// </summary>
		public string PrizeAmountC { get; set; }
		/// <summary>
		/// 獎號位數
		/// </summary>
		public int PrizeDigit { get; set; }
		/// <summary>
		/// 獎號
		/// </summary>
		public virtual List<string> PrizeNum { get; set; }
	}
}
