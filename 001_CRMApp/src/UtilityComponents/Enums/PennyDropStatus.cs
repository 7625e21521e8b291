namespace CRMApp.UtilityComponents
{
    public enum PennyDropStatus
    {
        Enable = 0,
        Disable = 1
    }
}
