/*
 * Declares the document kinds used for uploads; every member is pinned to an explicit number and
 * given Description display text. Values run without gaps from 1 to 174, then in separate blocks
 * at 201 to 206, 259 to 268, 276 to 280, 286, 290 to 310 and 350 to 352. Because every number is
 * written out, reordering members changes no value, but a member added without a value takes its
 * predecessor's number plus one. No member is 0, so the default of an unset field names no
 * document kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CRMApp.UtilityComponents
{
    public enum UploadDocumentTypes
    {
        /// <summary>
        /// Casting a number that no member carries, such as 0, 175 or 200, to this enum still
        /// compiles and runs. Enum.IsDefined reports false for such a value, and ToString returns
        /// the bare digits.
        /// </summary>
        [System.ComponentModel.Description("Photo")]
        Photo = 1,
        [System.ComponentModel.Description("Business Card")]
        BusinessCard = 2,
        [System.ComponentModel.Description("PAN Card")]
        PANCard = 3,
        /// <summary>
        /// The member is spelled Aadhar while its display text reads "Aadhaar Card". Lookups by
        /// name and lookups by Description need their respective spellings. AadharBack at 166 and
        /// AadharConcernForm at 171 use the same spelling as the name here.
        /// </summary>
        [System.ComponentModel.Description("Aadhaar Card")]
		Aadhar = 4,
        [System.ComponentModel.Description("Bank Statement")]
        BankStatement = 5,
        /// <summary>
        /// Others at 6, NonKYCOther at 162 (displayed "Other") and Others2 at 262 (displayed
        /// "Others 2") are three distinct values. A lookup from display text must keep "Others" and
        /// "Other" apart.
        /// </summary>
        [System.ComponentModel.Description("Others")]
        Others = 6,
        [System.ComponentModel.Description("Passport")]
        Passport = 7,
        [System.ComponentModel.Description("Voter ID")]
        VoterId = 8,
        [System.ComponentModel.Description("Ration Card")]
        RationCard = 9,
        [System.ComponentModel.Description("Driving License")]
        DrivingLicense = 10,
        [System.ComponentModel.Description("LAP")]
        LAP = 11,
        [System.ComponentModel.Description("Sanction Letter")]
        SanctionLetter = 12,
        [System.ComponentModel.Description("Loan Card")]
        LoanCard = 13,
        [System.ComponentModel.Description("RC")]
        RC = 14,
        /// <summary>
        /// Displayed as "Insurance Document", the same text as Insurance at 135. The Description
        /// alone cannot tell the two apart, so a reverse lookup from display text finds two
        /// candidates and has to choose by number.
        /// </summary>
        [System.ComponentModel.Description("Insurance Document")]
        VehicleInsurance = 15,
        [System.ComponentModel.Description("Permit")]
        Permit = 16,
        [System.ComponentModel.Description("Sales Certificate")]
        SalesCertificate = 17,
        [System.ComponentModel.Description("Sale Deed")]
        SaleDeed = 18,
        [System.ComponentModel.Description("Encumbrance Certificate")]
        EncumbranceCertificate = 19,
        [System.ComponentModel.Description("Khata Certificate")]
        KhataCertificate = 20,
        [System.ComponentModel.Description("Last Tax Receipt")]
        LastTaxReceipt = 21,
        [System.ComponentModel.Description("TR")]
        TR = 22,
        [System.ComponentModel.Description("Invoice")]
        Invoice = 23,
        /// <summary>
        /// RegCINNumber at 24 ("Reg/CIN Number") and CINNumber at 157 ("CIN No.") are distinct
        /// values with different display text. TINNumber at 25 and GSTNumber at 158 likewise stand
        /// apart from the later GSTRegistrationCertificate at 206.
        /// </summary>
        [System.ComponentModel.Description("Reg/CIN Number")]
        RegCINNumber = 24,
        [System.ComponentModel.Description("TIN Number")]
        TINNumber = 25,
        [System.ComponentModel.Description("TAN Number")]
        TANNumber = 26,
        [System.ComponentModel.Description("ROC Code")]
        ROCCode = 27,
        [System.ComponentModel.Description("Margin Money Receipt")]
        MarginMoneyReceipt = 28,
        [System.ComponentModel.Description("Vehicle Photo")]
        VehiclePhoto = 29,
        [System.ComponentModel.Description("Chassis Print")]
        ChassisPrint = 30,
        [System.ComponentModel.Description("Field Investigation")]
        FieldInvestigation = 31,
        [System.ComponentModel.Description("Delivery Order Doc")]
        DeliveryOrderDoc = 32,
        [System.ComponentModel.Description("NOC")]
        NOC = 33,
        [System.ComponentModel.Description("Collateral")]
        Collateral = 34,
        [System.ComponentModel.Description("Tele Verification")]
        TeleVerification = 35,
        [System.ComponentModel.Description("NOC Acknowledgement")]
        NOCAcknowledgement = 36,
        [System.ComponentModel.Description("ITR")]
        ITR = 37,
        [System.ComponentModel.Description("Labour Certificate")]
        LabourCertificate = 38,
        [System.ComponentModel.Description("Incorporation Certificate")]
        IncorporationCertificate = 39,
        /// <summary>
        /// This value is separate from PANCard at 3, Form60_PANCard at 174 and the co-borrower PAN
        /// members at 123 and 124; each has its own number.
        /// </summary>
        [System.ComponentModel.Description("Organization PAN Card")]
        OrgPANCard = 40,
        /// <summary>
        /// Value 41. It is separate from LoanAggreement at 152, from LAPage1 and LAPage2 at 149 and
        /// 150, and from SanctionLetterSignature at 131.
        /// </summary>
        [System.ComponentModel.Description("Loan Agreement Signature")]
        LoanAggreementSign = 41,
        [System.ComponentModel.Description("Issue Sanction Letter")]
        IssueSanctionLetter = 42,
        [System.ComponentModel.Description("CAM Viability")]
        CAMViability = 43,
        [System.ComponentModel.Description("Employee ID")]
        EmployeeId = 44,
        [System.ComponentModel.Description("Pay Slip")]
        Payslip = 45,
        [System.ComponentModel.Description("Balance Sheet")]
        BalanceSheet = 46,
        [System.ComponentModel.Description("NACH")]
        NACH = 47,
        [System.ComponentModel.Description("Repossession")]
        Repossession = 48,
        [System.ComponentModel.Description("Cheque")]
        Cheque = 49,
        [System.ComponentModel.Description("Utility Bills")]
        UtilityBill = 50,
        [System.ComponentModel.Description("Rental Agreement")]
        RentalAgreement = 51,
        [System.ComponentModel.Description("Allotment Letter")]
        AllotmentLetter = 52,
        [System.ComponentModel.Description("Power of Attorney")]
        PowerOfAttorney = 53,
        [System.ComponentModel.Description("Gift Deed")]
        GiftDeed = 54,
        [System.ComponentModel.Description("Registered Mortgage")]
        RegisteredMortgage = 55,
        [System.ComponentModel.Description("Patta")]
        Patta = 56,
        [System.ComponentModel.Description("Lease Deed")]
        LeaseDeed = 57,
        /// <summary>
        /// Fitness at 58 and Fitness2 at 260 are unrelated numbers, so the second cannot be reached
        /// from the first by any fixed offset.
        /// </summary>
        [System.ComponentModel.Description("Fitness")]
        Fitness = 58,
        [System.ComponentModel.Description("PUC")]
        PUC = 59,
        [System.ComponentModel.Description("Tax CC")]
        TaxCC = 60,
        [System.ComponentModel.Description("Partnership Deed")]
        PartnershipDeed = 61,
        /// <summary>
        /// MOA, AOA, COI, COC and COR (62 to 65 and 68) use short member names, while their
        /// Description gives the full wording. COI's text "Certificate of Incorporation" differs
        /// only in letter case from that of CertificateOfInCorporation at 160, so a
        /// case-insensitive match on display text treats 64 and 160 as the same.
        /// IncorporationCertificate at 39 uses the same words in another order.
        /// </summary>
        [System.ComponentModel.Description("Memorandum of Association")]
        MOA = 62,
        [System.ComponentModel.Description("Article of Association")]
        AOA = 63,
        [System.ComponentModel.Description("Certificate of Incorporation")]
        COI = 64,
        [System.ComponentModel.Description("Certificate of Commencement")]
        COC = 65,
        [System.ComponentModel.Description("HUF Deed")]
        HUFDeed = 66,
        [System.ComponentModel.Description("Trust Deed")]
        TrustDeed = 67,
        [System.ComponentModel.Description("Certificate of Registration")]
        COR = 68,
        /// <summary>
        /// FORM_D uses an underscore where its Description uses a hyphen. The later Form-A, Form-B,
        /// Form-C and Form-E members at 99 to 102 include no D, which exists only here at 69.
        /// </summary>
        [System.ComponentModel.Description("FORM-D")]
        FORM_D = 69,
        [System.ComponentModel.Description("Supplementary Security Income")]
        SSI = 70,
        [System.ComponentModel.Description("Merchants Association Membership")]
        MerchantsAssociationMembership = 71,
        [System.ComponentModel.Description("Panchayat Licence")]
        PanchayatLicence = 72,
        [System.ComponentModel.Description("Gold Loan Asset")]
        GoldLoanAsset = 73,
        /// <summary>
        /// The student members alternate from 74 to 81: even values belong to student 1 and odd
        /// values to student 2. For example, Student1Bonafide is 78 and Student2Bonafide is 79.
        /// </summary>
        [System.ComponentModel.Description("Student 1 Adhaar")]
        Student1KYC = 74,
        [System.ComponentModel.Description("Student 2 Adhaar")]
        Student2KYC = 75,
        [System.ComponentModel.Description("Student 1 School ID")]
        Student1SchoolID = 76,
        [System.ComponentModel.Description("Student 2 School ID")]
        Student2SchoolID = 77,
        [System.ComponentModel.Description("Student 1 Bonafide")]
        Student1Bonafide = 78,
        [System.ComponentModel.Description("Student 2 Bonafide")]
        Student2Bonafide = 79,
        [System.ComponentModel.Description("Student 1 Birth Certificate")]
        Student1BirthCertificate = 80,
        [System.ComponentModel.Description("Student 2 Birth Certificate")]
        Student2BirthCertificate = 81,
        [System.ComponentModel.Description("Ownsership Document")]
        OwnerShipDocument = 82,
        [System.ComponentModel.Description("PassBook")]
        PassBook = 83,
        [System.ComponentModel.Description("Announcment Document")]
        AnnouncmentDocument = 84,
        [System.ComponentModel.Description("CERSAI")]
        CERSAI = 85,
        [System.ComponentModel.Description("Property Document")]
        PropertyDocument = 86,
        [System.ComponentModel.Description("LIEN")]
        LIEN = 87,
        [System.ComponentModel.Description("Academic Quality Assessment")]
        AcademicQualityAssessment = 88,
        [System.ComponentModel.Description("School Declaration Form")]
        SchoolDeclarationForm = 89,
        [System.ComponentModel.Description("Personal Discussion Sheet")]
        PersonalDiscussionSheet = 90,
        [System.ComponentModel.Description("Secured Loan PD")]
        SecuredLoanPD = 91,
        /// <summary>
        /// AQAS at 92 displays "Academic Quality Assessment Sheet", which begins with the full text
        /// of AcademicQualityAssessment at 88. A prefix or contains match on display text would
        /// return both.
        /// </summary>
        [System.ComponentModel.Description("Academic Quality Assessment Sheet")]
        AQAS = 92,
        [System.ComponentModel.Description("Customer Declaration")]
        CustomerDeclaration = 93,
        [System.ComponentModel.Description("No Cash Inducement Letter")]
        NoCashInducementLetter = 94,
        [System.ComponentModel.Description("Application Form")]
        ApplicationForm = 95,
        [System.ComponentModel.Description("School Fees Declaration Form")]
        SchoolFeesDeclarationForm = 96,
        [System.ComponentModel.Description("Trust Member List in School Letter Head")]
        TMLSLH = 97,
        [System.ComponentModel.Description("Certificate of Recognition")]
        CertificateofRecognition = 98,
        [System.ComponentModel.Description("Form-A")]
        FormA = 99,
        [System.ComponentModel.Description("Form-B")]
        FormB = 100,
        [System.ComponentModel.Description("Form-C")]
        FormC = 101,
        [System.ComponentModel.Description("Form-E")]
        FormE = 102,
        [System.ComponentModel.Description("Attendance Sheet")]
        AttendanceSheet = 103,
        [System.ComponentModel.Description("Class-Wise Fee Receipt")]
        ClassWiseFeeReceipt = 104,
        [System.ComponentModel.Description("JFSC")]
        JFSC = 105,
        [System.ComponentModel.Description("Chitta")]
        Chitta = 106,
        [System.ComponentModel.Description("Plan Approval")]
        PlanApproval = 107,
        [System.ComponentModel.Description("Property Tax")]
        PropertyTax = 108,
        [System.ComponentModel.Description("Mother Document (Parent document)")]
        MotherDocument = 109,
        [System.ComponentModel.Description("Declaration of Fees")]
        DeclarationofFees = 110,
        /// <summary>
        /// These three display strings are punctuated differently: 111 and 113 use an en dash,
        /// while 112 uses an ASCII hyphen. An exact comparison against text typed with a hyphen
        /// therefore matches only 112.
        /// </summary>
        [System.ComponentModel.Description("JLG Declaration Docs – CGT")]
        JLG_DDCGT = 111,
        [System.ComponentModel.Description("JLG Declaration Docs - GRT")]
        JLG_DDGRT = 112,
        [System.ComponentModel.Description("JLG Declaration Docs – Attendance Sheet")]
        JLG_DDAS = 113,
        [System.ComponentModel.Description("DPN")]
        DPN = 114,
        [System.ComponentModel.Description("School Recommendation Letter")]
        SchoolRecommendationLetter = 115,
        /// <summary>
        /// The Description uses a typographic apostrophe, not the ASCII one, so an exact string
        /// comparison against text typed with a plain apostrophe will not match this member.
        /// </summary>
        [System.ComponentModel.Description("Owner’s Proof")]
        OwnerProof = 116,
        [System.ComponentModel.Description("Offer Letter")]
        OfferLetter = 117,
        [System.ComponentModel.Description("Income Tax Report")]
        IncomeTaxReport = 118,
        [System.ComponentModel.Description("School Fees Structure")]
        SchoolFeesStructure = 119,
        [System.ComponentModel.Description("Form 15G_15H")]
        Form15G_15H = 120,
        [System.ComponentModel.Description("Debenture Certificate")]
        DebentureCertificate = 121,
        [System.ComponentModel.Description("Interest Certificate")]
        InterestCertificate = 122,
        /// <summary>
        /// Co_Borrower1PAN and Co_Borrower2PAN (123 and 124) keep an underscore in both name and
        /// display text. The CoBorrower members from 129 onward use no underscore, so name-based
        /// lookups must follow each member's own spelling.
        /// </summary>
        [System.ComponentModel.Description("Co_Borrower1 PAN")]
        Co_Borrower1PAN = 123,
        [System.ComponentModel.Description("Co_Borrower2 PAN")]
        Co_Borrower2PAN = 124,
        [System.ComponentModel.Description("School Photo")]
        SchoolPhoto = 125,
        [System.ComponentModel.Description("Insurance of Co-Borrower")]
        InsuranceofCoBorrower = 126,
        [System.ComponentModel.Description("Borrowing Resolution")]
        BorrowingResolution = 127,
        [System.ComponentModel.Description("Guarantor Letter")]
        GuarantorLetter = 128,
        [System.ComponentModel.Description("Co-Borrower1 Cheque")]
        CoBorrower1Cheque = 129,
        [System.ComponentModel.Description("Co-Borrower2 Cheque")]
        CoBorrower2Cheque = 130,
        [System.ComponentModel.Description("SANCTION LETTER Signature")]
        SanctionLetterSignature = 131,
        [System.ComponentModel.Description("Co-Borrower Ration Card")]
        CoBorrowerRationCard = 132,
        /// <summary>
        /// CoBorrower2Aadhaar is 133 and CoBorrower1Aadhaar is 134, the reverse of the 1-before-2
        /// order of the cheque pair at 129 and 130. The borrower index therefore cannot be derived
        /// from the number with one fixed offset.
        /// </summary>
        [System.ComponentModel.Description("Co-Borrower2 Aadhaar")]
        CoBorrower2Aadhaar = 133,
        [System.ComponentModel.Description("Co-Borrower1 Aadhaar")]
        CoBorrower1Aadhaar = 134,
        /// <summary>
        /// Value 135 shares its display text with VehicleInsurance at 15; only the number tells
        /// them apart.
        /// </summary>
        [System.ComponentModel.Description("Insurance Document")]
        Insurance = 135,
        [System.ComponentModel.Description("FI Sheet")]
        FISheet = 136,
        [System.ComponentModel.Description("GAS Bill")]
        GASBill =  137,
        [System.ComponentModel.Description("Co-Borrower Voter ID")]
        CoBorrowerVoterID = 138,
        [System.ComponentModel.Description("Company ID Card")]
        CompanyIDCard = 139,
        [System.ComponentModel.Description("Company Registration")]
        CompanyRegistration = 140,
        [System.ComponentModel.Description("Bank Passbook")]
        BankPassbook = 141,
        [System.ComponentModel.Description("Loan Track Document")]
        LoanTrackDocument = 142,
        [System.ComponentModel.Description("Photo Graph of Business")]
        PhotoGraphOfBusiness = 143,
        [System.ComponentModel.Description("Occupation Proof")]
        OccupationProof = 144,
        [System.ComponentModel.Description("Electricity Contract A/C No")]
        ElectricityContractAccountNo = 145,
        [System.ComponentModel.Description("Pre Closure Type")]
        PreClosureType = 146,
        [System.ComponentModel.Description("NACH Cancel")]
        NACHCancel = 147,
        [System.ComponentModel.Description("Bhamashah Card")]
        BhamashahCard = 148,
        /// <summary>
        /// LAPage1 and LAPage2 (149 and 150) are separate values from LoanAggreement at 152 and
        /// LoanAggreementSign at 41.
        /// </summary>
        [System.ComponentModel.Description("Loan Agreement Page1")]
        LAPage1 = 149,
        [System.ComponentModel.Description("Loan Agreement Page2")]
        LAPage2 = 150,
        [System.ComponentModel.Description("KYC Document")]
        KYCDocument = 151,
        [System.ComponentModel.Description("Loan Agreement")]
        LoanAggreement = 152,
        [System.ComponentModel.Description("Down Payment Receipt")]
        DownPaymentReceipt = 153,
        [System.ComponentModel.Description("PDC")]
        PDC = 154,
        [System.ComponentModel.Description("QuestionSet Upload")]
        QuestionSetUpload = 155,
        [System.ComponentModel.Description("ITR Stmt Upload")]
        ITRStmtUpload = 156,
        [System.ComponentModel.Description("CIN No.")]
        CINNumber = 157,
        [System.ComponentModel.Description("GST No.")]
        GSTNumber = 158,
        [System.ComponentModel.Description("Borrower Code")]
        BorrowerCode = 159,
        [System.ComponentModel.Description("Certificate Of Incorporation")]
        CertificateOfInCorporation = 160,
        [System.ComponentModel.Description("MSME Classification/ Udyog Aadhaar")]
        MSMEClassificationUdyogAadhaar = 161,
        [System.ComponentModel.Description("Other")]
        NonKYCOther = 162,
        [System.ComponentModel.Description("Widget Document")]
        WidgetDocument = 163,
        [System.ComponentModel.Description("GroupEntityGurantorOrPromoter")]
        GroupEntityGurantorOrPromoter = 164,
        [System.ComponentModel.Description("GroupEntityBureauUpload")]
        GroupEntityBureauUpload = 165,
        /// <summary>
        /// Back-side members are separate values from their fronts: AadharBack 166 against Aadhar 4
        /// and VoterIdBack 167 against VoterId 8. Later, BorrowerVoterIDBack 278 pairs with
        /// BorrowerVoterIDFront 277, and RationCardBack 279 with RationCard 9.
        /// </summary>
        [System.ComponentModel.Description("Aadhaar Back")]
        AadharBack = 166,
        [System.ComponentModel.Description("VoterId Back")]
        VoterIdBack = 167,
        [System.ComponentModel.Description("Proforma Invoice")]
        ProformaInvoice = 168,
        [System.ComponentModel.Description("Credit Subjectivity")]
        CreditSubjectivity = 169,
        [System.ComponentModel.Description("Business Resolution Form")]
        BusinessResolutionForm = 170,
        [System.ComponentModel.Description("Aadhaar Concern Form")]
        AadharConcernForm = 171,
        [System.ComponentModel.Description("Approval Sanction Mail")]
        ApprovalSanctionMail = 172,
        [System.ComponentModel.Description("Credit Pre-Check List")]
        CreditPreCheckList = 173,
        /// <summary>
        /// This is the last member of the gap-free run from 1. The next member, SalarySlip, is
        /// pinned at 201, so 175 to 200 name nothing; without that explicit 201, SalarySlip would
        /// become 175.
        /// </summary>
        [System.ComponentModel.Description("Form-60/PAN Card")]
        Form60_PANCard = 174,
        [System.ComponentModel.Description("Salary Slip")]
        SalarySlip = 201,
        [System.ComponentModel.Description("Salary Slip 2")]
        SalarySlip2 = 202,
        [System.ComponentModel.Description("Bank Statement 2")]
        BankStatement2 = 203,
        [System.ComponentModel.Description("Shop Registration Proof")]
        ShopRegistrationProof = 204,
        [System.ComponentModel.Description("Shop Address Proof")]
        ShopAddressProof = 205,
        [System.ComponentModel.Description("GST Registration Certificate")]
        GSTRegistrationCertificate = 206,
        /// <summary>
        /// Pinned at 259, which leaves 207 to 258 without names after GSTRegistrationCertificate at
        /// 206.
        /// </summary>
        [System.ComponentModel.Description("Restructure Document")]
        RestructureDocument = 259,
        [System.ComponentModel.Description("Fitness 2")]
        Fitness2 = 260,
        [System.ComponentModel.Description("Approval Sanction Mail 2")]
        ApprovalSanctionMail2 = 261,
        [System.ComponentModel.Description("Others 2")]
        Others2 = 262,
        [System.ComponentModel.Description("Gold Collateral Document")]
        GoldCollateralDocument = 263,
        /// <summary>
        /// Bangle through Earpiece take 264 to 268 in order, directly after GoldCollateralDocument
        /// at 263.
        /// </summary>
        [System.ComponentModel.Description("Bangle")]
        Bangle = 264,
        [System.ComponentModel.Description("Necklace")]
        Necklace = 265,
        [System.ComponentModel.Description("Chain")]
        Chain = 266,
        [System.ComponentModel.Description("Rings")]
        Rings = 267,
        [System.ComponentModel.Description("Earpiece")]
        Earpiece = 268,
        /// <summary>
        /// Begins the 276 to 280 block after an unnamed gap from 269 to 275. This value is distinct
        /// from BankPassbook at 141 and PassBook at 83.
        /// </summary>
        [System.ComponentModel.Description("Borrower Bank Passbook")]
        BorrowerBankPassbook = 276,
        [System.ComponentModel.Description("Borrower Voter ID Front")]
        BorrowerVoterIDFront = 277,
        [System.ComponentModel.Description("Borrower Voter ID Back")]
        BorrowerVoterIDBack = 278,
        [System.ComponentModel.Description("Ration Card Back")]
        RationCardBack = 279,
        [System.ComponentModel.Description("Electricity Bill")]
        ElectricityBill = 280,
        /// <summary>
        /// Stands alone at 286, separate from GoldLoanAsset at 73 and GoldCollateralDocument at
        /// 263; 281 to 285 and 287 to 289 name nothing.
        /// </summary>
        [System.ComponentModel.Description("Gold Loan Asset Group Photo")]
        GoldLoanAssetGroupPhoto = 286,
        /// <summary>
        /// Starts the 290 to 310 run, the longest block above 174, which ends with UdyamAadhar.
        /// </summary>
        [System.ComponentModel.Description("Disbursement Kit")]
        DisbursementKit = 290,
        [System.ComponentModel.Description("Disbursement Memo")]
        DisbursementMemo = 291,
        [System.ComponentModel.Description("Franking Document")]
        FrankingDocument = 292,
        [System.ComponentModel.Description("SPDC")]
        SPDC = 293,
        [System.ComponentModel.Description("13 yrs Chain Document")]
        ThirteenyrsChainDocument = 294,
        [System.ComponentModel.Description("Approved Map of Property")]
        ApprovedMapofProperty = 295,
        [System.ComponentModel.Description("Copy of Construction permission")]
        CopyofConstructionpermission = 296,
        [System.ComponentModel.Description("Title Deed")]
        TitleDeed = 297,
        [System.ComponentModel.Description("Mutation Deed")]
        MutationDeed = 298,
        [System.ComponentModel.Description("Deed of Indemnity")]
        DeedofIndemnity = 299,
        [System.ComponentModel.Description("NOC from previous Bank")]
        NOCfrompreviousBank = 300,
        [System.ComponentModel.Description("NOC of Mortigage from Developement Authority")]
        NOCofMortigagefromDevelopementAuthority = 301,
        [System.ComponentModel.Description("Photos of Property")]
        PhotosofProperty = 302,
        [System.ComponentModel.Description("Selfi of Excecutive doing Property Visit")]
        SelfiofExcecutivedoingPropertyVisit = 303,
        [System.ComponentModel.Description("Other Pics")]
        OtherPics = 304,
        [System.ComponentModel.Description("LOD from Other Bank")]
        LODfromOtherBank = 305,
        [System.ComponentModel.Description("Photocopy of Property Docs")]
        PhotocopyofPropertyDocs = 306,
        [System.ComponentModel.Description("Legal Report")]
        LegalReport = 307,
        [System.ComponentModel.Description("Appraiser Report")]
        AppraiserReport = 308,
        [System.ComponentModel.Description("DOGH")]
        DOGH = 309,
        /// <summary>
        /// Value 310, distinct from MSMEClassificationUdyogAadhaar at 161; the two display strings
        /// use different spellings, so neither matches the other by text.
        /// </summary>
        [System.ComponentModel.Description("Udyam Aadhar")]
        UdyamAadhar = 310,
        /// <summary>
        /// Pinned at 350 after an unnamed gap from 311 to 349. The paper form pair at 350 and 351
        /// is separate from NACH at 47 and NACHCancel at 147.
        /// </summary>
        [System.ComponentModel.Description("Paper NACH Form Download")]
        PaperNACHFormDownload = 350,
        [System.ComponentModel.Description("Paper NACH Form Upload")]
        PaperNACHFormUpload = 351,
        /// <summary>
        /// This is the highest value, so a member appended after it without a number would become
        /// 353. Writing a number already in use, such as 352, compiles and makes the new name an
        /// alias: both names then map to one value, and ToString returns just one of them.
        /// </summary>
        [System.ComponentModel.Description("Appraiser Document")]
        AppraiserDocument = 352,
    }
}
