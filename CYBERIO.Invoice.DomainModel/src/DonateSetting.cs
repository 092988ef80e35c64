/*
 * A plain record of one donation target: its code, short name and full name.
 */
namespace CYBERIO.Invoice
{
	/// <summary>
	/// 捐贈設定
	/// </summary>
	public class DonateSetting
	{
		public string DonationCode { get; set; }
		public string DonationName { get; set; }
		public string FullDonationName { get; set; }
	}
}
