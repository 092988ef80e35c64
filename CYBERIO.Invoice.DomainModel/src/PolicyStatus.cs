namespace CYBERIO.Invoice
{
	/// <summary>
	/// 廣告主檔行程形態
	/// </summary>
	public enum PolicyStatus
	{
		/// <summary>
		/// 即日起長期
		/// </summary>
		Top = 0,
		/// <summary>
		/// 日期區間
		/// </summary>
		Hot = 1,
	}
}
