/*
 * A loan-purpose name scoped to an organization, with status and an error message slot.
 */
namespace CRMApp.Models.CRM
{
    public class PurposeOfLoan
    {
        public int PurposeOfLoanId { get; set; }
        public string PurposeOfLoanName { get; set; }
        public UtilityComponents.POLStatus StatusId { get; set; }
        public int OrganizationId { get; set; }
        public string ErrorMessage { get; set; }
    }

}
