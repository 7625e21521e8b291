/*
 * Additional income sources, each explicitly numbered from 1 to 5.
 */
namespace CRMApp.UtilityComponents
{
    public enum EnumAddIncomeSrc
    {
        GovEmployee =1,
        SalaryPvtEmployee=2,
        AgriIncome=3,
        OtherBusnsIncome=4,
        Others=5

    }
}
