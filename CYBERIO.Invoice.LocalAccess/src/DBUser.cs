using SQLite;

namespace CYBERIO.Invoice.LocalAccess
{
    /// <summary>
    /// 使用者暫存資料
    /// </summary>
    [Table("UserInfo")]
    public class DBUser : UserInfo
    {

        /// <summary>
        /// 手機條碼
        /// </summary>
        [PrimaryKey]
        public override string MobileBarcode { get => base.MobileBarcode; set => base.MobileBarcode = value; }
    }
}
