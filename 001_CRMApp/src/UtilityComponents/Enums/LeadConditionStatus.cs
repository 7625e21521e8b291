/*
 * Lead temperature, with Hot at 0 and Cold at 1.
 */
namespace CRMApp.UtilityComponents
{
    public enum LeadConditionStatus
    {
        Hot = 0,
        Cold,
    }
}
