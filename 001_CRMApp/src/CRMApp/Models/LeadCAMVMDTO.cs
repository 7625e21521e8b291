/*
 * Wraps one lead's CAM data: ids tying it to a lead detail and task, plus a data object that holds
 * five alternative CAM shapes.
 */
namespace CRMApp.Models.CRM
{
    public class LeadDetailCAMVMDTO
    {
        public int LeadDetailCAMId { get; set; }
        public int LeadDetailId { get; set; }
        public int TaskDataId { get; set; }
        /// <summary>
        /// Has the same type as its owner, so instances can nest; the chain ends where this is
        /// null.
        /// </summary>
        public LeadDetailCAMVMDTO objLeadDetailCAM { get; set; }
        public LeadDetailCAMDataDTO objLeadDetailCAMDataDTO { get; set; }
    }

    /// <summary>
    /// Five separate slots with no rule here on how many are filled.
    /// </summary>
    public class LeadDetailCAMDataDTO
    {
        public CAMServiceDTO objCAMServiceDTO { get; set; }
        public CAMLiveStockDTO objCAMLiveStockDTO { get; set; }
        public CAMManufacturingDTO objCAMManufacturingDTO { get; set; }
        public CAMKiranaDTO objCAMKiranaDTO { get; set; }
        public CAMTradingDTO objCAMTradingDTO { get; set; }
    }
}
