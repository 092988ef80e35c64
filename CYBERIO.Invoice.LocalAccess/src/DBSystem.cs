/*
 * A key-value settings table. Key is the primary key, so each key holds one Value, and rewriting a
 * key needs a replace or a delete first.
 */
using SQLite;

namespace CYBERIO.Invoice.LocalAccess
{
    [Table("System")]
    public class DBSystem
    {
        /// <summary>
        /// 設定項目，主鍵
        /// </summary>
        [PrimaryKey]
        public string Key { get; set; }

        /// <summary>
        /// 設定值
        /// </summary>
        public string Value { get; set; }

    }
}
