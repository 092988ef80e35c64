/*
 * Home-page payload: notification flags, donation targets, banners, notify items and several
 * string switches and messages. Nothing initialises the three lists, so each stays null until it
 * is assigned.
 */
namespace CYBERIO.Invoice
{
	/// <summary>
	/// 首頁資料
	/// </summary>
	public class MainData
	{
		public bool IsNotifyNew { get; set; }
		public bool AwardNotify { get; set; }
		public bool CustomerServiceUpdate { get; set; }
		public List<DonateSetting> DonateItems { get; set; }
		public string QRCodeSwitch { get; set; }
		public string ErrShowFlag { get; set; }
		public string ErrShowMsg { get; set; }
		public string IPhoneDeviceModels { get; set; }
		public string Error6610 { get; set; }
		public string Error6611 { get; set; }
		public string Error6612 { get; set; }
		public string Error6613 { get; set; }
		public string ChkCarrierInvFrequency { get; set; }
		public string ReChkQrcode { get; set; }
		public string ChkPrizePublish { get; set; }
		public List<NotifyItem> NotifyItems { get; set; }
		public List<Banner> Banners { get; set; }
	}
}
