/*
 * Holds an invoice status, its prize data and two boolean flags.
 */
namespace CYBERIO.Invoice
{
	public class PairAwardResult
	{
		public InvoiceStatus InvoiceStatus { get; set; }
		public PrizeData PrizeData { get; set; }
		public bool Last3Meets { get; set; }
		public bool PrizeChecked { get; set; }
	}

}
