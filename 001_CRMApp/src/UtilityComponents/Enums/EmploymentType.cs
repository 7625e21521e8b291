using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Employment categories numbered 0 to 6, from Salaried to NRI, with display text in each
    /// DescriptionAttribute. GovernmentEmployee and NRI come after Other (4), as 5 and 6.
    /// </summary>
    public enum EmploymentType
    {
        [Description("Salaried")] Salaried,
        [Description("Self Employed")] SelfEmployed,
        [Description("Professional")] Professional,
        [Description("Business")] Business,
        [Description("Other")] Other,
        [Description("Government Employee")] GovernmentEmployee,
        [Description("NRI")] NRI
    }
}
