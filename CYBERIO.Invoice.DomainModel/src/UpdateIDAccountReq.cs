using System;
using System.ComponentModel.DataAnnotations;

namespace CYBERIO.Invoice
{
	/// <summary>
	/// IDType is a string code "1", "2" or "3", not IdentityTypes. Birthday is nullable because it
	/// is left empty for legal persons. IDDate and StayDate stay null unless set.
	/// </summary>
	public class UpdateIDAccountReq
	{

		/// <summary>
		/// 身分別 1.自然人統一編號IDNO 2.營 利統一編號ID 3.居留證號號 APNO
		/// </summary>
		public string IDType { get; set; }

		/// <summary>
		/// 帳戶ID(自然人統一編號、營 利統一編號H或居留證號)
		/// </summary>
		public string ID { get; set; }

		/// <summary>
		/// 出生年月日: 中華民國民國年 YYYMMDD,若身分為法人免填
		/// </summary>
		public DateTime? Birthday { get; set; }

		/// <summary>
		/// 統一編號領取日
		/// </summary>
		public DateTime? IDDate { get; set; }

		/// <summary>
		/// 領獎兌償地點(領現金)銀行代碼(NULL)
		/// </summary>
		public string BankID { get; set; }

		/// <summary>
		/// 領獎兌償地點(領現金)銀行代碼
		/// </summary>
		public string BankCode { get; set; }

		/// <summary>
		/// 中獎發票領取人帳號
		/// </summary>
		public string BankAccount { get; set; }

		/// <summary>
		/// 居留證有效期限
		/// </summary>
		public DateTime? StayDate { get; set; }

		/// <summary>
		/// 悠遊卡號末碼序號
		/// </summary>
		public string ICSeqNum { get; set; }
	}
}
