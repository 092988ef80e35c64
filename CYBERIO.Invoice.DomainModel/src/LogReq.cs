/*
 * Request type with no members of its own; everything comes from Log.
 */
namespace CYBERIO.Invoice
{
	public class LogReq : Log
	{
	}
}
