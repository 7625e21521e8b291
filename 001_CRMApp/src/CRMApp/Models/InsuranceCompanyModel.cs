/*
 * One insurance company record for an organization: status, branch, contact details, an optional
 * address and six optional per-loan-type categorization values.
 */
namespace CRMApp.Models.CRM
{
    public class InsuranceCompany
    {
        public int InsuranceCompanyId { get; set; }
        public string InsuranceCompanyName { get; set; }
        public InsuranceCompanyStatus StatusId { get; set; }
        public int OrganizationId { get; set; }
        public string Branch { get; set; }
        /// <summary>
        /// AddressId and the Address object are stored independently; nothing here keeps the id
        /// matching the object.
        /// </summary>
        public int? AddressId { get; set; }
        /// <summary>
        /// Stored as a long, so any leading zeros of the number are lost.
        /// </summary>
        public long ContactNumber { get; set; }
        public string IRDACode { get; set; }
        public string PointOfContactDetails { get; set; }
        public CRMApp.Models.CRM.Address Address { get; set; }
        public string GSTNNumber { get; set; }
        /// <summary>
        /// Each categorization is a nullable int, so a company can leave any loan type
        /// uncategorized.
        /// </summary>
        public int? VehicleLoanCategorization { get; set; }
        public int? PersonalLoanCategorization { get; set; }
        public int? PropertyLoanCategorization { get; set; }
        public int? BusinessLoanCategorization { get; set; }
        public int? MFILoanCategorization { get; set; }
        public int? GoldLoanCategorization { get; set; }
    }
}
