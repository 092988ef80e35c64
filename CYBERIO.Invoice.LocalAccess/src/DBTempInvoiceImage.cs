using SQLite;

namespace CYBERIO.Invoice.LocalAccess
{
    /// <summary>
    /// 發票掃瞄動態圖
    /// </summary>
    [Table("DBTempInvoiceImage")]
    public class DBTempInvoiceImage
    {
        /// <summary>
        /// 流水號
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// 流水號(數字+期別)
        /// </summary>
        public string InvNumPeriod { get; set; }

        /// <summary>
        /// 圖檔內容
        /// </summary>
        public byte[] ImageData { get; set; }

        /// <summary>
        /// 手機條碼
        /// </summary>
        public string MobileBarcode { get; set; }
    }
}
