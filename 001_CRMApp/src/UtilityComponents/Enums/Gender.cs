/*
 * Gender, stored as Male 0, Female 1 and Transgender 2.
 */
namespace CRMApp.UtilityComponents
{
    public enum Gender
    {
        Male = 0,
        Female = 1,
        Transgender = 2
    }
}
