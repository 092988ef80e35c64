namespace CYBERIO.Invoice
{
	/// <summary>
	/// ID carries the user token described below.
	/// </summary>
	public class GetBarCodeReq
	{
		/// <summary>
		/// UserToken
		/// </summary>
		public string ID { get; set; }
		/// <summary>
		/// App驗證碼
		/// </summary>
		public string VerifyCode { get; set; }
    }
}
