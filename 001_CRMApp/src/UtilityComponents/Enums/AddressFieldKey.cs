/*
 * Numbered keys for the parts of an address, from 0 to 7.
 */
namespace CRMApp.UtilityComponents
{
    public enum AddressFieldKey
    {
        MainAddress = 0,
        Area = 1,
        Town = 2,
        POBox = 3,
        State = 4,
        Landmark = 5,
        PoliceStation = 6,
        Country = 7
    }
}
