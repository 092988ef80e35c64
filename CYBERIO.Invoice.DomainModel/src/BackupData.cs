/*
 * Bundles the user with their invoices, invoice details and member cards into one backup payload.
 */
namespace CYBERIO.Invoice
{
	/// <summary>
	/// 備份資料
	/// </summary>
	public class BackupData
	{
		public UserInfo User { get; set; }
		public List<InvoiceItem> Invoice { get; set; }
		public List<InvoiceDetail> InvoiceDetails { get; set; }
		public List<MemberCard> MemberCards { get; set; }
	}
}
