/*
 * Carries the inputs of a credit enquiry: the customers to check, loan type, a whole-number loan
 * amount, purpose, the bureau agency value, and the organization and workflow ids.
 */
using System.Collections.Generic;
using CRMApp.UtilityComponents;
namespace CRMApp.Models.CRM
{
    public class CreditEnquiryRequestModal
    {
        public int[] CustomerIds { get; set; }

        public LoanTypes LoanType { get; set; }

        public int LoanAmount { get; set; } 

        public string Purpose { get; set; }

        public CreditBureauAgencies EnquiryType { get; set; }

        public int OrganizationId { get; set; }

        public int WFDataId { get; set; }
        public List<CreditCheckCustomers> lstAgencyCustomers { get; set; }
    }
    public class CreditCheckCustomers
    {

    }
}
