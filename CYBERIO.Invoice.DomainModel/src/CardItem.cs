/*
 * A plain record of one carrier: its type code, type name, ID and name.
 */
namespace CYBERIO.Invoice
{
	/// <summary>
	/// 載具
	/// </summary>
	public class CardItem
	{
		public string CarrierType { get; set; }
		public string CarrierTypeName { get; set; }
		public string CarrierId2 { get; set; }
		public string CarrierName { get; set; }
	}
}
