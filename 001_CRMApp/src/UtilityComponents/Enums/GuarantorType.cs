using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Guarantor origin, with Internal at 1 and External at 2.
    /// </summary>
    public enum GuarantorType
    {
        [Description("Internal")]
        Internal = 1,
        [Description("External")]
        External = 2
    }
}
