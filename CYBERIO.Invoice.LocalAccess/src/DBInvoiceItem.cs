/*
 * Maps InvoiceItem to the InvoiceItem table, keyed by a computed number-plus-period string.
 * Details and PrizeData are ignored by sqlite-net, so they are not stored with the row and must be
 * filled separately after a read.
 */
using System.Collections.Generic;
using SQLite;

namespace CYBERIO.Invoice.LocalAccess
{
    [Table("InvoiceItem")]
    public class DBInvoiceItem : InvoiceItem
    {
        /// <summary>
        /// The key is recomputed on every read as InvNum + InvPeriod, so "AB1" and "2" give "AB12".
        /// The setter discards any value sqlite-net writes back.
        /// </summary>
        [PrimaryKey]
        public override string InvNumPeriod { get { return InvNum + InvPeriod; } set { } }

        public override string InvNum
        {
            get { return base.InvNum; }
            set { 
                base.InvNum= value;
            }
        }

        public override string InvPeriod 
        {
            get { return base.InvPeriod; }
            set { 
                    base.InvPeriod= value;
           
            }
        }

        /// <summary>
        /// 交易明細，SQLite不儲存此欄位
        /// </summary>
        [Ignore]
        public override List<InvoiceDetail> Details {
            get { return base.Details; }
            set { base.Details= value; }
        }

        /// <summary>
        /// 中獎資訊，SQLite不儲存此欄位，改nullable
        /// </summary>
        [Ignore]
        public override PrizeData? PrizeData { 
            get { return base.PrizeData;} 
            set { 
                base.PrizeData= value;
            }
        }

    }
}
