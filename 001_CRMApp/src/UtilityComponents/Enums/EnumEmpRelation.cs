/*
 * Family relation of an employee, explicitly numbered from 1 to 4.
 */
namespace CRMApp.UtilityComponents
{
    public enum EnumEmpRelation
    {
        Father = 1,
        Mother = 2,
        Children = 3,
        Spouse = 4
    }
}
