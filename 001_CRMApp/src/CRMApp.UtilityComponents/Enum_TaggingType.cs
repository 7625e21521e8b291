/*
 * Declares five tagging kinds numbered 0 to 4; only DepositInterest carries spaced Description
 * text.
 */
namespace CRMApp.UtilityComponents
{
    public enum TaggingType
    {
        Finance,
        [System.ComponentModel.Description("Deposit Interest")]
        DepositInterest,
        General,
        GST,
        FinanceReceipt
    }
}
