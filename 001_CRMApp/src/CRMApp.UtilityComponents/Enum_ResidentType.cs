/*
 * Declares five residence kinds numbered 0 to 4, with Own as the default 0.
 */
namespace CRMApp.UtilityComponents
{
    public enum ResidentType
    {
        Own,
        Rented,
        Leased,
        Parental,
        Anscestral,
    }
}
