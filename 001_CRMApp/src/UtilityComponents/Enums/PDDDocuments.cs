using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Document kinds numbered from RC at 1 to TaxCC at 10, each with display text. VehiclePhoto is
    /// 5 here but 12 in KYCIndividualDocs, so values from the two enums cannot be swapped for each
    /// other.
    /// </summary>
    public enum PDDDocuments
    {
        [Description("RC")]
          RC =1,
        [Description("Vehicle Insurance")]
        VehicleInsurance,
        [Description("TR")]
        TR,
        [Description("Invoice")]
        Invoice,
        [Description("Vehicle Photo")]
        VehiclePhoto,
        [Description("Chassis Print")]
        ChassisPrint,
        [Description("Permit")]
        Permit,
        [Description("Fitness")]
        Fitness,
        [Description("PUC")]
        PUC,
        [Description("Tax CC")]
        TaxCC
    }
}
