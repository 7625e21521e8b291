/*
 * Input shape for creating or editing a customer. It holds identity numbers, name and birth
 * details, address parts, links to a lead and a borrower type, and document data as strings. It
 * also has eighteen numbered UDF strings and nested detail objects. OrganizationProduct is an id
 * and name pair, and Location is a captured coordinate with accuracy and IP address. None of the
 * classes contain logic; unset reference members are null, and unset value members are 0, false or
 * DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

namespace CRMApp.Models.CRM
{
    public class OrganizationProduct
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
    }
    public class CustomerCreationInputModel
    {
        public int CustomerId { get; set; }
        public string AadharCard { get; set; }
        public string CenterName { get; set; }
        public int Salutation { get; set; }
        public int Gender { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// DOB is a non-nullable DateTime, so a missing birth date arrives as DateTime.MinValue and
        /// passes any null check.
        /// </summary>
        public DateTime DOB { get; set; }
        public string FatherName { get; set; }
        /// <summary>
        /// Stored as a long: a number entered as 09876543210 becomes 9876543210, and separators or
        /// a leading plus sign cannot be kept.
        /// </summary>
        public long ContactNumber { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// AnnualIncome is a string here but a decimal on CustomerModal, so moving between the two
        /// needs an explicit parse that can fail on non-numeric text.
        /// </summary>
        public string AnnualIncome { get; set; }
        public int AddressId { get; set; }
        public string AddressLine1 { get; set; }
        public string Area { get; set; }
        public string Town { get; set; }
        public string Postcode { get; set; }
        public int StateId { get; set; }
        public int LeadDetailId { get; set; }
        public int LeadCustomerId { get; set; }
        public int EntityType { get; set; }
        /// <summary>
        /// RelationToBorrower and RelationId are both nullable ints held apart; nothing here keeps
        /// them equal.
        /// </summary>
        public int? RelationToBorrower { get; set; }
        public int LoanBorrowerTypeId { get; set; }
        public int GuarantorTypeId { get; set; }
        public int OrderTypeId { get; set; }
        /// <summary>
        /// Document payloads travel as strings on the model itself; AadharDocData, PANDocData and
        /// the other DocData members sit beside lstCustomerDocuments, which carries UploadDocument
        /// entries instead.
        /// </summary>
        public string AadharDocData { get; set; }
        public string PANDocData { get; set; }
        public string CustomerPhoto { get; set; }
        public Location location { get; set; }
        public CustomerCorporateDetail objCustomerCorporateDetail { get; set; }
        public List<int> CustomerTags { get; set; }
        /// <summary>
        /// UDF1 to UDF18 are independent free-text slots; CustomerModal declares only UDF1 to UDF9,
        /// so values in UDF10 and above have no matching member there.
        /// </summary>
        public string UDF1 { get; set; }
        public string UDF2 { get; set; }
        public int? CentreId { get; set; }
        public string PanCard { get; set; }
        public int CountryId { get; set; }
        public string PoliceStation { get; set; }
        public string Landmark { get; set; }
        public List<UploadDocument> lstCustomerDocuments { get; set; }

        public string DrivingLicense { get; set; }
        public string VoterId { get; set; }
        public string Passport { get; set; }
        public int? RelationId { get; set; }
        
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
        public int? EmploymentType { get; set; }
        public string ContactReference { get; set; }
        public string RationCard { get; set; }
        public string AlternateMobileNo { get; set; }
        public bool CustomerPhotoExists { get; set; }
        public ObjPLAssetDetail objPLAssetDetail { get; set; }
        public int LanguageId { get; set; }
        public CustomerDetail CustomerDetail { get; set; }

        public string DrivingLicenseDocData { get; set; }
        public string VoterDocData { get; set; }
        public string Form60DocData { get; set; }
        public string AddressLine2 { get; set; }
        public int? NoOfDependencies { get; set; }
        public int? MajorDependencies { get; set; }
        public int? MinorDependencies { get; set; }
        public int EnquiryId { get; set; }
        public int? PostOfficeId { get; set; }
        public string Taluka { get; set; }
    }
    public class Location
    {
        /// <summary>
        /// Coordinates are doubles here, while CommonLocationModel uses decimal for the same
        /// fields, so converting between the two can change precision.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public int Accuracy { get; set; }
        public string IPAddress { get; set; }
    }
}
