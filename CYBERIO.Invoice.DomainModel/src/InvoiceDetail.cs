namespace CYBERIO.Invoice
{
	/// <summary>
	/// Quantity is null when the source leaves it out.
	/// </summary>
	public class InvoiceDetail
	{
		private string _id;
		/// <summary>
		/// APP端QRCode條碼載具號碼
		/// </summary>
		public string MobileBarcode { get; set; }
		/// <summary>
		/// Key:字軌+號碼+品項
		/// </summary>
		public virtual string Id
		{
			get
			{
				// The key is always InvNumPeriod + RrowNum, so assigning Id does not change what
				// is read back.
				return InvNumPeriod + RrowNum;
			}
			set
			{
				_id = value;
			}
		}
		/// <summary>
		/// 字軌+號碼+期別
		/// </summary>
		public string InvNumPeriod { get; set; }
		/// <summary>
		/// 期別
		/// </summary>
		public string Period { get; set; }
		/// <summary>
		/// 明細流水號
		/// </summary>
		public string RrowNum { get; set; }
		/// <summary>
		/// 明細描述
		/// </summary>
		public string Description { get; set; }
		/// <summary>
		/// 銷售數量
		/// </summary>
		public decimal? Quantity { get; set; }
		/// <summary>
		/// 單價
		/// </summary>
		public decimal? UnitPrice { get; set; }
		/// <summary>
		/// 小計
		/// </summary>
		public decimal? Amount { get; set; }
	}
}
