using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Loan states with gaps in the numbering: 0, then 3, then 5 to 9. The values 1, 2 and 4 name
    /// no member.
    /// </summary>
    public enum LoanStateForPL
    {
        Unsecured = 0,
        [Description("Top-Up Loan")] TopUp = 3,
        Secured = 5,
        GreenChannel = 6,
        DirectChannel = 7,
        UnsecuredRevolving = 8,
        UnsecuredTerm = 9
    }
}
