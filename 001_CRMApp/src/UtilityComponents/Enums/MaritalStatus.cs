namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Marital status, explicitly numbered from Single at 0 to Widowed at 3.
    /// </summary>
    public enum MaritalStatus
    {
        Single = 0,
        Married = 1,
        Divorced = 2,
        Widowed = 3
    }
}
