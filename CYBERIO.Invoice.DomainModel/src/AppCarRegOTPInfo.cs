/*
 * A plain carrier for the mobile-barcode registration form: phone, email and three
 * verification-code strings, unchecked.
 */
namespace CYBERIO.Invoice
{
	/// <summary>
	/// 手機條碼註冊資料
	/// </summary>
	public class AppCarRegOTPInfo
	{
		public string PhoneNo { get; set; }
		public string Email { get; set; }
		public string Verify { get; set; }
		public string CheckVerify { get; set; }
		public string OneTimeVerify { get; set; }
	}
}
