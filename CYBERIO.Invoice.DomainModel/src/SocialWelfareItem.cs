namespace CYBERIO.Invoice
{
    /// <summary>
    /// All fields are strings, so codes with leading zeros keep them.
    /// </summary>
    public class SocialWelfareItem
    {
		/// <summary>
		/// 投縣市代號
		/// </summary>
		public string SocialWelfareBan { get; set; }
		/// <summary>
		/// 捐贈碼
		/// </summary>
		public string LoveCode { get; set; }

		/// <summary>
		/// 受捐贈單位名稱
		/// </summary>
		public string SocialWelfareName { get; set; }

		/// <summary>
		/// 受捐贈單位名稱簡稱
		/// </summary>
		public string SocialWelfareAbbrev { get; set; }
    }
}
