/*
 * Declares two request kinds, Manual as 0 and Automatic as 1.
 */
namespace CRMApp.UtilityComponents
{
    public enum RequestTypes
    {
        Manual,
        Automatic,
    }
}
