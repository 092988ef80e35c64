/*
 * Maps LoginRecord unchanged onto the LoginRecord table.
 */
using SQLite;

namespace CYBERIO.Invoice.LocalAccess
{
    [Table("LoginRecord")]
    public class DBLoginRecord : LoginRecord
    {
    }
}
