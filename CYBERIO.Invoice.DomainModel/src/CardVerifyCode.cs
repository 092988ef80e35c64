namespace CYBERIO.Invoice
{
	/// <summary>
	/// 載具驗證碼
	/// </summary>
	public class CardVerifyCode
	{
		public string VerifyCode { get; set; }
	}
}
