/*
 * Response holding the MembershipCard entries returned by a member-card list request.
 */
using System.Collections.Generic;

namespace CYBERIO.Invoice
{
	public class GetMemberCardListResp
	{
		/// <summary>
		/// 會員資訊
		/// </summary>
		public List<MembershipCard> MembershipCards { get; set; }
	}
	
}
