/*
 * Supported countries, with INDIA at 0 and the rest counting up to SENEGAL at 4.
 */
namespace CRMApp.UtilityComponents
{
    public enum Countries
    {
        INDIA = 0,
        TANZANIA,
        PHILIPPINES,
        NIGERIA,
        SENEGAL
    }
}
