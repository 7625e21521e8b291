/*
 * Holds one customer's record as a flat set of settable values. These cover identity numbers,
 * personal and contact details, address, lead and loan linkage, bank details, free-form UDF
 * strings, and lists of audits, history, notes, tags and documents. Its only logic is in read-only
 * computed properties, which derive display values from the stored fields on every read, so they
 * follow the latest assignments and are never set directly. Several members are typed as object,
 * so callers must cast whatever was placed there.
 */
using CRMApp.UtilityComponents;
using System;
using System.Collections.Generic;

namespace CRMApp.Models.CRM
{
    public class CustomerDetails
    {
        public int CustomerId { get; set; }
        public string AadharCard { get; set; }
        public string PanCard { get; set; }
        public string VoterId { get; set; }
        public string Passport { get; set; }
        /// <summary>
        /// Salutation and Gender are stored as raw nullable integers, and this class does not
        /// convert them to text.
        /// </summary>
        public int? Salutation { get; set; }
        public int? Gender { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public DateTime? DOB { get; set; }
        public string FatherName { get; set; }
        public string ContactNumber { get; set; }
        public string Email { get; set; }
        public double? AnnualIncome { get; set; }
        public int AddressId { get; set; }
        public string AddressLine1 { get; set; }
        public string Area { get; set; }
        public string Town { get; set; }
        public string Postcode { get; set; }
        public int StateId { get; set; }
        public int LeadDetailId { get; set; }
        public int LeadCustomerId { get; set; }
        public int EntityType { get; set; }
        public int? RelationToBorrower { get; set; }
        public int LoanBorrowerTypeId { get; set; }
        public int GuarantorTypeId { get; set; }
        public int OrderTypeId { get; set; }
        public object AadharDocData { get; set; }
        public object PANDocData { get; set; }
        public object VoterDocData { get; set; }
        public object CustomerPhoto { get; set; }
        /// <summary>
        /// Nothing here creates the list properties, so they stay null until assigned and readers
        /// should check before iterating.
        /// </summary>
        public List<LstCreditBureauAudit> lstCreditBureauAudit { get; set; }
        public List<LstCustomerhistory> lstCustomerhistory { get; set; }
        public List<LstLeadHistoryModel> lstLeadHistoryModel { get; set; }
        public List<LeadNotes> lstLeadNotes { get; set; }
        public CustomerCorporateDetail objCustomerCorporateDetail { get; set; }
        public object location { get; set; }
        public object CustomerTags { get; set; }
        public List<LstCustomerTag> lstCustomerTags { get; set; }
        public List<LstCustomerDocument> lstCustomerDocuments { get; set; }
        public string PhotoURL { get; set; }
        public string CentreName { get; set; }
        public int StatusId { get; set; }
        public List<OrganizationUDF> OrgUDFs { get; set; }
        public CountryAddress CountryAddress { get; set; }
        public string UDF1 { get; set; }
        public string UDF2 { get; set; }
        public int CountryId { get; set; }
        public string PoliceStation { get; set; }
        public string Landmark { get; set; }
        public List<string> lstCentreNames { get; set; }
        public int? BankDetailId { get; set; }
        public string BankNo { get; set; }
        public int? BankAccountType { get; set; }
        /// <summary>
        /// Null when BankAccountType is null. Otherwise the integer is cast to the BankAccountType
        /// enum and its description comes from GetEnumDescription. The fully qualified enum name is
        /// needed because this class has a property with the same name.
        /// </summary>
        public string AccountTypeName { get { return BankAccountType != null ? ((UtilityComponents.BankAccountType)BankAccountType).GetEnumDescription() : null; } }
        public int? ResidentTypeId { get; set; }


        public string RationCard { get; set; }
        public string BankAccountName { get; set; }

        public GeoTag objGeoTags { get; set; }
        public string DrivingLicense { get; set; }
        public string ErrorMessage { get; set; }
        public string UDF3 { get; set; }
        public string UDF4 { get; set; }
        public string UDF5 { get; set; }
        public string UDF6 { get; set; }
        public string UDF7 { get; set; }
        public string UDF8 { get; set; }
        public string UDF9 { get; set; }
        public string UDF10 { get; set; }
        public string UDF11 { get; set; }
        public string UDF12 { get; set; }
        public string UDF13 { get; set; }
        public string UDF14 { get; set; }
        public string UDF15 { get; set; }
        public string UDF16 { get; set; }
        public string UDF17 { get; set; }
        public string UDF18 { get; set; }
        public string CustMarketvalUDF { get; set; }
        public int? MaritalStatus { get; set; }
        public string EmploymentType { get; set; }
        public string AlternateMobileNo { get; set; }
        /// <summary>
        /// Each masked value is rebuilt on every read by passing the matching raw field and the
        /// number 4 to AppConstants.GetMaskedText. The raw PanCard, Passport, VoterId,
        /// DrivingLicense, RationCard and AadharCard values stay stored unchanged alongside them.
        /// </summary>
        public string MaskedPANCard { get { return AppConstants.GetMaskedText(PanCard, 4); } }
        public string MaskedPassport { get { return AppConstants.GetMaskedText(Passport, 4); } }
        public string MaskedVoterId { get { return AppConstants.GetMaskedText(VoterId, 4); } }
        public string MaskedDrivingLicense { get { return AppConstants.GetMaskedText(DrivingLicense, 4); } }
        public string MaskedRationCard { get { return AppConstants.GetMaskedText(RationCard, 4); } }
        public string MaskedAadarCard { get { return AppConstants.GetMaskedText(AadharCard, 4); } }
        public int? PostOfficeId { get; set; }
        public string Taluka { get; set; }
        public List<TeleVerificationAudit> lstTeleVerificationAudit { get; set; }
        public List<LstFieldInvestigationAudit> lstFieldInvestigationAudit { get; set; }
        public int LanguageId { get; set; }
        /// <summary>
        /// CustomerDetail and objCustomerCorporateDetail are separate nested objects, and nothing
        /// here copies values between them and this class's own flat fields.
        /// </summary>
        public CustomerDetail CustomerDetail { get; set; }
        public int? StayDuration { get; set; }
        public string AdditionalInfo { get; set; }
        /// <summary>
        /// Relies on the lifted nullable comparison. A StayDuration of 2 makes 2 &lt; 3 true, so
        /// the result is false, while 3 or 5 give true. A null makes the comparison false, so an
        /// unset duration also gives true.
        /// </summary>
        public bool IsAdditionalInfoVisible { get { return !(StayDuration < 3) ? true : false; } }
        public string AddressLine2 { get; set; }
        public int? NoOfDependencies { get; set; }
        public int? MajorDependencies { get; set; }
        public int? MinorDependencies { get; set; }
        public int EnquiryId { get; set; }
    }
}
