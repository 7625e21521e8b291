/*
 * Livestock feed kinds, each explicitly numbered from 1 to 10, with Others as the last value.
 */
namespace CRMApp.UtilityComponents
{
    public enum EnumFeedTypes
    {
        Alfalfahay=1,
        Maizecattlefeed = 2,
        PaddyStraws=3,
        Churi=4,
        RawCottonseeds=5,
        Khal=6,
        Wheatfodder=7,
        Harachara=8,
        Daliya=9,
        Others=10
    }
}
