/*
 * Numeric codes for lead detail references and status, verification, blood relations, mandatory
 * documents and insurance company status. Status numbering differs between types: lead detail
 * Active is 1 and Delete 2, while insurance company Active is 0 and Deleted 1.
 */
using System.ComponentModel;

namespace CRMApp.Models.CRM
{
    public enum enumLeadDetailReference
    {
        Buyer = 1,
        Supplier = 2,
        Personal = 3
    }
    public enum enumLeadDetailStatus
    {
        Active = 1,
        Delete = 2
    }
    public enum enumVerification
    {
        [Description("Verified")] Verified = 1,
        [Description("Not Verified")] NotVerified = 2
    }
    public enum enumBloodRelations
    {
        Husband = 1,
        [Description("Wife")] wife = 2
    }
    public enum IsDocumentMandatory
    {
        No = 0,
        Yes = 1
    }
    public enum InsuranceCompanyStatus
    {
        Active = 0,
        Deleted = 1
    }
}
