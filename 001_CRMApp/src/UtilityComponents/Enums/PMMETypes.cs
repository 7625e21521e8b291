using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Occupancy kinds, with OwnerOccupied at 1 and SingleTenant implicitly at 2, each with display
    /// text.
    /// </summary>
    public enum PMMETypes
    {
        [Description("Owner Occupied")]
        OwnerOccupied = 1,
        [Description("Single Tenant")]
        SingleTenant
    }
}
