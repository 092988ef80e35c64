namespace CYBERIO.Invoice
{
	/// <summary>
	/// CVerificationCode repeats the new code. This class makes no check that the two match.
	/// </summary>
	public class ChangeVerificationReq
	{
		/// <summary>
		/// 舊驗證碼
		/// </summary>
		public string OldVerificationCode { get; set; }
		/// <summary>
		/// 新驗證碼
		/// </summary>
		public string NewVerificationCode { get; set; }
		/// <summary>
		/// 确认驗證碼
		/// </summary>
		public string CVerificationCode { get; set; }
	}
}
