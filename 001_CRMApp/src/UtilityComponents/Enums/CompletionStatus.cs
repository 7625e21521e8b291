/*
 * Construction completion level, with FullyConcrete at 1 and PartialConcrete implicitly at 2.
 */
using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    public enum CompletionStatus
    {
        [Description("Fully Concrete")]
        FullyConcrete = 1,
        [Description("Partial Concrete")]
        PartialConcrete
    }
}
