/*
 * Yes or no flag for an asset, stored as 1 and 2.
 */
namespace CRMApp.UtilityComponents
{
    public enum EnumAssetYesOrNo
    {
        Yes = 1,
        No = 2
    }
}
