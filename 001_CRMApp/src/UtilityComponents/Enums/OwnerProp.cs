/*
 * Owner of a property: Applicant is 1 and CoApplicant is implicitly 2, displayed as Co-Applicant.
 */
using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    public enum OwnerProp
    {
        Applicant = 1,
        [Description("Co-Applicant")] CoApplicant
    }
}
