/*
 * Data classes for customer contact handling: a duplicate-check result carrying the identity
 * numbers tested, a tele-verification audit record, a contact list row and a contact repair row.
 * Only ContactsList and ContactRepairModel contain logic. Each has a read-only strCustomerId that
 * prefixes CustomerId with a hash, rebuilt on every read from the current CustomerId.
 */
using System;
using CRMApp.UtilityComponents;
namespace CRMApp.Models.CRM
{
    public class CustomerDuplicateCheckModel
    {
        public int DuplicateCount { get; set; }
        public CustomerIdentifier CustomerIdentifier { get; set; }
        public int CustomerId { get; set; }
        /// <summary>
        /// ContactNo is a long while LandLineNo and the identity numbers are strings, so a contact
        /// number keeps no leading zeros or separators.
        /// </summary>
        public long ContactNo { get; set; }
        public string LandLineNo { get; set; }
        public string PANCard { get; set; }
        public string DrivingLicense { get; set; }
        public string AadarCard { get; set; }
        public string RationCard { get; set; }
        public string Passport { get; set; }
        public string VoterId { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsContactExists { get; set; }
        public enumContactType EntityType { get; set; }
    }

    public class TeleVerificationAudit
    {
        public int TVRAuditId { get; set; }
        public int EntityId { get; set; }
        public EvtatoEntities EntityType { get; set; }
        public enumTVRResult TVRResult { get; set; }
        public DateTime TVRDate { get; set; }
        public int CreatedBy { get; set; }
        public UserProfile objUserProfile { get; set; }
        public string TVRAuthority { get; set; }
        public string TVRRemarks { get; set; }        
        public TasksVerificationType VerificationTypeId { get; set; }
        /// <summary>
        /// QuestionSetAnswerId and TaskDataId are nullable, so an audit with neither link set
        /// stores null, not 0.
        /// </summary>
        public int? QuestionSetAnswerId { get; set; }
        public int? TaskDataId { get; set; }
        public string txtTVRDocumentName { get; set; }
        public bool IsFromLeadContact { get; set; }
    }
    public class ContactsList
    {
        public int CustomerId { get; set; }
        public string Name { get; set; }
        public int ContactType { get; set; }
        /// <summary>
        /// ContactNumber is typed object, so it may hold a number or a string and needs a type
        /// check before arithmetic or formatting.
        /// </summary>
        public object ContactNumber { get; set; }
        public string Email { get; set; }
        public string DocumentName { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public string DocumentIdNo { get; set; }
        public string AadharCard { get; set; }
        public int CustomerStatus { get; set; }
        public int LoanNo { get; set; }
        public int LoanStatus { get; set; }
        public int DocumentType { get; set; }
        public string AssetDetails { get; set; }
        public int LoanType { get; set; }
        public string AgreementNo { get; set; }
        public int BranchId { get; set; }
        public string City { get; set; }


        /// <summary>
        /// Concatenates strId with the id: with the default prefix and CustomerId 42 it returns "#
        /// 42", with a space.
        /// </summary>
        public string strCustomerId
        {
            get
            {
                return strId + CustomerId.ToString();
            }
        }
        /// <summary>
        /// Public mutable field, not a property; changing it on one instance changes only that
        /// instance's strCustomerId.
        /// </summary>
        public string strId = "# ";
    }
    public class ContactRepairModel 
    {
        public int WorkflowDataId { get; set; }
        public int TaskDataId { get; set; }
        public string Comments { get; set; }
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string ContactNumber { get; set; }
        public string FatherName { get; set; }

        public string Town { get; set; }

        /// <summary>
        /// Unlike ContactsList, the prefix is fixed and has no space: CustomerId 42 gives "#42", so
        /// the two formats differ when compared as strings.
        /// </summary>
        public string strCustomerId
        {
            get
            {
                return "#" + CustomerId.ToString();
            }
        }

    }


}
