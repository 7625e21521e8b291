/*
 * Document kinds collected for KYC, numbered implicitly from Aadhar at 1 to
 * ElectricityContractAccountNo at 27. Each kind carries display text in a DescriptionAttribute.
 */
using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    public enum KYCIndividualDocs
    {
        [Description("Aadhaar Card")]
        Aadhar =1,
        [Description("Passport")]
        Passport,
        [Description("Voter ID")]
        VoterID,
        [Description("Ration Card")]
        RationCard,
        [Description("PAN Card")]
        PANCard,
        [Description("Driving License")]
        DrivingLicense,
        /// <summary>
        /// Others sits in the middle of the list at 7 rather than at the end. Every later value
        /// depends on its position, so inserting a member anywhere above shifts them all.
        /// </summary>
        [Description("Others")]
        Others,
        [Description("Utility Bills")]
        UtilityBill,
        [Description("Rental Agreement")]
        RentalAgreement,
        [Description("Bank Statement")]
        BankStatement,
        /// <summary>
        /// CustomerPhoto is 11 and VehiclePhoto is 12, in the same numbering as the identity and
        /// address proofs.
        /// </summary>
        [Description("Customer Photo")]
        CustomerPhoto,
        [Description("Vehicle Photo")]
        VehiclePhoto,
        /// <summary>
        /// From PartnershipDeed to COR (13 to 20), the entries are deeds and certificates for
        /// firms, companies, family undivided holdings and trusts.
        /// </summary>
        [Description("Partnership Deed")]
        PartnershipDeed,
        /// <summary>
        /// These member names are abbreviations, and the descriptions spell each one out for
        /// display.
        /// </summary>
        [Description("Memorandum of Association")]
        MOA,
        [Description("Article of Association")]
        AOA,
        [Description("Certificate of Incorporation")]
        COI,
        [Description("Certificate of Commencement")]
        COC,
        [Description("HUF Deed")]
        HUFDeed,
        [Description("Trust Deed")]
        TrustDeed,
        [Description("Certificate of Registration")]
        COR,
        [Description("FORM-D")]
        FORM_D,
        [Description("Form 15G_15H")]
        Form15G_15H,
        [Description("Bank Passbook")]
        BankPassbook,
        [Description("Loan Track Document")]
        LoanTrackDocument,
        [Description("Photo Graph of Business")]
        PhotoGraphOfBusiness,
        [Description("Occupation Proof")]
        OccupationProof,
        /// <summary>
        /// This is the last value, 27. New documents appended after it keep every existing value
        /// unchanged.
        /// </summary>
        [Description("Electricity Contract A/C No")]
        ElectricityContractAccountNo
    }
}
