namespace CYBERIO.Invoice
{
	/// <summary>
	/// Image is Base64 text, so it is about a third larger than the raw bytes.
	/// </summary>
	public class UploadInvoiceImageReq
	{
		/// <summary>
		/// 檔名
		/// </summary>
		public string ImageName { get; set; }
		/// <summary>
		/// 發票期別
		/// </summary>
		public string InvPeriod { get; set; }
		/// <summary>
		/// 發票圖片Base64編碼
		/// </summary>
		public string Image { get; set; }
	}
}
