using System;
using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Installment frequency, from Monthly at 0 (no description) through Days15 at 7 and Days10 at
    /// 8 to Yearly at 9. ByMonthly displays as Bi-Monthly and Quaterly displays as Quarterly.
    /// </summary>
    public enum InstallmentTypes
    {
        Monthly = 0,
        [Description("Bi-Monthly")] ByMonthly,
        [Description("Quarterly")] Quaterly,
        [Description("Half Yearly")] HalfYearly,
        [Description("Weekly")] Weekly,
        [Description("Bi Weekly")] BiWeekly,
        [Description("Daily")] Daily,
        [Description("15Days")] Days15,
        [Description("10Days")] Days10,
        [Description("Yearly")] Yearly
    }
}
