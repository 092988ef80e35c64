namespace CYBERIO.Invoice
{
	/// <summary>
	/// SortNO is an int, so menu entries sort by number, unlike the string sort keys in other
	/// classes.
	/// </summary>
	public class MenuItem
	{
		/// <summary>
		/// 功能KEYID
		/// </summary>
		public int MenuID { get; set; }
		/// <summary>
		/// 功能名稱
		/// </summary>
		public string MenuName { get; set; }
		/// <summary>
		/// 功能描述
		/// </summary>
		public string Text { get; set; }
		/// <summary>
		/// 功能圖片
		/// </summary>
		public string Image { get; set; }
		/// <summary>
		/// 依序
		/// </summary>
		public int SortNO { get; set; }
	}
}
