/*
 * Constitution of a business, explicitly numbered from 1 to 4.
 */
namespace CRMApp.UtilityComponents
{
    public enum EnumConstitution
    {
        PartnershipFirm = 1,
        Individual = 2,
        PublicLtd = 3,
        PvtLtd = 4
    }
}
