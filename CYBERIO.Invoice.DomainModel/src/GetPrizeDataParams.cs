/*
 * Arguments for fetching prize data: a connection-check flag, the user and the invoice period.
 */
namespace CYBERIO.Invoice
{
	/// <summary>
	/// 取得開獎資料參數
	/// </summary>
	public class GetPrizeDataParams
	{
		public bool ChkConnect { get; set; }
		public UserInfo UserInfo { get; set; }
		public string InvPeriod { get; set; }
	}
}
