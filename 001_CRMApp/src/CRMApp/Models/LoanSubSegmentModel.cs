/*
 * A sub-segment name under one sub-loan-type enum value, scoped to an organization, with status
 * and an error message slot.
 */
namespace CRMApp.Models.CRM
{
    public class LoanSubSegment
    {
        public int SubSegmentId { get; set; }
        public CRMApp.UtilityComponents.EnumSubLoanTypes Segment { get; set; }
        public string SubSegment { get; set; }
        public CRMApp.UtilityComponents.SubSegmentStatus StatusId { get; set; }
        public int OrganizationId { get; set; }
        public string ErrorMessage { get; set; }
    }
}
