/*
 * Kinds of collateral, numbered from Property at 1 to Shares at 9, each with display text.
 */
using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    public enum CollateralTypes
    {
        [Description("Property")]
        Property = 1,
        /// <summary>
        /// Displays as Insurance although the member is PolicyCertificates, so a lookup by display
        /// text must use the description.
        /// </summary>
        [Description("Insurance")]
        PolicyCertificates,
        [Description("Third Party Guarantee")]
        ThirdPartyGuarantee,
        [Description("Debtors")]
        Debtors,
        [Description("PMME")]
        PMME,
        [Description("Mutual Funds")]
        MutualFunds,
        [Description("FD")]
        FD,
        [Description("Bonds")]
        Bonds,
        [Description("Shares")]
        Shares

    }
}
