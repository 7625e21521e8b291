/*
 * Form kinds, explicitly numbered from LeadOther at 0 to DisbursementSummary at 3.
 */
namespace CRMApp.UtilityComponents
{
    public enum FormTypes
    {
        LeadOther = 0,
        FinanceSummary = 1,
        VehicleSummary =2,
        DisbursementSummary =3
    }
}
