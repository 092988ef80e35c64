namespace CYBERIO.Invoice
{
	/// <summary>
	/// LoveCode is a string, so leading zeros are kept.
	/// </summary>
	public class LoveCodeReq
	{
		/// <summary>
		/// 捐贈碼
		/// </summary>
		public string LoveCode { get; set; }
	}
}
