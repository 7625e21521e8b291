/*
 * Holds one lead's core loan figures beside an error text, with the detail record nested inside an
 * outer object so that one result carries both.
 */
using Newtonsoft.Json;

namespace CRMApp.Models.CRM
{
    public class LeadOtherDetailsModel
    {
        public ObjLeadDetail objLeadDetail { get; set; }
        public string ErrorMessage { get; set; }

    }
    public class ObjLeadDetail
    {

        public int LeadDetailId { get; set; }
        public int ProductTypeId { get; set; }
        public int AssetDetailId { get; set; }
        public int LoanTypeId { get; set; }
        public int LoanCategoryId { get; set; }
        public double LoanAmount { get; set; }
        public int LoanTenure { get; set; }
        public int LeadOwnerId { get; set; }
        /// <summary>
        /// LeadSourceId and LoanSegmentId are nullable, so a missing source or segment stays null
        /// rather than zero, while LeadSourceDetailId cannot be null.
        /// </summary>
        public int? LeadSourceId { get; set; }
        public int LeadSourceDetailId { get; set; }
        public int? LoanSegmentId { get; set; }
    }


}
