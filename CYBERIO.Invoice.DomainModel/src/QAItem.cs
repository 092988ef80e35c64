namespace CYBERIO.Invoice
{
	/// <summary>
	/// The sort numbers are strings: parse them before ordering, since "10" sorts before "2" as
	/// text.
	/// </summary>
	public class QAItem
	{
		/// <summary>
		/// 類別ID
		/// </summary>
		public string ClassId { get; set; }
		/// <summary>
		/// 類別名稱
		/// </summary>
		public string ClassName { get; set; }
		/// <summary>
		/// 類別排序
		/// </summary>
		public string ClassSortNo { get; set; }
		/// <summary>
		/// 問題ID
		/// </summary>
		public string QuestionId { get; set; }
		/// <summary>
		/// 問題
		/// </summary>
		public string QuestionName { get; set; }
		/// <summary>
		/// 問題排序
		/// </summary>
		public string QuestionSortNo { get; set; }
		/// <summary>
		/// 回覆
		/// </summary>
		public string Answer { get; set; }
	}
}
