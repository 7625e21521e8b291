using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Loan products numbered 0 to 6, from PersonalLoan to NonInstallmentLoan. MFILoan is 2 and
    /// displays as MF Loan, so its display text differs from the member name.
    /// </summary>
    public enum LoanTypes
    {
        [Description("Personal Loan")] PersonalLoan = 0,
        [Description("Vehicle Loan")] VehicleLoan,
        [Description("MF Loan")] MFILoan,
        [Description("Property Loan")] PropertyLoan,
        [Description("Business Loan")] BusinessLoan,
        [Description("Gold Loan")] GoldLoan,
        [Description("Non Installment Loan")] NonInstallmentLoan
    }
}
