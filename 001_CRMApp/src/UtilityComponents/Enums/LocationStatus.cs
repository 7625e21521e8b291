namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Location record state, stored as 0 for Active and 1 for Deleted.
    /// </summary>
    public enum LocationStatus
    {
        Active = 0,
        Deleted = 1
    }
}
