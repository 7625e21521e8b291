/*
 * Data classes for a full customer view and its related records. CustomerModal is the root and
 * holds identity, address, income, bank and household fields. It also holds lists of credit bureau
 * audits, history, lead notes, tags, documents, contact references, business addresses and
 * authorized signatories. ContactReference, BusinessAddress, AuthorizedSignatory, UploadDocument,
 * Bank and WorkflowData are element or nested types of those members, while Tagging and
 * UploadDocumentTypesByProduct are not referenced from CustomerModal. Every class is a set of
 * auto-properties with no methods, and lists stay null unless assigned, so each must be
 * null-checked before enumerating.
 */
using System;
using System.Collections.Generic;
using CRMApp.UtilityComponents;
namespace CRMApp.Models.CRM
{
    /// <summary>
    /// Describes one tag owned by an organization, classified by enums for the entity kind it
    /// applies to, its tagging type and whether it is system generated, with its state in StatusId.
    /// </summary>
    public class Tagging
    {
        public int TaggingId { get; set; }
        public string Name { get; set; }
        public int OrganizationId { get; set; }
        public EvtatoEntities EntityTypeId { get; set; }
        public TaggingType TaggingTypeId { get; set; }
        public SystemGeneratedTag SystemGenerated { get; set; }
        public TaggingStatus StatusId { get; set; }
    }

    public class BankDetails
    {
        public int BankId { get; set; }
        public string BankName { get; set; }
        public string BranchName { get; set; }
        public string IFSCCode { get; set; }
        /// <summary>
        /// PhoneNo and AccountType are typed object and accept any value; readers must check the
        /// runtime type before converting.
        /// </summary>
        public Object PhoneNo { get; set; }
        public string PointOfContact { get; set; }
        /// <summary>
        /// BankDetailId is nullable while BankId is not, so an unset detail id reads as null but an
        /// unset bank id reads as 0.
        /// </summary>
        public int? BankDetailId { get; set; }
        public string BankNameDisplay { get; set; }
        public Object AccountType { get; set; }
        public string AccountNo { get; set; }
        public string AccountName { get; set; }
    }

    public class ContactReference
    {
        public int ContactReferenceId { get; set; }
        public int EntityId { get; set; }
        public int EntityTypeId { get; set; }
        public string Name { get; set; }
        public string FatherName { get; set; }
        /// <summary>
        /// ContactNumber is a long, so leading zeros are dropped, as with the customer's own
        /// number.
        /// </summary>
        public long ContactNumber { get; set; }
        public int? RelationTypeId { get; set; }
        public ContactReferenceStatus StatusId { get; set; }
        /// <summary>
        /// AddressId is nullable and objAddress is separate, so a reference can carry an address
        /// object with no id, or an id with no object.
        /// </summary>
        public int? AddressId { get; set; }
        public Address objAddress { get; set; }
        public string Remarks { get; set; }
        public string relationName { get; set; }
    }

