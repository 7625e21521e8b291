/*
 * Enquiry record state: Active 0, Deleted 1, Rejected 2.
 */
namespace CRMApp.UtilityComponents
{
    public enum EnquiriesStatus
    {
        Active = 0,
        Deleted = 1,
        Rejected = 2
    }
}
