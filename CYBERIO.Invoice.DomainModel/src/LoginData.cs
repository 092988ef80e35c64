/*
 * The login result: the user plus a list of prize-info entries.
 */
namespace CYBERIO.Invoice
{
	/// <summary>
	/// 登入結果
	/// </summary>
	public class LoginData
	{
		public UserInfo User { get; set; }
		public List<PrizeInfo> PrizeInfoList { get; set; }
	}
}
