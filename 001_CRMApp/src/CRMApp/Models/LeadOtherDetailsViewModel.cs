/*
 * Ties a lead detail id to its EntityUDF data and a flag marking submission.
 */
namespace CRMApp.Models.CRM
{
    public class LeadOtherDetailsViewModel
    {
        public int LeadDetailId { get; set; }
        public EntityUDF entityUDF { get; set; }
        public bool isSubmit { get; set; }
    }
}
