/*
 * Document menu entries reusing the values of the MenuAccess members beside them.
 */
namespace CRMApp.UtilityComponents
{
    public enum SourceCloudMenus
    {
        UploadDocuments = MenuAccess.UploadDocuments,
        ApproveDocuments = MenuAccess.ApproveDocumentTask
    }
}
