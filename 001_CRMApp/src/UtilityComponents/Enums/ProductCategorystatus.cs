namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Product category record state, stored as 0 for Active and 1 for Deleted.
    /// </summary>
    public enum ProductCategorystatus
    {
        Active = 0,
        Deleted = 1
    }
}
