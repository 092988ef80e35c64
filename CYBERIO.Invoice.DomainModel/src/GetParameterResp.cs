namespace CYBERIO.Invoice
{
	/// <summary>
	/// Value is a raw string that callers convert to the type they need.
	/// </summary>
	public class GetParameterResp
	{
		/// <summary>
		/// 參數Value
		/// </summary>
		public string Value { get; set; }
	}
}
