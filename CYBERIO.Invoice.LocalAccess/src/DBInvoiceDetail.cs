/*
 * Stores InvoiceDetail rows in the InvoiceDetail table. Id is overridden only so it can carry the
 * PrimaryKey attribute, and both accessors forward to the base.
 */
using SQLite;

namespace CYBERIO.Invoice.LocalAccess
{
    [Table("InvoiceDetail")]
    public class DBInvoiceDetail : InvoiceDetail
    {
        /// <summary>
        /// InvNum+InvPeriod+ProductSeqNo
        /// 識別號碼，主鍵，本地端自行生成，因為每一筆發票細項都不會重複。
        /// </summary>
        [PrimaryKey]
        public override string Id
        {
            get { return base.Id; }
            set { base.Id = value; }
        }
    }
}
