using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Industry sectors numbered 0 to 2, from Manufacturing to Trading.
    /// </summary>
    public enum IndustryTypes
    {
        [Description("Manufacturing")]
        Manufacturing,
        [Description("Servicing")]
        Servicing,
        [Description("Trading")]
        Trading
    }
}
