namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// One-time-password session state: Active 0, Expired 1, Verified 2, Deleted 99.
    /// </summary>
    public enum OTPSessionStatus
    {
        Active = 0,
        Expired = 1,
        Verified = 2,
        Deleted = 99
    }
}
