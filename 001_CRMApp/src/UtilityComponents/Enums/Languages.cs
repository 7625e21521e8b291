/*
 * Languages, explicitly numbered from English at 0 to Marathi at 9.
 */
namespace CRMApp.UtilityComponents
{
    public enum Languages
    {
        English = 0,
        Hindi = 1,
        Telugu = 2,
        Tamil = 3,
        Kannada = 4,
        Gujarati = 5,
        Assamese = 6,
        Punjabi = 7,
        Swahili =8,
        Marathi = 9
    }
}
