using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Legal forms of an organisation, numbered from Partnership at 0 to Others at 14, each with
    /// display text in a DescriptionAttribute.
    /// </summary>
    public enum OrganizationTypes
    {
        [Description("Partnership")]
        Partnership = 0,
        [Description("LPP")]
        LPP,
        [Description("Public Limited Company")]
        PublicLimitedCompany,
        [Description("Private Limited Company")]
        PrivateLimitedCompany,
        [Description("Corporate")]
        Corporate,
        /// <summary>
        /// PartnershipFirm (5) is a separate value from Partnership (0), so code that groups
        /// partnerships has to check both.
        /// </summary>
        [Description("Partnership Firm")]
        PartnershipFirm,
        [Description("Indian Company")]
        IndianCompany,
        [Description("Society")]
        Society,
        [Description("Trust")]
        Trust,
        [Description("Public Trust")]
        PublicTrust,
        [Description("HUF")]
        HUF,
        [Description("AOP")]
        AOP,
        [Description("Proprietorship")]
        Proprietorship,
        [Description("Government")]
        Government,
        /// <summary>
        /// Others is last at 14 and has no explicit value. Inserting a member anywhere above it
        /// would change its number.
        /// </summary>
        [Description("Others")]
        Others
    }
}
