namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// A customer's position on a loan, from Primary at 0 to Eleven at 10, so each name is one
    /// above its value.
    /// </summary>
    public enum LoanCustomerOrderTypes
    {
        Primary = 0,
        Secondary,
        Third,
        Fourth,
        Five,
        Six,
        Seven,
        Eight,
        Nine,
        Ten,
        Eleven
    }
}
