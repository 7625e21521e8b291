/*
 * Toast length choice; with no values given, Short is 0 and NotShort is 1.
 */
namespace CRMApp.UtilityComponents
{
    public enum ToastType
    {
        Short,
        NotShort
    }
}
