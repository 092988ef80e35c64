namespace CYBERIO.Invoice
{
	/// <summary>
	/// Carries one code. This class makes no format check on it.
	/// </summary>
	public class ChkVerificationCodeReq
	{
		/// <summary>
		/// 驗證碼
		/// </summary>
		public string VerificationCode { get; set; }
	}
}
