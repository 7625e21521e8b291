/*
 * Kinds of customer identifier, from ContactNumber at 1 (shown as Mobile Number) to VoterId at 8.
 * Display text comes from each DescriptionAttribute, and LandLine at 2 shows as Landline Number.
 */
using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    public enum CustomerIdentifier
    {
        [Description("Mobile Number")]
        ContactNumber = 1, 
        [Description("Landline Number")]
        LandLine,
        [Description("PAN Card")]
        PANCard,
        [Description("Driving License")]
        DrivingLicense,
        [Description("Aadhaar Card")]
        AadarCard,
        [Description("Ration Card")]
        RationCard,
        [Description("Passport")]
        Passport,
        [Description("Voter Id")]
        VoterId
    }
}
