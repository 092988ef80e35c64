/*
 * Request carrying the last prize-data query time as a nullable DateTime.
 */
using System;

namespace CYBERIO.Invoice
{
	public class GetPrizeDataReq
	{
		/// <summary>
		/// 上次查詢時間
		/// </summary>
		public DateTime? LastUpdateTime { get; set; }
	}
}
