namespace CYBERIO.Invoice
{
	/// <summary>
	/// APP導覽
	/// </summary>
	public class IntroduceItem
	{
		/// <summary>
		/// 標題
		/// </summary>
		public string Title { get; set; }
		/// <summary>
		/// 內容
		/// </summary>
		public string Content { get; set; }
	}
}
