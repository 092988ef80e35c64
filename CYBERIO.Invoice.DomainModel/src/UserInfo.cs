using System;

namespace CYBERIO.Invoice
{
	/// <summary>
	/// The three backup times are nullable and stay null until the matching action sets them.
	/// LastPrizeInfo and CheckPrizeFlag are strings, kept as received and not parsed.
	/// Newtonsoft.Json writes UserImage as Base64 text, so the serialized profile grows with the
	/// image size.
	/// </summary>
	public class UserInfo 
    {
		/// <summary>
		/// 手機號碼
		/// </summary>
		public string Mobile { get; set; }
		/// <summary>
		/// 個人照片
		/// </summary>
		public byte[] UserImage { get; set; }
		/// <summary>
		/// 姓名
		/// </summary>
		public string UserName { get; set; }
		/// <summary>
		/// AppUserToken
		/// </summary>
		public string UserToken { get; set; }

		/// <summary>
		/// 手機條碼(電信載具)
		/// </summary>
		public virtual string MobileBarcode { get; set; }
		/// <summary>
		/// 電子郵件
		/// </summary>
		public string Email { get; set; }
		/// <summary>
		/// 推播Token
		/// </summary>
		public string PushToken { get; set; }
		/// <summary>
		/// 領獎戶身分類別
		/// </summary>
		public string IdType { get; set; }
		/// <summary>
		/// 中獎統一發票號碼
		/// </summary>
		public string Id { get; set; }
		/// <summary>
		/// 出生日
		/// </summary>
		public DateTime? Brithday { get; set; }
		/// <summary>
		/// 統一編號領取日
		/// </summary>
		public DateTime? IdDate { get; set; }
		/// <summary>
		/// 領獎兌償地點(領現金)銀行代碼
		/// </summary>
		public string BankId { get; set; }
		/// <summary>
		/// 領獎兌償地點(領現金)銀行代碼
		/// </summary>
		public string BankCode { get; set; }
		/// <summary>
		/// 銀行名稱
		/// </summary>
		public string BankName { get; set; }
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
		public string IcSeqNum { get; set; }
		/// <summary>
		/// 個人檔案備份還原時間 (備份還原上傳後更新日期)
		/// </summary>
		public DateTime? BackupRestoreTime { get; set; }
		/// <summary>
		/// 個人檔案上傳時間 (備份檔案上傳後更新日期)
		/// </summary>
		public DateTime? BackupTime { get; set; }
		/// <summary>
		/// 個人檔案刪除時間 (備份檔案刪除後更新日期)
		/// </summary>
		public DateTime? BackupDeleteTime { get; set; }
		/// <summary>
		/// 最後中獎時間
		/// </summary>
		public string LastPrizeInfo { get; set; }
		/// <summary>
		/// 對獎狀態
		/// </summary>
		public string CheckPrizeFlag { get; set; }
	}
}
