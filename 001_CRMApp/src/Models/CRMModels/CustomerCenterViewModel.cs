/*
 * Carries a branch id, a center id and a proposed amount stored as decimal.
 */
namespace CRMApp.Models.CRM
{
    public class CustomerCenterViewModel
    {       
        public int BranchId { get; set; }
        public int CenterId { get; set; }
        public decimal ProposedAmount { get; set; }     
    }
}
