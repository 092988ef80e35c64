/*
 * Maps MemberCard to the MemberCard table, overriding Id only to make it the auto-incremented
 * primary key.
 */
using SQLite;

namespace CYBERIO.Invoice.LocalAccess
{
    [Table("MemberCard")]
    public class DBMemberCard : MemberCard
    {
        [PrimaryKey,AutoIncrement]
        public override int Id { get => base.Id; set => base.Id = value; }
    }
}
