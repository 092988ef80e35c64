/*
 * One prize-claim location, with its city, district, zone, store name, phone, address and service
 * hours. Latitude and Longitude are nullable, so a location can have no coordinates.
 */
namespace CYBERIO.Invoice
{
	/// <summary>
	/// 領獎地點
	/// </summary>
	public class LocationData
	{
		public string CityName { get; set; }
		public string DistName { get; set; }
		public string ZoneName { get; set; }
		public string StoreName { get; set; }
		public string StoreTel { get; set; }
		public string Address { get; set; }
		public string ServiceTime { get; set; }
		public double? Latitude { get; set; }
		public double? Longitude { get; set; }
	}
}
