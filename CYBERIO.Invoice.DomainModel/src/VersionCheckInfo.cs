/*
 * Holds a version number, store link and message as plain strings.
 */
namespace CYBERIO.Invoice
{
	public class VersionCheckInfo 
	{
		public string VersionNumber { get; set; }

		public string StoreUrl { get; set; }

		public string Message { get; set; }
	}
}
