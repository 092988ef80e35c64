using Newtonsoft.Json;
using System;

namespace CYBERIO.Invoice
{
	/// <summary>
	/// Timestamps and count of the content the app already holds. A null time means no value is
	/// held yet, and BannerCount defaults to 0.
	/// </summary>
	public class MainDataRequest
	{
		/// <summary>
		/// 軟體更新日期
		/// </summary>
		public DateTime? NotifyTime { get; set; }
		/// <summary>
		/// 廣告更新日期
		/// </summary>
		public DateTime? BannerTime { get; set; }
		/// <summary>
		/// 廣告數量
		/// </summary>
		public int BannerCount { get; set; }
		/// <summary>
		/// 客服內容更新日期
		/// </summary>
		public DateTime? CustomerServiceTime { get; set; }
	}
}
