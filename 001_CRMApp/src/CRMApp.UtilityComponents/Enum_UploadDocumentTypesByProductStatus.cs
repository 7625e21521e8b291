/*
 * Declares two status values, Active as 0 and Delete as 1.
 */
namespace CRMApp.UtilityComponents
{
    public enum UploadDocumentTypesByProductStatus
    {
        Active,
        Delete
    }
}
