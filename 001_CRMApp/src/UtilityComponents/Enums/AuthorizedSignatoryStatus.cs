/*
 * Authorized signatory status, with Active as 0 and Delete as 1.
 */
namespace CRMApp.UtilityComponents
{
    public enum AuthorizedSignatoryStatus
    {
        Active = 0,
        Delete = 1
    }
}
