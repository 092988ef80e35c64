namespace CYBERIO.Invoice
{
	/// <summary>
	/// Carries the same two fields as NewRegisterReq.
	/// </summary>
	public class RegisterAndForgetInfo 
	{
		/// <summary>
		/// 手機號碼
		/// </summary>
		public string PhoneNo { get; set; }
		/// <summary>
		/// 電子郵件
		/// </summary>
		public string Email { get; set; }
	}
}
