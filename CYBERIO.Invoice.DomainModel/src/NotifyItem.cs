using Newtonsoft.Json;
using System;

namespace CYBERIO.Invoice
{
	/// <summary>
	/// 通知
	/// </summary>
	public class NotifyItem
	{
		/// <summary>
		/// 類別
		/// </summary>
		public NotifyTypes Type { get; set; }
		/// <summary>
		/// 日期
		/// </summary>
		public DateTime Date { get; set; }
		/// <summary>
		/// 截止日期
		/// </summary>
		public DateTime? OffDate { get; set; }
		/// <summary>
		/// 通知內容
		/// </summary>
		public string Content { get; set; }
		/// <summary>
		/// 本地資料庫最後更新日期
		/// </summary>
		public DateTime UpdateTime { get; set; }
	}

	/// <summary>
	/// A plain title and content pair with no dates. Newtonsoft.Json leaves either string null when
	/// it is missing from the data.
	/// </summary>
	public class TermsItem
	{
		public string Title { get; set; }
		public string Content { get; set; }
	}
}
