/*
 * Applicant roles numbered 0 to 3, each with a Description text matching its name.
 */
using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    public enum ApplicantTypes
    {
        [Description("Proprietor")] Proprietor = 0,
        [Description("Partner")] Partner,
        [Description("Director")] Director,
        [Description("Others")] Others
    }
}
