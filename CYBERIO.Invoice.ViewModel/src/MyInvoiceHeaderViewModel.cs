/*
 * Plain data holder for an invoice header: an integer Unit, a Currency string and a decimal
 * Amount.
 */
using CYBERIO.Invoice;

namespace CYBERIO.Invoice.ViewModel
{
    public class MyInvoiceHeaderViewModel : BaseViewModel
    {
        public int Unit { get; set; }

        public string Currency { get; set; }

        public decimal Amount { get; set; }
    }
}
