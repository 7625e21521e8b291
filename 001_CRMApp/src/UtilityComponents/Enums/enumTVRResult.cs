/*
 * Result of a TVR check: 1 is Positive and 2 is Negative.
 */
namespace CRMApp.UtilityComponents
{
    public enum enumTVRResult
    {
        Positive = 1,
        Negative = 2
    }
}
