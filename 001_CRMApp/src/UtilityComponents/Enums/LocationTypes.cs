namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Location setting, with Urban at 1 and Rural at 2.
    /// </summary>
    public enum LocationTypes
    {
        Urban = 1,
        Rural = 2
    }
}
