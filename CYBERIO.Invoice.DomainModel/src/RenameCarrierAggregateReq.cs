namespace CYBERIO.Invoice
{
	/// <summary>
	/// Has the fields of ReleaseCarrierAggregateReq plus CarrierName.
	/// </summary>
	public class RenameCarrierAggregateReq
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
		/// <summary>
		/// 舊條碼卡片號碼生成後的條碼號碼
		/// </summary>
		public string CarrierName { get; set; }
	}
}
