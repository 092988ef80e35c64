namespace CYBERIO.Invoice
{
	/// <summary>
	/// Google授權
	/// </summary>
	public class GoogleAuth
	{
		public string AccessToken { get; set; }
	}
}
