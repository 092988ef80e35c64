/*
 * A plain record of one prize-claim bank: its ID, name and code.
 */
namespace CYBERIO.Invoice
{
	/// <summary>
	/// 領獎銀行
	/// </summary>
	public class AwardBankItem
	{
		public string BankID { get; set; }
		public string BankName { get; set; }
		public string BankCode { get; set; }
	}
}
