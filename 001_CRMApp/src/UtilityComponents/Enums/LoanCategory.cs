using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Loan category numbered 0 to 2: General, PSL, Others.
    /// </summary>
    public enum LoanCategory
    {
        [Description("General")] General,
        [Description("PSL")] PSL,
        [Description("Others")] Others
    }
}
