/*
 * Links a product type, loan type and loan segment within an organization to a question set
 * identifier.
 */
namespace CRMApp.Models.FI
{
    public class Enquirysetting
    {
        public int EnquirySettingId { get; set; }
        public int ProductTypeId { get; set; }
        public int LoanTypeId { get; set; }
        public int LoanSegmentId { get; set; }
        public int QuestionSetId { get; set; }
        public int OrganizationId { get; set; }
    }
}
