/*
 * Maps PrizeInfo to the PrizeInfo table with InvoiceYM as primary key, so each period holds one
 * row. Its PrizeData list is ignored by sqlite-net and is not saved with that row.
 */
using System.Collections.Generic;
using SQLite;

namespace CYBERIO.Invoice.LocalAccess
{
    [Table("PrizeInfo")]
    public class DBPrizeInfo : PrizeInfo
    {
        /// <summary>
        /// 屆期
        /// </summary>
        [PrimaryKey]
        public override string InvoiceYM
        {
            get
            {
                return base.InvoiceYM;
            }

            set
            {
                base.InvoiceYM = value;
            }
        }

        /// <summary>
        /// 中獎紀錄，SQLite不儲存此欄位
        /// </summary>
        [Ignore]
        public override List<PrizeData> PrizeData
        {
            get
            {
                return base.PrizeData;
            }

            set
            {
                base.PrizeData = value;
            }
        }
    }
}
