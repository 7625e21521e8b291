/*
 * Three-way decision outcome: Positive 0, Negative 1, Inconclusive 2.
 */
namespace CRMApp.UtilityComponents
{
    public enum DecisionTypes
    {
        Positive = 0,
        Negative,
        Inconclusive
    }
}
