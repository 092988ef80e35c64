using System;

namespace CYBERIO.Invoice
{
	/// <summary>
	/// 期別物件
	/// </summary>
	public class PeriodItem
	{
		/// <summary>
		/// 期別日期
		/// </summary>
		public DateTime PeriodDateTime { get; set; }
		/// <summary>
		/// 期別顯示文字
		/// </summary>
		public string PeriodValue { get; set; }
	}
}
