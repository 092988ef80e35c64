namespace CYBERIO.Invoice
{
	/// <summary>
	/// InvAwardStatus is text, not an InvoiceStatus value.
	/// </summary>
	public class SendAwardDataResp
	{
		/// <summary>
		/// 發票號碼
		/// </summary>
		public string InvNum { get; set; }
		/// <summary>
		/// 發票對獎狀態
		/// </summary>
		public string InvAwardStatus { get; set; }
	}
}
