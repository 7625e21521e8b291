/*
 * Reproduction method: Natural 1, Artificial 2, NotApplicable 3.
 */
namespace CRMApp.UtilityComponents
{
    public enum EnumReprodType
    {
        Natural=1,
        Artificial=2,
        NotApplicable=3
    }
}
