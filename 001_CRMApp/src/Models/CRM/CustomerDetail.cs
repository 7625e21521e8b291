/*
 * Carries a customer's profile: identifiers, verification flags, identity-document dates, and an
 * optional corporate detail. CustomerCorporateDetail2 is a separate, loosely typed corporate
 * record that CustomerDetail does not reference.
 */
using System;

namespace CRMApp.Models.CRM
{
    public class CustomerDetail
    {
        public int CustomerId { get; set; }
        /// <summary>
        /// Object-typed members such as this one accept any value, so readers must check the
        /// runtime type before using it.
        /// </summary>
        public object CreditScore { get; set; }
        public string HouseVerification { get; set; }
        public int CGT { get; set; }
        public int GRT { get; set; }
        public object CentreId { get; set; }
        public bool CreditCheck { get; set; }
        public object CustomerCorporateId { get; set; }
        public CustomerCorporateDetail CustomerCorporateDetail { get; set; }
        public int? EducationQualification { get; set; }
        public string AlternateEmail { get; set; }
        public string FamilyBackground { get; set; }
        public int? CorrespondenceAddressId { get; set; }
        /// <summary>
        /// Nullable dates keep "not given" apart from a real date. Issue and expiry dates are
        /// stored independently, with no check between them.
        /// </summary>
        public DateTime? PassportIssueDate { get; set; }
        public DateTime? PassportExpiryDate { get; set; }
        public DateTime? DrivingLicenseIssueDate { get; set; }
        public DateTime? DrivingLicenseExpiryDate { get; set; }
        public string DematAccountNumber { get; set; }
        public string DematId { get; set; }
        public int? CustMarketvalUDF { get; set; }
    }

    public class CustomerCorporateDetail2
    {
        public string CustomerCorporateId { get; set; }
        public string OrganizationName { get; set; }
        public object IncorporationDate { get; set; }
        public string AddressId { get; set; }
        public object Email { get; set; }
        public string LandLine { get; set; }
        public string NoOfEmployees { get; set; }
        public object GSTNo { get; set; }
        public object PANNo { get; set; }
        public object objCorporateAddress { get; set; }
    }
}
