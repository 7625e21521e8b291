/*
 * Weekdays from Sunday at 0 to Saturday at 6, the same order as System.DayOfWeek.
 */
namespace CRMApp.UtilityComponents
{
    public enum Days
    {
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday
    }
}
