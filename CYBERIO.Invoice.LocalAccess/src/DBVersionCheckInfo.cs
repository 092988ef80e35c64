/*
 * Adds a LastCheckTime column to VersionCheckInfo. It is set to the current time on construction,
 * and sqlite-net overwrites it with the stored value on a read.
 */
using SQLite;
using System;

namespace CYBERIO.Invoice.LocalAccess
{
    [Table("VersionCheckInfo")]
    public class DBVersionCheckInfo : VersionCheckInfo
    {
        /// <summary>
        /// 上次版本查詢時間
        /// </summary>
        public DateTime LastCheckTime { get; set; } = DateTime.Now;
    }
}
