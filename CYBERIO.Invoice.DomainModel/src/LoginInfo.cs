/*
 * A login request: ID, verification code, device ID, platform and push token, all plain strings.
 */
namespace CYBERIO.Invoice
{
	/// <summary>
	/// 登入資料
	/// </summary>
	public class LoginInfo
	{
		public string Id { get; set; }
		public string VerifyCode { get; set; }
		public string DeviceID { get; set; }
		public string Platform { get; set; }
		public string PushToken { get; set; }
	}
}
