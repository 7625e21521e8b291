/*
 * Links one property asset detail, which starts null, to a lead detail id.
 */
namespace CRMApp.Models.CRM
{
    public class PropertyLoanAssetModel
    {
        public PropertyAssetDetail objPropertyAssetDetail { get; set; }
        public int LeadDetailId { get; set; }
    }
}
