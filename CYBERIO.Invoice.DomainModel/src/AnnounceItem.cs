/*
 * A plain carrier for one announcement's title and content text.
 */
namespace CYBERIO.Invoice
{
	/// <summary>
	/// 政令宣導
	/// </summary>
	public class AnnounceItem
	{
		public string Title { get; set; }
		public string Content { get; set; }
	}
}
