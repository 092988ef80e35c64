/*
 * Carries the about-app screen's data as plain settable properties with no logic; UpdateTime is
 * nullable.
 */
namespace CYBERIO.Invoice
{
	/// <summary>
	/// 關於APP
	/// </summary>
	public class AboutAPPItem
	{
		public string AppText { get; set; }
		public string PngLink { get; set; }
		public string SysSupport { get; set; }
		public string ServicePhone { get; set; }
		public string UrlLink { get; set; }
		public DateTime? UpdateTime { get; set; }
	}
}
