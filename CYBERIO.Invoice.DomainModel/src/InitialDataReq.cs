namespace CYBERIO.Invoice
{
	/// <summary>
	/// The length limits noted below are not enforced in this class.
	/// </summary>
	public class InitialDataReq
	{
		/// <summary>
		/// 平台OS類型（i)iOS,a)Android,w)Windows)
		/// </summary>
		public string Platform { get; set; }


		/// <summary>
		/// 推播Token(Max:100)
		/// </summary>
		public string PushToken { get; set; }


		/// <summary>
		/// 裝置ID(Max:500)
		/// </summary>
		public string DeviceID { get; set; }
	}
}
