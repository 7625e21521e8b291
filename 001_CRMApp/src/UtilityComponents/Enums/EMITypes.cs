/*
 * Installment method: Fixed is 1 and displays as Flat, while Diminishing is 2 with no description.
 */
using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    public enum EMITypes
    {
        [Description("Flat")]
        Fixed = 1,
        Diminishing
    }
}
