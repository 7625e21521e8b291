/*
 * Yes or no flag, with Yes at 1, so No is implicitly 2.
 */
namespace CRMApp.UtilityComponents
{
    public enum ImpairmentReferenceTypes
    {
        Yes = 1,
        No 
    }
}
