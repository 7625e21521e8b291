namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Record state, stored as 0 for Active and 1 for Deleted.
    /// </summary>
    public enum POLStatus
    {
        Active = 0,
        Deleted = 1
    }
}
