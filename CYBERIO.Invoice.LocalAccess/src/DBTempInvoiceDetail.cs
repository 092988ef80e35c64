/*
 * Uses the same mapping as DBInvoiceDetail but writes to the separate TempInvoiceDetail table. Id
 * is overridden only to carry the PrimaryKey attribute.
 */
using SQLite;

namespace CYBERIO.Invoice.LocalAccess
{
    [Table("TempInvoiceDetail")]
    public class DBTempInvoiceDetail : InvoiceDetail
    {
        /// <summary>
        /// InvNum+InvPeriod+ProductSeqNo
        /// 識別號碼，主鍵，本地端自行生成，因為每一筆發票細項都不會重複。
        /// </summary>
        [global::SQLite.PrimaryKey]
        public override string Id
        {
            get { return base.Id; }
            set { base.Id = value; }
        }
    }
}
