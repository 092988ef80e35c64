/*
 * Response to a donation request, giving a count of invoices donated successfully plus any failure
 * messages.
 */
using System.Collections.Generic;

namespace CYBERIO.Invoice
{
    public class InvoiceDonationResp
    {
        /// <summary>
        /// 捐贈成功筆數
        /// </summary>
        public int Success { get; set; }

        /// <summary>
        /// 錯誤訊息
        /// </summary>
        public IEnumerable<string> FailedMsg { get; set; }
    }
}
