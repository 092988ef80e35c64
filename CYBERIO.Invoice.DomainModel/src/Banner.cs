/*
 * One home-page advertisement: its link, image bytes, sort key and update time, plus an optional
 * off date.
 */
namespace CYBERIO.Invoice
{
	/// <summary>
	/// 首頁廣告
	/// </summary>
	public class Banner
	{
		public string UrlLink { get; set; }
		public DateTime? OffDate { get; set; }
		public byte[] ByteImage { get; set; }
		public int Sort { get; set; }
		public DateTime UpdateTime { get; set; }
	}
}
