/*
 * Address purpose: Business follows Mailing implicitly as 2, and Others is fixed at 3.
 */
namespace CRMApp.UtilityComponents
{
    public enum BusinessAddressTypes
    {
        Mailing = 1,
        Business,
        Others = 3
    }
}
