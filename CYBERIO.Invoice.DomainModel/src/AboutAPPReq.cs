namespace CYBERIO.Invoice
{
	/// <summary>
	/// Holds one text value, sent as it is.
	/// </summary>
	public class AboutAPPReq
	{
		/// <summary>
		/// 關於FISC
		/// </summary>
		public string AboutAPP { get; set; }
	}
}
