/*
 * Area classes numbered 1 to 3; Description gives SemiUrban as "Semi Urban".
 */
using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    public enum AreaType
    {
        [Description("Urban")] Urban = 1,
        [Description("Semi Urban")] SemiUrban = 2,
        [Description("Rural")] Rural = 3
    }
}
