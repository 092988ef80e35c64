using SQLite;
using System;

namespace CYBERIO.Invoice.LocalAccess
{
    /// <summary>
    /// API 呼叫記錄
    /// </summary>
    [Table("DBApiRequestLog")]
    public class DBApiRequestLog
    {
        /// <summary>
        /// 資料流水號
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        /// <summary>
        /// 手機條碼
        /// </summary>
        public string MobileBarcode { get; set; }

        /// <summary>
        /// API 名稱
        /// </summary>
        public string ApiName { get; set; }

        /// <summary>
        /// 參數一
        /// </summary>
        public string Parameter1 { get; set; }

        /// <summary>
        /// 參數二
        /// </summary>
        public string Parameter2 { get; set; }

        /// <summary>
        /// 資料上傳時間
        /// </summary>
        public DateTime? RequestTime { get; set; }
    }
}
