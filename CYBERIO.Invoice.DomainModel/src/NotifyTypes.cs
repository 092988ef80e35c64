namespace CYBERIO.Invoice
{
	/// <summary>
	/// 通知類別
	/// </summary>
	public enum NotifyTypes
	{
		/// <summary>
		/// 系統通知
		/// </summary>
		System = 1,
		/// <summary>
		/// 活動資訊
		/// </summary>
		Event = 2,
		/// <summary>
		/// 對獎通知
		/// </summary>
		Lottery = 3,
		/// <summary>
		/// 帳務通知
		/// </summary>
		Account = 4,
		/// <summary>
		/// 其他通知
		/// </summary>
		Other = 5
	}
}
