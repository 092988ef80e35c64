namespace CYBERIO.Invoice
{
	/// <summary>
	/// Sends one key, and the matching reply is GetParameterResp.
	/// </summary>
	public class GetParameterReq
	{
		/// <summary>
		/// 參數Key
		/// </summary>
		public string Key { get; set; }
	}

	/// <summary>
	/// IsSame is a string flag, not a bool, so compare its text. Every field is kept exactly as
	/// received.
	/// </summary>
	public class MembershipCard
	{
		/// <summary>
		/// 卡片號碼如果是忠誠卡號就是卡片號碼，如果是條碼則會數字會是0
		/// </summary>
		public string CardConsolidateNo { get; set; }
		/// <summary>
		/// 卡別代號 3J0002:記憶卡
		/// </summary>
		public string CodeName { get; set; }
		/// <summary>
		/// 品牌名稱
		/// </summary>
		public string StoreName { get; set; }
		/// <summary>
		/// 公司ID
		/// </summary>
		public string CompanyName { get; set; }
		/// <summary>
		/// 公司統編
		/// </summary>
		public string CompanyBan { get; set; }
		/// <summary>
		/// 公司統編是否相同
		/// </summary>
		public string IsSame { get; set; }
		/// <summary>
		/// 會員卡名稱提供給外界現實用
		/// </summary>
		public string StoreNameCompanyBan { get; set; }
	}
}
