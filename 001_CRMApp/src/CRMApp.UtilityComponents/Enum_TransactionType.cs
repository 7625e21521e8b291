/*
 * Declares Debit as 0, displayed as "Receipt", and Credit as 1, displayed as "Payment".
 */
using System.ComponentModel;
namespace CRMApp.UtilityComponents
{
    public enum TransactionType
    {
        [Description("Receipt")]
        Debit = 0,
        [Description("Payment")]
        Credit = 1,
    }
}
