namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Penny drop setting record state, stored as 0 for Active and 1 for Deleted.
    /// </summary>
    public enum PennyDropSettingStatus
    {
        Active = 0,
        Deleted = 1
    }
}
