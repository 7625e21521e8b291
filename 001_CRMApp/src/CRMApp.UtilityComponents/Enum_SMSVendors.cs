/*
 * Declares three SMS vendor choices numbered 0 to 2, the last being Custom.
 */
namespace CRMApp.UtilityComponents
{
    public enum SMSVendors
    {
        AllCloud,
        TextLocal,
        Custom,
    }
}
