/*
 * Business premise tenure: Owned is 1 and Rented is 2.
 */
namespace CRMApp.UtilityComponents
{
    public enum EnumBusinessPremise
    {
        Owned = 1,
        Rented = 2
    }
}
