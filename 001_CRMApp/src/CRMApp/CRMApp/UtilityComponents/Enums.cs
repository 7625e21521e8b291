/*
 * Named integer codes used across the CRM: the kinds of entity a workflow can refer to,
 * value-added charge types, contact and relation kinds, OTP formats, and the answers and input
 * kinds of field-inspection forms. Where a member name runs words together, the
 * System.ComponentModel Description attribute attaches a readable label. Most enums pin their
 * first member to 1, so the zero default of an unset field matches no name. Others start at 0 or
 * number implicitly from 0, which makes their first member the default.
 */
using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Values run 2 to 31 with no gaps; 0 and 1 are unnamed, so an unset field of this type holds 0
    /// and matches no member. Only LeadContact carries a Description.
    /// </summary>
    public enum WorkflowDataEntityTypes
    {
        Finance = 2,
        Journal = 3,
        Vehicle = 4,
        Customer = 5,
        Guarantor = 6,
        Lead = 7,
        [Description("Lead Contact")]
        LeadContact = 8,
        Repair = 9,
        ShareHolder = 10,
        Member = 11,
        Centre = 12,
        MFIGroupId = 13,
        CompanyRole = 14,
        PDC = 15,
        Proposals = 16,
        VAS = 17,
        VASPayment = 18,
        BSP = 19,
        ShareDividend = 20,
        ShareDividendPayment = 21,
        CreditAssessmentMemo = 22,
        PresentmentCancellation = 23,
        RiskControlUnit = 24,
        FIAgencyLead = 25,
        Voucher = 26,
        Loan = 27,
        NACH = 28,
        Deposit = 29,
        LoanAgainstPolicy = 30,
        CAMTab = 31
    }
    /// <summary>
    /// With no explicit values, True is 0 and False is 1, so the default value of a field of this
    /// type is True.
    /// </summary>
    public enum enumRequired
    {
        True,
        False,
    }
    /// <summary>
    /// The default value 0 is unnamed. enumProofOfIncome and enumIsDesiCowCalculated use the same
    /// numbering (Yes 1, No 2), so a cast from one to another maps Yes to Yes and No to No.
    /// </summary>
    public enum enumYorN
    {
        Yes = 1,
        No = 2,
    }
    public enum VASPaymentTypes
    {
        [Description("Receipt")]
        Receipt = 1,
        [Description("Payment")]
        Payment = 2
    }
    /// <summary>
    /// Codes are contiguous from 1 to 13, so a new charge type should take 14 to leave stored
    /// values unchanged.
    /// </summary>
    public enum VASTypes
    {
        [Description("RTO Charges")]
        RTOCharges = 1,
        [Description("Insurance")]
        Insurance = 2,
        [Description("Hand Loan")]
        HandLoan = 3,
        [Description("Seize Charges")]
        SeizeCharges = 4,
        [Description("Legal Charges")]
        LegalCharges = 5,
        [Description("Agreement Charges")]
        AgreementCharges = 6,
        [Description("Other Charges")]
        OtherCharges = 7,
        [Description("Bounce Charges")]
        BounceCharges = 8,
        /// <summary>
        /// The label "RSP Documentation" differs from the identifier RSPDocumentationCharges, so
        /// comparing a label against the member name will not match.
        /// </summary>
        [Description("RSP Documentation")]
        RSPDocumentationCharges = 9,
        [Description("Processing Fees")]
        ProcessingFees=10,
        [Description("Service Tax")]
        ServiceTax = 11,
        [Description("Stamp Duty")]
        StampDuty = 12,
        [Description("Dealer Subvention")]
        DealerSubvention =13
    }
    public enum enumChannelAccess
    {
        Web = 1,
        Mobile = 2,
        API = 3
    }
    /// <summary>
    /// The members have implicit values 0 to 3, so SixDigitAlphaNumeric is the default.
    /// </summary>
    public enum enumOTPTypes
    {
        [Description("Six Digit AlphaNumeric")]
        SixDigitAlphaNumeric,
        [Description("Six Digit Numeric")]
        SixDigitNumeric,
        [Description("Four Digit AlphaNumeric")]
        FourDigitAlphaNumeric,
        [Description("Four Digit Numeric")]
        FourDigitNumeric
    }
    /// <summary>
    /// Values run 0 to 11 with Individual at 0 as the default. Members without a Description, such
    /// as HUF, have only their identifier as text.
    /// </summary>
    public enum enumContactType
    {
        Individual = 0,
        Corporate = 1,
        [Description("Partnership Firm")]
        PartnershipFirm = 2,
        [Description("Indian Company")]
        IndianCompany = 3,
        Society = 4,
        Trust = 5,
        [Description("Public Trust")]
        PublicTrust = 6,
        HUF = 7,
        AOP=8,
        Proprietorship=9,
        [Description("Private Limited Company")]
        PrivateLimitedCompany=10,
        [Description("Public Limited Company")]
        PublicLimitedCompany=11
    }
    public enum enumSalutations
    {
        Mr = 0,
        Ms = 1,
        Mrs = 2
    }
    public enum enumContactRelations
    {
        [Description("Spouse")]
        Spouse = 0,
        [Description("Husband")]
        Husband = 1,
        [Description("Wife")]
        Wife = 2,
        [Description("Father")]
        Father = 3,
        [Description("Mother")]
        Mother = 4,
        [Description("Son")]
        Son = 5,
        [Description("Friend")]
        Friend = 6,
        [Description("Daughter")]
        Daughter = 7,
        [Description("Brother")]
        Brother = 8,
        [Description("Sister")]
        Sister = 9,
        [Description("Grand Parent")]
        Grandparent = 10,
        [Description("Grand Father")]
        Grandfather = 11,
        [Description("Grand Mother")]
        Grandmother = 12,
        [Description("Grand Son")]
        Grandson = 13,
        [Description("Grand Daughter")]
        Granddaughter = 14,
        [Description("Uncle")]
        Uncle = 15,
        [Description("Aunt")]
        Aunt = 16,
        [Description("Cousin")]
        Cousin = 17,
        [Description("Nephew")]
        Nephew = 18,
        [Description("Niece")]
        Niece = 19,
        [Description("Father-In-Law")]
        FatherInLaw = 20,
        [Description("Mother-In-Law")]
        MotherInLaw = 21,
        [Description("Brother-In-Law")]
        BrotherInLaw = 22,
        [Description("Sister-In-Law")]
        SisterInLaw = 23,
        [Description("Others")]
        Others = 24,
        [Description("Self")]
        Self = 25,
        /// <summary>
        /// Select is an ordinary member with value 26, not the zero default. The default of this
        /// type is Spouse (0).
        /// </summary>
        [Description("Select")]
        Select = 26,
    }
    public enum enumConditionProp
    {
        Good = 1,
        Average = 2,
        Poor = 3
    }
    public enum enumAccessProp
    {
        [Description("By Two-Wheeler")]
        ByTwoWheeler = 1,
        [Description("By Car")]
        ByCar = 2,
        [Description("By Walk")]
        ByWalk = 3
    }
    public enum enumBusinessExp
    {
        Sales = 1,
        Purchases = 2,
        Observation = 3
    }
    /// <summary>
    /// Only 2 and 3 are defined, so 0 and 1 match no member.
    /// </summary>
    public enum enumProdCategory
    {
        [Description("Cylaria Vyapar Loan (Quasi Secured)")]
        CylariaVyaparLoanQuasiSecured = 2,
        [Description("Cylaria Vyapar Loan (Mortgage  Secured)")]
        CylariaVyaparMortgageLoanSecured = 3,
    }
    public enum enumCaste
    {
        [Description("Open Category")]
        OC = 0,
        [Description("Backward Classes")]
        BC = 1,
        [Description("Scheduled Caste")]
        ScheduledCaste = 2,
        [Description("Scheduled Tribe")]
        ScheduledTribes = 3,
        [Description("Other Backward Classes")]
        OBC = 4,
        [Description("General")]
        General = 5,
        [Description("Minority")]
        Minority = 6,
        [Description("Other")]
        Other = 7
    }
    /// <summary>
    /// Only Residential is pinned, to 1, and the rest count up from it: Agirculture is 2,
    /// LandorAgricultureLand is 3 and Other is 4. Inserting a member before Other would shift the
    /// values after it.
    /// </summary>
    public enum enumPropertyTypes
    {
        Residential =1,
        Agirculture,
        LandorAgricultureLand,
        Other
    }
    public enum enumProofOfIncome
    {
        Yes = 1,
        No = 2
    }
    public enum enumInputTypes
    {
        Input = 1,
        Check = 2,
        DatePicker = 3,
        Select = 4
    }
    public enum enumLiveStockCattleType
    {
        CrossBreed = 1,
        Buffalo = 2,
        DesiCow = 3,
        Mixed = 4
    }
    public enum enumSalesData
    {
        Daily = 1,
        Weekly = 2,
        Monthly = 3,
        yearly = 4
    }
    public enum enumKachhaBills
    {
        [Description("Kachha/Pakka Bills")]
        KachhaPakkaBills = 1,
        /// <summary>
        /// The blank line between an attribute and its member has no effect; the Description still
        /// applies to ITR.
        /// </summary>
        [Description("ITR")]

        ITR = 2,
        [Description("Observation")]

        Observation = 3
    }
    public enum enumIsDesiCowCalculated
    {
        Yes = 1,
        No = 2
    }
    public enum enumTraceability
    {
        Easy = 1,
        Difficult = 2,
    }
    public enum enumFIResult
    {
        Positive = 1,
        Negative = 2
    }
    /// <summary>
    /// The numbering differs from enumContactRelations, where Father is 3 and Mother is 4, so a
    /// value cast from one enum to the other changes its meaning.
    /// </summary>
    public enum enumRelations
    {
        Father = 1,
        Mother = 2,
        Spouse = 3,
        Children = 4
    }
    public enum enumTypesOfIncome
    {
        AgricultureIncome = 1,
        RentalIncome = 2,
        GovernmentSalary = 3,
        PrivateSalary = 4,
        OtherBusinessIncome = 5,
        Others = 6
    }
    /// <summary>
    /// Codes run 1 to 5, and Vehicle here is 3, unrelated to WorkflowDataEntityTypes.Vehicle, which
    /// is 4.
    /// </summary>
    public enum enumLiveStockAssets
    {
        AgricultureLand = 1,
        House = 2,
        Vehicle = 3,
        Cash = 4,
        Others = 5
    }
}
