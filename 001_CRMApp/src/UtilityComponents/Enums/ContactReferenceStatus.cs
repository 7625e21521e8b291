/*
 * Contact reference record state, stored as 0 for Active and 1 for Deleted.
 */
namespace CRMApp.UtilityComponents
{
    public enum ContactReferenceStatus
    {
        Active = 0,
        Deleted = 1
    }
}
