namespace CYBERIO.Invoice
{
	/// <summary>
	/// 載具狀態
	/// </summary>
	public enum CarrierStatus
	{
		/// <summary>
		/// 手機條碼(電信載具)
		/// </summary>
		Carrier,
		/// <summary>
		/// 掃描加入
		/// </summary>
		Scan,
		/// <summary>
		/// 手動輸入加入
		/// </summary>
		Manually,
		Winning, UnKnowHave, Waiting, Pending, C, P, Fraudulent, Excluded, Unknown, Paper, Normal, None, Delete, ClassifiedCarrier,
	}
}
