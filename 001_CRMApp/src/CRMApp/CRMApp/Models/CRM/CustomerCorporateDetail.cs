/*
 * Plain data model for a corporate customer's details, with several fields typed object so any
 * value fits, plus a nested address object for the corporate address.
 */
namespace CRMApp.Models.CRM
{
    public class CustomerCorporateDetail
    {
        public int CustomerCorporateId { get; set; }
        public object OrganizationName { get; set; }
        public object IncorporationDate { get; set; }
        public string AddressId { get; set; }
        public object Email { get; set; }
        public string LandLine { get; set; }
        public string NoOfEmployees { get; set; }
        public object GSTNo { get; set; }
        public object PANNo { get; set; }
        public Address objCorporateAddress { get; set; }
    }
}
