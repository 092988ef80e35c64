/*
 * A plain record of one bank-code entry; every field, RowNum included, is a string.
 */
namespace CYBERIO.Invoice
{
	/// <summary>
	/// 銀行代碼
	/// </summary>
	public class Bank
	{
		public string RowNum { get; set; }
		public string BankNo { get; set; }
		public string BankName { get; set; }
	}
}