    public class BusinessAddress
    {
        public int BusinessAddressId { get; set; }
        public string OfficeName { get; set; }
        public long OfficeContactNumber { get; set; }
        public int AddressId { get; set; }
        public Address Address { get; set; }
        public BusinessAddressTypes AddressTypeId { get; set; }
        public int CustomerId { get; set; }
        public BusinessAddressStatus StatusId { get; set; }
        /// <summary>
        /// state, addressType and city are plain strings next to the enum AddressTypeId and the
        /// Address object; nothing here derives them, so they can disagree with those typed values.
        /// </summary>
        public string state { get; set; }
        public string addressType { get; set; }
        public string city { get; set; }
    }
    public class CustomerModal
    {
        public int CustomerId { get; set; }
        public string AadharCard { get; set; }
        public string PanCard { get; set; }
        public string VoterId { get; set; }
        public string Passport { get; set; }
        public int? Salutation { get; set; }
        public int? Gender { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        /// <summary>
        /// DOB is non-nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime DOB { get; set; }
        public string FatherName { get; set; }
        public long ContactNumber { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// AnnualIncome is a decimal here, against a string on CustomerCreationInputModel; an unset
        /// value reads as 0.
        /// </summary>
        public decimal AnnualIncome { get; set; }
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
        public string AadharDocData { get; set; }
        public string PANDocData { get; set; }
        public string VoterDocData { get; set; }
        public string CustomerPhoto { get; set; }
        public List<LstCreditBureauAudit> lstCreditBureauAudit { get; set; } 
        public List<LstCustomerhistory> lstCustomerhistory { get; set; }
        public List<LstLeadHistoryModel> lstLeadHistoryModel { get; set; }
        public List<LeadNotes> lstLeadNotes { get; set; }
        public CustomerCorporateDetail objCustomerCorporateDetail { get; set; }
        public Location location { get; set; }
        /// <summary>
        /// CustomerTags is a list of plain ids while lstCustomerTags holds LstCustomerTag objects;
        /// the two are separate and neither is filled from the other here.
        /// </summary>
        public List<int> CustomerTags { get; set; }
        public ICollection<LstCustomerTag> lstCustomerTags { get; set; }

        public List<UploadDocument> lstCustomerDocuments { get; set; }

        public string PhotoURL { get; set; }
        public string UDF1 { get; set; }
        public string UDF2 { get; set; }
        public string CentreName { get; set; }
        public int StatusId { get; set; }
        public int CountryId { get; set; }
        public string PoliceStation { get; set; }
        public string Landmark { get; set; }
        public List<OrganizationUDF> OrgUDFs { get; set; }
        public CountryAddress CountryAddress { get; set; }


        /// <summary>
        /// objPermanentAddress is separate from the flat AddressLine1, Area, Town, Postcode and
        /// StateId fields above, which hold an address on the model itself.
        /// </summary>
        public Address objPermanentAddress { get; set; }

        public int? EmploymentType { get; set; }
        public ObjPLAssetDetail objPLAssetDetail { get; set; }
        /// <summary>
        /// BankDetailId, BankNo, BankAccountType and BankAccountName sit on the customer beside
        /// objBank, which holds its own BankDetails; the flat fields and the nested object are not
        /// synchronized here.
        /// </summary>
        public int? BankDetailId { get; set; }
        public string BankNo { get; set; }
        public int? BankAccountType { get; set; }
        public string LandLineNumber { get; set; }
        public string RationCard { get; set; }
        public string DrivingLicense { get; set; }
        public string AdditionalInfo { get; set; }
        public int? LanguageId { get; set; }
        public int? ResidentTypeId { get; set; }
        public string OwnerName { get; set; }
        public string Occupation { get; set; }
        public int? StayDuration { get; set; }
        public int? MaritalStatus { get; set; }
        public int? Caste { get; set; }
        public string AlternateMobileNo { get; set; }
        public string ElectricityAccountNo { get; set; }
        public string GASAccountNo { get; set; }
        public string DTHAccountNo { get; set; }
        public CustomerDetail CustomerDetail { get; set; }
        public int? CentreId { get; set; }
        public int? MFIGroupId { get; set; }
        public string Others { get; set; }
        public string BankAccountName { get; set; }


        public List<ContactReference> lstContactReferences { get; set; }
        /// <summary>
        /// lstBusinessAddresses and lstAssignedBusinessAddresses share an element type but are
        /// separate lists; an address may be in one, both or neither.
        /// </summary>
        public List<BusinessAddress> lstBusinessAddresses { get; set; }
        public List<AuthorizedSignatory> lstAuthorizedSignatories { get; set; }
        /// <summary>
        /// lstCustomerCenterIds and lstCentreNames are independent lists, so nothing here matches
        /// an id to a name by position.
        /// </summary>
        public List<int> lstCustomerCenterIds { get; set; }
        public float? RentPerMonth { get; set; }
        public string UDF3 { get; set; }
        public string UDF4 { get; set; }
        public string UDF5 { get; set; }
        public string UDF6 { get; set; }
        public string UDF7 { get; set; }
        public string UDF8 { get; set; }
        public string UDF9 { get; set; }

        public int CustomerArea { get; set; }
        public List<string> lstCentreNames { get; set; }
        public Bank objBank { get; set; }
        public List<BusinessAddress> lstAssignedBusinessAddresses { get; set; }
        /// <summary>
        /// WorkflowData wraps only an id; a null object and an object whose WorkflowDataId is 0 are
        /// different states.
        /// </summary>
        public WorkflowData WorkflowData { get; set; }

        public int? RelationId { get; set; }
        public bool CustomerPhotoExists { get; set; }
        public string AddressLine2 { get; set; }
        public int? NoOfDependencies { get; set; }
        public int? MajorDependencies { get; set; }
        public int? MinorDependencies { get; set; }
        public int EnquiryId { get; set; }
        public int? PostOfficeId { get; set; }
        public string Taluka { get; set; }
    }
    public class WorkflowData
    {
        public int WorkflowDataId { get; set; }
    }
    public class CommonLocationModel
    {
        /// <summary>
        /// Decimal coordinates, unlike the double fields of Location and GeoTag.
        /// </summary>
        public decimal Latitude { get; set; }
        public decimal Longitude { get; set; }
        public int Accuracy { get; set; }
        public string IPAddress { get; set; }
    }

    public class AuthorizedSignatory
    {
        public int AuthorizedSignatoryId { get; set; }
        public int EntityId { get; set; }
        public int AuthorizedSignatoryTypeId { get; set; }
        public int CustomerId { get; set; }
        public AuthorizedSignatoryStatus StatusId { get; set; }
    }
    public class UploadDocument
    {
        public int UploadDocumentId { get; set; }
        public int EntityId { get; set; }
        public EvtatoEntities EntityTypeId { get; set; }
        public string DocumentName { get; set; }
        public UploadDocumentStatus StatusId { get; set; }
        public UploadDocumentProofTypes DocumentProofTypeId { get; set; }
        public int DocumentTypeId { get; set; }
        public DateTime UploadDate { get; set; }
        public int UploadedBy { get; set; }
        /// <summary>
        /// UploadFile holds a single file value and lstUploadFile a list; both exist side by side
        /// and neither is derived from the other.
        /// </summary>
        public string UploadFile { get; set; }

        public List<string> lstUploadFile { get; set; }
        /// <summary>
        /// Explicitly initialized to false, so a new UploadDocument reads false until set.
        /// </summary>
        public bool FromBulkAssets { get; set; } = false;
    }

    public class Bank
    {
        public int BankId { get; set; }
        public string BankName { get; set; }
        public int OrganizationId { get; set; }
        public BankDetails objBankDetails { get; set; }
    }
    public class UploadDocumentTypesByProduct
    {
        public int UploadDocumentTypesByProductId { get; set; }
        public int DocumentTypeId { get; set; }
        public int ProductId { get; set; }
        public int OrganizationId { get; set; }
        public UploadDocumentTypesByProductStatus StatusId { get; set; }

        /// <summary>
        /// Declared virtual so a derived type can override it; DocumentTypeId above is a separate
        /// int and is not kept in step with this object here.
        /// </summary>
        public virtual UploadDocumentType UploadDocumentTypes { get; set; }
        /// <summary>
        /// ErrorMessage travels on the record itself, so a result with a message set can still
        /// carry all its id fields.
        /// </summary>
        public string ErrorMessage { get; set; }
        public bool IsCustomer { get; set; }
    }
    public class UploadDocumentType
    {
        public int UploadDocumentTypeId { get; set; }
        public string DocumentName { get; set; }
        public string Description { get; set; }
    }
}
