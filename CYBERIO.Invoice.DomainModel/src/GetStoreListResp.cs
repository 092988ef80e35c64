namespace CYBERIO.Invoice
{
	/// <summary>
	/// SORT is a string, so parse it before ordering by number.
	/// </summary>
	public class GetStoreListResp
	{
		/// <summary>
		/// 店家名稱
		/// </summary>
		public string STORE_NAME { get; set; }
		/// <summary>
		/// 排序號碼
		/// </summary>
		public string SORT { get; set; }
		/// <summary>
		/// 店家圖片連結
		/// </summary>
		public string StorePngLink { get; set; }
	}
}
