namespace CYBERIO.Invoice
{
	/// <summary>
	/// Carries the same token, device and platform data as InitialDataReq, under different names.
	/// </summary>
	public class TokenUpdateReq
	{
		/// <summary>
		/// 推播Token(Max:100)
		/// </summary>
		public string Token { get; set; }


		/// <summary>
		/// 裝置ID
		/// </summary>
		public string DeviceId { get; set; }


		/// <summary>
		/// 平台OS類型（i)iOS,a)Android,w)Windows)
		/// </summary>
		public string Platform { get; set; }
	}
}
