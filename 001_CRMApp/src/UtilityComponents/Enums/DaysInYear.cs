/*
 * Day-count basis. The numeric values are 0 to 2, and the day counts themselves appear only in the
 * descriptions.
 */
using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    public enum DaysInYear
    {
        [Description("365")] ThreeSixtyFive,
        [Description("360")] ThreeSixty,
        [Description("364")] ThreeSixtyFour
    }
}
