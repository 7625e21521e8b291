/*
 * Groups models for PDD documents, task-level uploads and OTP checks on customers.
 * OTPValidationTaskModal is the centre of the OTP flow. It carries the OTPSession being checked,
 * the entered code, the customers to validate and the SMS details in SendSMSVM. It also holds
 * result flags such as IsSuccess and IsExpired, along with ErrorMessage. OTPVerifyModel repeats
 * just those three result members. RuleEngineDeviation records a message against a task.
 */
using CRD = CRMApp.UtilityComponents;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Collections.Generic;

namespace CRMApp.Models.CRM
{
    public class PDDDocumentsModel
    {
        /// <summary>
        /// PDDDocumentsModel keeps the document view models plus two integer lists named for PDD
        /// and pre documents; those lists hold numbers, not document objects.
        /// </summary>
        public List<BulkDocViewModel> lstbulkDocViewModels { get; set; }
        public List<int> lstPDDDocuments { get; set; }
        public List<int> lstPreDocuments { get; set; }
    }
    public class PDDTaskDocuments
    {
        public CRD.UploadDocumentTypes DocumentType { get; set; }
        public string txtFileName { get; set; }
        public string UploadFile { get; set; }
        /// <summary>
        /// ms holds file contents as raw bytes, while UploadFile and lstUploadFile hold strings, so
        /// an upload can travel in either form.
        /// </summary>
        public byte[] ms { get; set; }
        /// <summary>
        /// TaskId is nullable here, unlike TaskDocuments.TaskId, so a document need not be tied to
        /// a task.
        /// </summary>
        public int? TaskId { get; set; }
        public List<string> lstUploadFile { get; set; }
    }

    public class OTPTaskViewModalApp
    {
        public int TaskDataId { get; set; }
        public int TaskId { get; set; }
        public int TaskTypeId { get; set; }
        public string TaskDesc { get; set; }
        public DateTime TaskInitiatedOn { get; set; }
        /// <summary>
        /// InitiatedOn drops the time part with .Date and formats the day as dd-MM-yyyy on each
        /// read.
        /// </summary>
        public string InitiatedOn { get { return TaskInitiatedOn.Date.ToString("dd-MM-yyyy"); } }
        public int WorkflowDataId { get; set; }
        public int WorkflowId { get; set; }
        public int WorkflowTypeId { get; set; }
        public string WorkflowDesc { get; set; }
        public int WorkflowStatus { get; set; }
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        /// <summary>
        /// ContactNumber and the mobile numbers below are long, so a leading zero in a number is
        /// not kept.
        /// </summary>
        public long ContactNumber { get; set; }
        public string CustOrganizationName { get; set; }
        public string CreatedBy { get; set; }
        public CRD.enumContactType EntityType { get; set; }
    }

    public class OTPValidationTaskModal
    {
        public OTPSession objOTPSession { get; set; }
        public string OTPCode { get; set; }
        public bool IsExpired { get; set; }
        public List<OTPValidationCustomers> lstCustomers { get; set; }
        public bool IsSuccess { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsRequested { get; set; }
        public long MobileNo { get; set; }
        public int CustomerId { get; set; }
        public int FinanceId { get; set; }
        public SendSMSVM objSMSVM { get; set; }
        /// <summary>
        /// EncryptedOTP holds bytes while RawOTP holds a string, so the model can carry a code in
        /// both forms.
        /// </summary>
        public byte[] EncryptedOTP { get; set; }
        public string RawOTP { get; set; }
        public long CustomerUpdateWFMobileNo { get; set; }
        public int WorkflowDataId { get; set; }
        public int TaskDataId { get; set; }
        public int ApprovalTypeId { get; set; }
        public string Comments { get; set; }
    }

    public class OTPVerifyModel
    {
        public bool IsSuccess { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsExpired { get; set; }
    }
    /// <summary>
    /// OTPSession ties a code to an entity through EntityId and EntityType, with created and expiry
    /// times. ValidatedOn and ValidatedBy are nullable and stay null until they are set.
    /// </summary>
    public class OTPSession
    {
        public int OTPId { get; set; }
        /// <summary>
        /// OTP is stored as bytes and DecryptedOTP as text, and nothing in this class converts
        /// between them.
        /// </summary>
        public byte[] OTP { get; set; }
        public int EntityId { get; set; }
        public CRMApp.UtilityComponents.EvtatoEntities EntityType { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ExpiryDate { get; set; }
        public CRMApp.UtilityComponents.OTPSessionStatus StatusId { get; set; }
        public int CreatedBy { get; set; }
        public int? SessionId { get; set; }
        public int OrganizationId { get; set; }
        public DateTime? ValidatedOn { get; set; }
        public int? ValidatedBy { get; set; }
        public string Remarks { get; set; }
        public CRMApp.UtilityComponents.enumChannelAccess ChannelAccess { get; set; }
        public int? VirtualEntityId { get; set; }
        public long? MobileNo { get; set; }
        public UserProfile objValidatedUser { get; set; }
        public string DecryptedOTP { get; set; }
    }

    public class  OTPValidationCustomers
    {
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        public DateTime? ValidatedUpto { get; set; }
        public string Remarks { get; set; }
        public long MobileNo { get; set; }
        public int? OTPId { get; set; }
        public CRMApp.UtilityComponents.EvtatoEntities EntityType { get; set; }
        public CRMApp.UtilityComponents.LoanBorrowerTypes BorrowerType { get; set; }
        public int EntityId { get; set; }
        /// <summary>
        /// OTPValidDays is nullable while MobileNoValidDays is a plain int, so an unset
        /// mobile-number window reads as zero.
        /// </summary>
        public int? OTPValidDays { get; set; }
        /// <summary>
        /// StatusId is a nullable OTPSessionStatus, so a customer row can have no session status at
        /// all.
        /// </summary>
        public CRMApp.UtilityComponents.OTPSessionStatus? StatusId { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public int MobileNoValidDays { get; set; }
        public bool IsValidated { get; set; }
        public bool IsOTPRequested { get; set; }
        public string ValidatedBy { get; set; }
        public DateTime ValidatedOn { get; set; }
        public CRMApp.UtilityComponents.enumContactType CustomerEntityType { get; set; }
    }



    public class SendSMSVM
    {
        public string URL { get; set; }
        public int JobId { get; set; }
        public string VoiceJobId { get; set; }
        public int SMSCount { get; set; }
        public string Host { get; set; }
        public int SMSDetailId { get; set; }
        public int EntityId { get; set; }
        public int EntityTypeId { get; set; }
        public int TranId { get; set; }
        public DateTime SentTime { get; set; }
        public string SMSMsg { get; set; }
        public CRD.SMSVendors SMSVendorId { get; set; }
        public string SMSSenderId { get; set; }
        public string SMSUserName { get; set; }
        public string SMSPassword { get; set; }
        public string ProviderName { get; set; }
        public string ProviderResp { get; set; }
        public int SMSLogId { get; set; }
    }

    public class RuleEngineDeviation
    {
        /// <summary>
        /// Links one deviation message to a TaskDataId.
        /// </summary>
        public int RuleEngineDeviationId { get; set; }
        public int TaskDataId { get; set; }
        public string DeviationMessage { get; set; }
    }
}
