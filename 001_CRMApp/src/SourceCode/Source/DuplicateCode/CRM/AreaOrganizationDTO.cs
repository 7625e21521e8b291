/*
 * Carries an area's name, ward, town and state, together with the identifier and name of its post
 * office.
 */
namespace CRMApp.Models.CRM
{
    public class AreaOrganizationDTO
    {
        public string AreaName { get; set; }
        public string Ward { get; set; }
        public string Town { get; set; }
        public string State { get; set; }
        public int PostOfficeId { get; set; }
        public string PostOfficeName { get; set; }                
    }
}
