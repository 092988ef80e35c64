namespace CYBERIO.Invoice
{
	/// <summary>
	/// CarrierStatus defaults to Carrier, the enum's zero value, when unset.
	/// </summary>
	public class ChkInvPrizeReq
	{
		/// <summary>
		/// 發票號碼
		/// </summary>
		public string InvNum { get; set; }
		/// <summary>
		/// 發票期別
		/// </summary>
		public string InvPeriod { get; set; }
		/// <summary>
		/// 載具狀態
		/// </summary>
		public CarrierStatus CarrierStatus { get; set; }
	}

	/// <summary>
	/// Extends the request, so the reply echoes InvNum, InvPeriod and CarrierStatus with the
	/// result.
	/// </summary>
	public class ChkInvPrizeResp : ChkInvPrizeReq
	{
		/// <summary>
		/// 發票狀態
		/// </summary>
		public InvoiceStatus InvStatus { get; set; }
		/// <summary>
		/// 中獎獎項與獎金資料
		/// </summary>
		public PrizeData PrizeData { get; set; }
	}
}
