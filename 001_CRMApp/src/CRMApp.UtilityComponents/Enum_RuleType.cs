/*
 * Declares three rule kinds numbered 0 to 2, with Sequential as the default value.
 */
namespace CRMApp.UtilityComponents
{
    public enum RuleTypes
    {
        Sequential,
        Parallel,
        Anyone,
    }
}
