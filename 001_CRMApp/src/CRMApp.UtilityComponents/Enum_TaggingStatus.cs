/*
 * Declares two tagging status values, Active as 0 and Deleted as 1.
 */
namespace CRMApp.UtilityComponents
{
    public enum TaggingStatus
    {
        Active,
        Deleted
    }
}
