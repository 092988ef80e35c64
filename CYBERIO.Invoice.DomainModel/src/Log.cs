/*
 * One exception record from the app, with its message, stack trace and creation time.
 */
namespace CYBERIO.Invoice
{
	/// <summary>
	/// App端例外紀錄
	/// </summary>
	public class Log
	{
		public string Message { get; set; }
		public string StackTrace { get; set; }
		public DateTime CreateTime { get; set; }
	}
}
