/*
 * A service-layer exception whose only constructor takes a message and an inner exception.
 */
namespace CYBERIO.Invoice
{
	/// <summary>
	/// 服務層錯誤
	/// </summary>
	public class Error : Exception
	{
		public Error(string message, Exception inner) : base(message, inner) { }
	}
}
