/*
 * Maps PrizeData to the PrizeData table, storing the PrizeNum list as one comma-joined PrizeNums
 * column.
 */
using System;
using System.Collections.Generic;
using SQLite;
using System.Linq;

namespace CYBERIO.Invoice.LocalAccess
{
    [Table("PrizeData")]
    public class DBPrizeData : PrizeData
    {
        /// <summary>
        /// 發票屆期
        /// </summary>
        public string InvoiceYM { get; set; }

        /// <summary>
        /// 中獎號碼
        /// </summary>
        public string PrizeNums { get { return string.Join(",", this.PrizeNum); } set { this.PrizeNum = value.Split(',').ToList(); } }

        /// <summary>
        /// Ignored by sqlite-net, because the list round-trips through PrizeNums. For example,
        /// ["1","2"] is stored as "1,2". An empty string reads back as one empty entry, and a null
        /// column value makes the Split throw.
        /// </summary>
        [Ignore]
        public override List<string> PrizeNum
        {
            get
            {
                return base.PrizeNum;
            }

            set
            {
                base.PrizeNum = value;
            }
        }
    }
}
