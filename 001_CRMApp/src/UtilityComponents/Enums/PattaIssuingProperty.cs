using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Issuing authority kinds numbered 1 to 5. Industrial displays as SEZ and Institutional
    /// displays as Others, so member names and descriptions differ.
    /// </summary>
    public enum PattaIssuingProperty
    {
        [Description("Society")]
        Society = 1,
        [Description("Nagar Nigam")]
        NagarNigam,
        [Description("Panchayat Samiti")]
        PanchayatSamiti,
        [Description("SEZ")]
        Industrial,
        [Description("Others")]
        Institutional
    }
}
