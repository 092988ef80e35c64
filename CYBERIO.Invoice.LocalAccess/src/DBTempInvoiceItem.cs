/*
 * Maps InvoiceItem to the table named TempInoviceItem, spelled as it stands, and that name must
 * match existing database files. Details and PrizeData are not stored.
 */
using SQLite;
using System.Collections.Generic;

namespace CYBERIO.Invoice.LocalAccess
{
    [global::SQLite.Table("TempInoviceItem")]
    public class DBTempInvoiceItem : InvoiceItem
    {

        /// <summary>
        /// The key is computed as in DBInvoiceItem, InvNum + InvPeriod, and any value written back
        /// is discarded.
        /// </summary>
        [global::SQLite.PrimaryKey]
        public override string InvNumPeriod { get { return InvNum + InvPeriod; } set { } }


        /// <summary>
        /// 交易明細，SQLite不儲存此欄位
        /// </summary>
        [global::SQLite.Ignore]
        public override List<InvoiceDetail> Details
        {
            get { return base.Details; }
            set { base.Details = value; }
        }

        /// <summary>
        /// 中獎資訊，SQLite不儲存此欄位，改nullable
        /// </summary>
        [global::SQLite.Ignore]
        public override PrizeData? PrizeData
        {
            get { return base.PrizeData; }
            set
            {
                base.PrizeData = value;
            }
        }
    }
}
