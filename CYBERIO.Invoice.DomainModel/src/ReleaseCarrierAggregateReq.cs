namespace CYBERIO.Invoice
{
	/// <summary>
	/// Has the same fields as RenameCarrierAggregateReq, without CarrierName.
	/// </summary>
	public class ReleaseCarrierAggregateReq
	{
		/// <summary>
		/// 驗證碼
		/// </summary>
		public string Mobile { get; set; }
		/// <summary>
		/// 卡片號碼
		/// </summary>
		public string CardCode { get; set; }
		/// <summary>
		/// 設備號碼 卡片號碼再生成後的條碼號碼
		/// </summary>
		public string CarrierId2 { get; set; }
	}
}
