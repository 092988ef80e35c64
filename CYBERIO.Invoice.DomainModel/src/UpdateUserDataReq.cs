/*
 * Request carrying only a nickname for updating user data.
 */
namespace CYBERIO.Invoice
{
	public class UpdateUserDataReq
	{
		public string NickName { get; set; }
	}
}
