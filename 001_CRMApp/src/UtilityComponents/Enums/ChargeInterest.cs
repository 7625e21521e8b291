/*
 * Yes or no on charging interest, stored as 1 and 2, so 0 names no member.
 */
namespace CRMApp.UtilityComponents
{
    public enum ChargeInterest
    {
        Yes = 1,
        No = 2
    }
}
