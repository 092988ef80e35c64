namespace CYBERIO.Invoice
{
	/// <summary>
	/// Newtonsoft.Json writes the lower-case property names as they are, since no naming attributes
	/// are set.
	/// </summary>
	public class MemberCardAggregateReq
	{
		/// <summary>
		/// 卡片號碼如果是忠誠卡號就是卡片號碼，如果是條碼則會數字會是0
		/// </summary>
		public string cardConsolidateNo { get; set; }
		/// <summary>
		/// 公司的統一編號
		/// </summary>
		public string companyBan { get; set; }
	}
}
