namespace CYBERIO.Invoice
{
	/// <summary>
	/// Every field is text, and StateTracks holds the tracked states as one string.
	/// </summary>
	public class SendExceptionLogReq
	{
		/// <summary>
		/// 狀態追蹤
		/// </summary>
		public string StateTracks { get; set; }
		/// <summary>
		/// 平台OS類型
		/// </summary>
		public string Platform { get; set; }
		/// <summary>
		/// App版本
		/// </summary>
		public string AppVersion { get; set; }
		/// <summary>
		/// 裝置系統版本號碼
		/// </summary>
		public string DeviceOS { get; set; }
		/// <summary>
		/// 裝置型號
		/// </summary>
		public string DeviceModel { get; set; }
	}
}
