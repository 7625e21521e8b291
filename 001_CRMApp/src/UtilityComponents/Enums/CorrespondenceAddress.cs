/*
 * Address that receives correspondence: PresentAddress is 1 and PermanentAddress is implicitly 2.
 */
using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    public enum CorrespondenceAddress
    {
        [Description("Present Address")] PresentAddress = 1,
        [Description("Permanent Address")] PermanentAddress
    }
}
