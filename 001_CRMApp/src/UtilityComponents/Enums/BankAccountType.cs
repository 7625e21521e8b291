/*
 * Lists six kinds of bank account, numbered implicitly from SavingsAccount at 0 to
 * CashCreditAccount at 5, each with display text that reflection can read from its
 * DescriptionAttribute.
 */
using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    public enum BankAccountType
    {
        [Description("Savings Account")] SavingsAccount,
        [Description("Current Account")] CurrentAccount,
        [Description("Recurring Deposit Account")] RecurringDepositAccount,
        [Description("Fixed Deposit Account")] FixedDepositAccount,
        [Description("Overdraft Account")] OverdraftAccount,
        [Description("Cash Credit Account")] CashCreditAccount


    }
}
