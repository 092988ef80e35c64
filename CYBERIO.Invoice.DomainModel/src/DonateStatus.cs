namespace CYBERIO.Invoice
{
	/// <summary>
	/// 捐贈狀態
	/// </summary>
	public enum DonateStatus
	{
		/// <summary>
		/// 已捐贈
		/// </summary>
		DonateAlready = 0,
		/// <summary>
		/// 可捐贈
		/// </summary>
		CanDonate = 1,
		/// <summary>
		/// 不可捐贈
		/// </summary>
		CanNotDonate = 2
	}
}
