/*
 * Holds the organisation name, user name, role and mobile number as plain values.
 */
namespace CRMApp.Models
{
    public class PreferenceModel
    {
        public string OrgName { get; set; }
        public string Name { get; set; }
        public string UserRole { get; set; }
        public long MobileNo { get; set; }
    }
}
