using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Role a person holds in an organisation, numbered 0 to 3 from Partner to Founder, each with
    /// matching display text.
    /// </summary>
    public enum DesignationTypes
    {
        [Description("Partner")]
        Partner,
        [Description("Owner")]
        Owner,
        [Description("Director")]
        Director,
        [Description("Founder")]
        Founder
    }
}
