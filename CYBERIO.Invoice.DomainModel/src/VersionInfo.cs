/*
 * Immutable pair of version and build numbers, set only through the constructor.
 */
namespace CYBERIO.Invoice
{
	public class VersionInfo
	{
		public VersionInfo(string versionNumber, string buildNumber)
		{
			VersionNumber = versionNumber;
			BuildNumber = buildNumber;
		}

		public string VersionNumber { get; }

		public string BuildNumber { get; }
	}
}
