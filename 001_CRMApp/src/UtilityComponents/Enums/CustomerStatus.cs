/*
 * Customer record state. PendingForApproval is an alias that shares the value 2 with
 * PendingApproval.
 */
namespace CRMApp.UtilityComponents
{
    public enum CustomerStatus
    {
        Active = 0,
        Deleted = 1,
        PendingApproval = 2,
        Repair = 3,
        PendingForApproval = PendingApproval
    }
}
