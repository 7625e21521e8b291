/*
 * Centre state: Delete sits apart at 99, away from Active 0 and PendingApproval 1.
 */
namespace CRMApp.UtilityComponents
{
    public enum CentreStatus
    {
        Active = 0,
        PendingApproval = 1,
        Delete = 99
    }
}
