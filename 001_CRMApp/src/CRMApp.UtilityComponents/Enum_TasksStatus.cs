/*
 * Declares five task states pinned explicitly at 0 to 4, each with Description text equal to its
 * name; Pending is the default value.
 */
namespace CRMApp.UtilityComponents
{
    public enum TasksStatus
    {
        [System.ComponentModel.Description("Pending")]
        Pending = 0,
        [System.ComponentModel.Description("Completed")]
        Completed = 1,
        [System.ComponentModel.Description("Rejected")]
        Rejected = 2,
        [System.ComponentModel.Description("Repair")]
        Repair = 3,
        [System.ComponentModel.Description("Deleted")]
        Deleted = 4
    }
}
