namespace CYBERIO.Invoice
{
	/// <summary>
	/// Holds one name. It stays null until assigned.
	/// </summary>
	public class TestUserInfo
	{
		/// <summary>
		/// 代理人姓名
		/// </summary>
		public string AgentName { get; set; }
	}
}
