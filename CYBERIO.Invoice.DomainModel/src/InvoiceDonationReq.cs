using System;
using System.Collections.Generic;

namespace CYBERIO.Invoice
{
	/// <summary>
	/// Every invoice in one request goes to the same NpoBan.
	/// </summary>
	public class InvoiceDonationReq
	{
		/// <summary>
		/// 捐贈發票物件
		/// </summary>
		public List<DonateInv> DonateInvoices { get; set; }
		/// <summary>
		/// 受捐贈單位統編。
		/// </summary>
		public string NpoBan { get; set; }
	}

	/// <summary>
	/// InvNum with InvDate picks each invoice, and InvDate must be set.
	/// </summary>
	public class DonateInv
	{
		/// <summary>
		/// 發票日期
		/// </summary>
		public DateTime InvDate { get; set; }
		/// <summary>
		/// 發票號碼
		/// </summary>
		public string InvNum { get; set; }
	}
}
