/*
 * Declares two status values, Active as 0 and Deleted as 1.
 */
namespace CRMApp.UtilityComponents
{
    public enum UDFStatus
    {
        Active,
        Deleted
    }
}
