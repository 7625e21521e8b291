/*
 * Models a lead record and the wider payload around it. LeadRootModel wraps a LeadDetailsModel in
 * objLeadDetail, next to many loosely typed object members and flags. LeadDetailsModel in turn
 * holds its contact and a list of LeadOtherInformation entries. Many members are declared as
 * object, so their contents have no compile-time type and callers must cast or inspect them. The
 * root and the detail each have their own LeadDetailId, and nothing here keeps the two in step.
 */
using System;
using System.Collections.Generic;

namespace CRMApp.Models.CRM
{
    public class LeadDetailsModel
    {
        public int LeadDetailId { get; set; }
        public int ProductTypeId { get; set; }
        public int AssetDetailId { get; set; }
        public int LoanTypeId { get; set; }
        public int LoanCategoryId { get; set; }
        public double LoanAmount { get; set; }
        /// <summary>
        /// ObjLeadDetail and ObjLeadDetailForAPP store LoanTenure as int, but this class uses
        /// double for LoanTenure and IndexNo. Assigning these values to the int versions needs an
        /// explicit cast.
        /// </summary>
        public double LoanTenure { get; set; }
        public int LeadOwnerId { get; set; }
        public double IndexNo { get; set; }
        public UserProfile UserProfile { get; set; }
        public int LeadSourceId { get; set; }
        public int LeadSourceDetailId { get; set; }
        public string LeadSourceNameContactId { get; set; }
        public ObjContact objContact { get; set; }
        public object LeadSourceNameCustomerId { get; set; }
        public object objCustomer { get; set; }
        /// <summary>
        /// ConditionStatusId is a string here while ObjLeadDetailForAPP keeps it as int, so values
        /// must be parsed when moving between the two.
        /// </summary>
        public string ConditionStatusId { get; set; }
        /// <summary>
        /// FollowUpOn and CreatedOn are not nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime FollowUpOn { get; set; }
        public DateTime CreatedOn { get; set; }
        public int CreatedBy { get; set; }
        public object CreatedByUser { get; set; }
        public int StatusId { get; set; }
        public int OrganizationId { get; set; }
        public int CompanyRoleId { get; set; }
        public List<LeadOtherInformation> LeadOtherInformations { get; set; }
        public List<object> LeadValuationDetails { get; set; }
        public List<object> LeadDetailTaggings { get; set; }
        public object LeadTags { get; set; }
        public object CompanyRole { get; set; }
        public object lstLeadCustomers { get; set; }
        public int CustomerCount { get; set; }
        public int GuarantorCount { get; set; }
        public string PrimaryBorrowerName { get; set; }
        public object lstCustomers { get; set; }
        public object lstContacts { get; set; }
        public object lstDSTUsers { get; set; }
        public string LeadSourceName { get; set; }
        public object LeadSourceNameDSTId { get; set; }
        public object objDSTContact { get; set; }
        public object LeadDetailTags { get; set; }
        public object lstProposal { get; set; }
        public object lstCreditAssessmentMemo { get; set; }
    }

    /// <summary>
    /// Every member is a string, including the ids and amounts, so any numeric use requires parsing
    /// by the caller.
    /// </summary>
    public class LeadOtherInformation
    {
        public string LeadOtherInformationId { get; set; }
        public string LeadDetailId { get; set; }
        public string RequireBodyFunding { get; set; }
        public string BodyLoanAmount { get; set; }
        public string BodyLoanTenure { get; set; }
        public string RequireInsurance { get; set; }
        public string RequireLoanSuraksha { get; set; }
        public object Remarks { get; set; }
        public object BodyManufactureId { get; set; }
        public object objBodyManufacturer { get; set; }
        public string LoanSurakshaAmt { get; set; }
        public string AdvanceInsuranceAmt { get; set; }
    }

    public class LeadRootModel
    {
        public int LeadDetailId { get; set; }
        public LeadDetailsModel objLeadDetail { get; set; }
        public object lstLeadDetailCustomers { get; set; }
        public object lstLeadDetailGuarantors { get; set; }
        public object objNewVehicleModel { get; set; }
        public object objNewVehicleRegistrationModel { get; set; }
        public object objCustomer { get; set; }
        public int BorrowerType { get; set; }
        public object objVehicle { get; set; }
        public object objLeadOtherInformation { get; set; }
        public object objLeadValuationDetail { get; set; }
        public object lstLeadModel { get; set; }
        public object lstLeadDetails { get; set; }
        public int WorkFlowDataId { get; set; }
        /// <summary>
        /// IsMakeProposal, IsEditLeadCustomer, IsDuplicateCustomer and IsLMS are false until they
        /// are set.
        /// </summary>
        public bool IsMakeProposal { get; set; }
        public bool IsEditLeadCustomer { get; set; }
        public bool IsDuplicateCustomer { get; set; }
        public object lstAllLeadCustomers { get; set; }
        public object lstCustomerLeadTabHistory { get; set; }
        public object lstBodyManufactures { get; set; }
        public int CustomerId { get; set; }
        public bool IsLMS { get; set; }

        /// <summary>
        /// This LoanTypeId is a separate field from objLeadDetail.LoanTypeId, and the two are not
        /// linked.
        /// </summary>
        public int LoanTypeId { get; set; }
        public object PLAssetDetail { get; set; }
        public object PLSalaryBorrower { get; set; }
        public object PLOrganizationBorrower { get; set; }
        public object LoanCreationModel { get; set; }
        /// <summary>
        /// ErrorMessage lives on the root beside the data members, so one object can carry both a
        /// payload and a message.
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
