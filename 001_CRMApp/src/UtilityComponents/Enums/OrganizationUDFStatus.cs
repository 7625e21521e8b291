/*
 * Defines two status values, Active as 0 and Deleted as 1, for organization UDF entries.
 */
namespace CRMApp.UtilityComponents
{
    public enum OrganizationUDFStatus
    {
        Active = 0,
        Deleted = 1
    }
}
