/*
 * Declares seven property status values numbered 1 to 7, so 0, the default of an unset field,
 * names none of them; four members carry spaced Description text.
 */
using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    public enum PropertyStatus
    {
        [Description("Under Construction")]
        UnderConstruction = 1,
        Old,
        New,
        [Description("Mortagage Equitable")]
        Mortagage_Equitable,
        [Description("Mortagage Registered")]
        Mortagage_Registered,
        [Description("Cultivated Land")]
        Cultivated_Land,
        Resale,
    }
}
