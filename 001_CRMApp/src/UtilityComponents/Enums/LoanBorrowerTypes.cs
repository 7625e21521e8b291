namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Borrower role on a loan, with Customer at 0 and Guarantor at 1.
    /// </summary>
    public enum LoanBorrowerTypes
    {
        Customer = 0,
        Guarantor
    }
}
