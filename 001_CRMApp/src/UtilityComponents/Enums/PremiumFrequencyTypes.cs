using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Premium frequency from Monthly at 1 to Annual at 4. Only HalfYearly has a description.
    /// </summary>
    public enum PremiumFrequencyTypes
    {
        Monthly = 1,
        Quarterly,
        [Description("Half Yearly")] HalfYearly,
        Annual
    }
}
