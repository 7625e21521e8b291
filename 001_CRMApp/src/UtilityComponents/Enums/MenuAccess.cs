namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Menu entries with explicit consecutive values from Contacts at 26 to Enquiry at 49, with no
    /// gaps. Reordering members leaves their numbers unchanged, and a member appended without a
    /// value would take 50.
    /// </summary>
    public enum MenuAccess
    {
        Contacts = 26,
        AddContact = 27,
        Search = 28,
        SearchContact = 29,
        ViewContact = 30,
        MakeLead = 31,
        ScanAadhar =32,
        Leads = 33,
        LeadSearch = 34,
        ViewLead = 35,
        MakeLeadDraft = 36,
        FI = 37,
        MakeFI = 38,
        Approve = 39,
        DashBoard = 40,
        TasksCount = 41,
        EMICalculator = 42,
        ApprovalTasks = 43,
        LeadApprovalTask = 44,
        BulkDocumentTasks=45,
        UploadDocuments=46,
        ApproveDocumentTask=47,
        Collections=48,
        Enquiry=49
    }
}
