using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Calendar months from JAN at 1 to DEC at 12, so each value lines up with DateTime.Month. Each
    /// description repeats the member name.
    /// </summary>
    public enum Months
    {
        [Description("JAN")]
        JAN = 1,
        [Description("FEB")]
        FEB,
        [Description("MAR")]
        MAR,
        [Description("APR")]
        APR,
        [Description("MAY")]
        MAY,
        [Description("JUN")]
        JUN,
        [Description("JUL")]
        JUL,
        [Description("AUG")]
        AUG,
        [Description("SEP")]
        SEP,
        [Description("OCT")]
        OCT,
        [Description("NOV")]
        NOV,
        [Description("DEC")]
        DEC
    }
}
