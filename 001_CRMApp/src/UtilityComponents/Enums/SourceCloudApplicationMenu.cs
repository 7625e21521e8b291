/*
 * Menu entries that reuse the values of the MenuAccess members named beside them.
 */
namespace CRMApp.UtilityComponents
{
    public enum SourceCloudApplicationMenu
    {
        LeadManagement = MenuAccess.LeadApprovalTask,
        Documentupload = MenuAccess.BulkDocumentTasks
    }
}
