namespace CYBERIO.Invoice
{
	/// <summary>
	/// 測試檔
	/// </summary>
	public class TestItem
	{
		/// <summary>
		/// 銀行名稱
		/// </summary>
		public string BankName { get; set; }

		/// <summary>
		/// 銀行地址
		/// </summary>
		public string BankAddr { get; set; }

		/// <summary>
		/// 電話號碼
		/// </summary>
		public string BankNumber { get; set; }
	}
}
