/*
 * Finance record lifecycle, explicitly numbered from Open at 0 to Settled at 5, each with display
 * text. PendingApprovals displays as Pending Approvals.
 */
using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    public enum FinanceStatus
    {
        [Description("Open")]Open = 0,
        [Description("Completed")]Completed = 1,
        [Description("Deleted")]Deleted = 2,
        [Description("Pending Approvals")]PendingApprovals = 3,
        [Description("Rejected")]Rejected =4,
        [Description("Settled")]Settled =5
    }
}
