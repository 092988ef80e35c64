namespace CYBERIO.Invoice
{
	/// <summary>
	/// QKey is sent unchanged, and this class makes no check on it.
	/// </summary>
	public class GetMemberCardListReq
	{
		/// <summary>
		/// 站內KEY
		/// </summary>
		public string QKey { get; set; }
	}
}
