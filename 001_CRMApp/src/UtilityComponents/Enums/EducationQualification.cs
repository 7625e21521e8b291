/*
 * Education levels numbered 0 to 8 in declaration order, which is not the order of attainment.
 * Secondary (6) and SeniorSecondary (7) come after PostGraduate (5), so comparing the numbers does
 * not rank qualifications.
 */
using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    public enum EducationQualification
    {
        [Description("Illiterate")] Illiterate,
        [Description("Primary")] Primary,
        [Description("Higher Education")] HigherEducation,
        [Description("Higher-Secondary")] HigherSecondary,
        [Description("Graduate")] Graduate,
        [Description("Post Graduate")] PostGraduate,
        [Description("Secondary")] Secondary,
        [Description("Senior Secondary")] SeniorSecondary,
        [Description("Matriculates")] Matriculates
    }
}
