/*
 * Maps UserInfo to the DBTempUser table, keyed by the nullable MobileBarcode and kept apart from
 * the UserInfo table.
 */
using SQLite;

namespace CYBERIO.Invoice.LocalAccess
{
    [Table("DBTempUser")]
    public class DBTempUser : UserInfo
    {
        /// <summary>
        /// 手機條碼
        /// </summary>
        [PrimaryKey]
        public override string? MobileBarcode { get => base.MobileBarcode; set => base.MobileBarcode = value; }
    }
}
