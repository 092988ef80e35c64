/*
 * Maps a donation record to the DBDonatedInvoice table, keyed by the combined invoice number and
 * period string, so each invoice holds at most one donation row.
 */
using SQLite;

namespace CYBERIO.Invoice.LocalAccess
{
    [Table("DBDonatedInvoice")]
    public class DBDonatedInvoice
    {
        /// <summary>
        /// 發票號碼與發票期別組合字串
        /// </summary>
        [PrimaryKey]
        public string InvNumPeriod { get; set; }

        /// <summary>
        /// 捐贈碼
        /// </summary>
        public string DonatedLoveCode { get; set; }

        /// <summary>
        /// 捐贈單位名稱
        /// </summary>
        public string DonatedName { get; set; }
    }
}
