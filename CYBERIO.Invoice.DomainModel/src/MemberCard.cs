namespace CYBERIO.Invoice
{
	/// <summary>
	/// SORT is a string, so it sorts as text: "10" comes before "9" unless it is parsed first.
	/// BarcodeFormat uses the 0 and 1 codes listed below.
	/// </summary>
	public class MemberCard
	{
		/// <summary>
		/// 會員卡ID
		/// </summary>
		public virtual int Id { get; set; }
		/// <summary>
		/// 綁定的手機條碼
		/// </summary>
		public string MobileBarcode { get; set; }
		/// <summary>
		/// 店家名稱
		/// </summary>
		public string STORE_NAME { get; set; }
		/// <summary>
		/// 卡片名稱
		/// </summary>
		public string CARD_NAME { get; set; }
		/// <summary>
		/// 卡號
		/// </summary>
		public string CARD_NUM { get; set; }
		/// <summary>
		/// 排序號碼
		/// </summary>
		public string SORT { get; set; }
		/// <summary>
		/// 店家圖片連結
		/// </summary>
		public string StorePngLink { get; set; }
		/// <summary>
		/// 會員卡備註
		/// </summary>
		public string Note { get; set; }
		/// <summary>
		/// 條碼格式 0: QR_CODE, 1:CODE_39
		/// </summary>
		public int BarcodeFormat { get; set; }
	}
}
