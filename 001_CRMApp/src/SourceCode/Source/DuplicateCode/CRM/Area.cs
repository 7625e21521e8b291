/*
 * Holds one area record: its name, town, pincode and state, with numeric status and country
 * identifiers.
 */
using CRMApp.UtilityComponents;
namespace CRMApp.Models.CRM
{
	public class Area
	{
		public int AreaId { get; set; }
		public string AreaName { get; set; }
		public string Town { get; set; }
		public int Pincode { get; set; }
		public string State { get; set; }
		public int StatusId { get; set; }
		public int CountryId { get; set; }
	}
}
