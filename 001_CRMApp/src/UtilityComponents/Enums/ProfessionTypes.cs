using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Professions numbered from Architect at 0 to Lawyer at 6, each with display text. Accountant
    /// (2) and CA (3) are separate values.
    /// </summary>
    public enum ProfessionTypes
    {
        [Description("Architect")]
        Architect = 0,
        [Description("Consultant")]
        Consultant,
        [Description("Accountant")]
        Accountant,
        [Description("CA")]
        CA,
        [Description("Doctor")]
        Doctor,
        [Description("Dentist")]
        Dentist,
        [Description("Lawyer")]
        Lawyer
    }
}
