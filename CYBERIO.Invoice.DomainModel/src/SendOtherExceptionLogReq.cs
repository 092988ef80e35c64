using System;

namespace CYBERIO.Invoice
{
	/// <summary>
	/// Exception holds text, not an Exception object, so only a string is sent.
	/// </summary>
	public class SendOtherExceptionLogReq
	{
		/// <summary>
		/// 排程名稱
		/// </summary>
		public string JobName { get; set; }
		/// <summary>
		/// API名稱
		/// </summary>
		public string ApiName { get; set; }
		/// <summary>
		/// 回覆碼
		/// </summary>
		public string ReturnCode { get; set; }
		/// <summary>
		/// 回覆說明
		/// </summary>
		public string Message { get; set; }
		/// <summary>
		/// 錯誤訊息
		/// </summary>
		public string Exception { get; set; }
	}
}
