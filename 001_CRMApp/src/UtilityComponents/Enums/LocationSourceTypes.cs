namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Where a location came from: Mobile 0, Web 1, and Unknown set apart at 99.
    /// </summary>
    public enum LocationSourceTypes
    {
        Mobile = 0,
        Web,
        Unknown = 99
    }
}
