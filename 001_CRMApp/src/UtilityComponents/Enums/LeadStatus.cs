using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Lead workflow states, explicitly numbered 0 to 9, with Delete set apart at 99. Because the
    /// numbers are explicit, reordering members leaves the stored values unchanged.
    /// </summary>
    public enum LeadStatus
    {
        [Description("Active")] Active = 0,
        [Description("Pending for Approval")] PendingApprovals = 1,
        [Description("Rejected")] Rejected = 2,
        [Description("Draft")] Draft = 3,
        [Description("Closed")] Closed = 4,
        /// <summary>
        /// Repair displays as Under Repair. BSPDraft (6) and BSPRepair (7) are distinct values from
        /// Draft (3) and Repair (5).
        /// </summary>
        [Description("Under Repair")] Repair = 5,
        [Description("BSP Draft")] BSPDraft = 6,
        [Description("BSP Repair")] BSPRepair = 7,
        [Description("Waiting")] Waiting = 8,
        [Description("Waiting For Documentation")] WaitingForDocumentation = 9,
        [Description("Delete")] Delete = 99
    }
}
