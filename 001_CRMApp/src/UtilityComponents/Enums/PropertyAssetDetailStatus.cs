namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Property asset detail record state, stored as 0 for Active and 1 for Deleted.
    /// </summary>
    public enum PropertyAssetDetailStatus
    {
        Active = 0,
        Deleted = 1
    }
}
