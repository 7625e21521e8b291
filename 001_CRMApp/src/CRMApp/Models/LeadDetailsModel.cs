/*
 * Defines the lead shapes used by the app screens: a lead summary with notes and taggings,
 * borrower rows, a vehicle record and workflow history rows. Several read-only properties turn
 * stored values into display text on each read. The vehicle formats its registration date. History
 * rows map task type and status ids to enum descriptions and put a marker string before the task
 * order.
 */
using CRD = CRMApp.UtilityComponents;
using System;
using System.Collections.Generic;

namespace CRMApp.Models.CRM
{
    public class ObjLeadDetailForAPP
    {
        public int LeadDetailId { get; set; }
        public string Branch { get; set; }
        public int ProductTypeId { get; set; }
        public int LoanCategoryId { get; set; }
        public double LoanAmount { get; set; }
        public int LoanTenure { get; set; }
        public string LeadOwner { get; set; }
        public int ConditionStatusId { get; set; }
        public int LeadSourceId { get; set; }
        public string LeadSourceName { get; set; }
        public DateTime FollowUpOn { get; set; }
        public List<LeadNotes> lstNotes { get; set; }
        public string SchemeName { get; set; }
        public List<LeadDetailTagging> LeadDetailTaggings { get; set; }
        public string CentreName { get; set; }
        public int LoanTypeId { get; set; }
        public int? LoanSegmentId { get; set; }
        public string DealerName { get; set; }
        public int LeadStatusId { get; set; }
        /// <summary>
        /// LoanSegmentId, LoanSubSegmentId, ProductCategoryId and PurposeofLoan are nullable ints,
        /// so absent values stay null rather than zero.
        /// </summary>
        public int? LoanSubSegmentId { get; set; }
        public int? ProductCategoryId { get; set; }
        public int? PurposeofLoan { get; set; }
    }
    public class LeadDetailTagging
    {
        public int LeadTaggingId { get; set; }
        public int LeadDetailId { get; set; }
        public int TaggingId { get; set; }
        public int StatusId { get; set; }
        public ObjTagging objTagging { get; set; }
    }

    public class LstLeadCustomerForApp
    {
        public int CIFID { get; set; }
        public int LeadCustomerId { get; set; }
        public string Name { get; set; }
        public string RelationToBorrower { get; set; }
        public Address Address { get; set; }
        public int BorrowerTypeId { get; set; }
        public int OrderTypeId { get; set; }
        public string MobileNumber { get; set; }
    }
    public class ObjLeadVehicleForApp
    {
        public int VehicleId { get; set; }
        public object RegistrationNo { get; set; }
        public string OwnerName { get; set; }
        public string VehicleType { get; set; }
        public int MfgYear { get; set; }
        public string VehicleMakeName { get; set; }
        public string VehicleClass { get; set; }
        public string VehicleVariant { get; set; }
        public object InsuranceNo { get; set; }
        public object InsuranceExpireDate { get; set; }
        public string CreatedBy { get; set; }
        public double InvoiceAmount { get; set; }
        public DateTime? DateOfReg { get; set; }
        public string RegDate
        {
            // The null-conditional operator makes RegDate null when DateOfReg has no value.
            // Otherwise the date is written as a two-digit day, a two-digit month and a four-digit
            // year, joined by hyphens.
            get { return DateOfReg?.ToString("dd-MM-yyyy"); }
        }
    }

    public class LstLeadWFHistory
    {  
        public int TaskOrderId { get; set; }       
        public int TaskTypeId { get; set; }
        /// <summary>
        /// TaskType casts TaskTypeId to TaskTypes and returns its enum description. The setter is
        /// empty, so any assigned value is discarded and the text always follows TaskTypeId.
        /// </summary>
        public string TaskType { get { return CRD.AppConstants.GetEnumDescription((CRD.TaskTypes)TaskTypeId); } set { } }
        public string TaskDesc { get; set; }      
        public int TaskStatusId { get; set; } 
        /// <summary>
        /// TaskStatus has only a getter and derives its text from TaskStatusId through the
        /// TasksStatus enum.
        /// </summary>
        public string TaskStatus { get { return CRD.AppConstants.GetEnumDescription((CRD.TasksStatus)TaskStatusId); }  }     
        public string TaskApprovedBy { get; set; }      
        public DateTime? TaskApprovedOn { get; set; }      
        public string TaskRemarks { get; set; }       
        public DateTime? TaskInitiatedOn { get; set; }     
        public DateTime? LeadInitiatedDate { get; set; }
        public string LeadCreatedBy { get; set; }      
        public string TAT { get; set; }


        /// <summary>
        /// str is a public field that strTaskOrderId places in front of the order number, so
        /// changing it on one instance changes only that row's label.
        /// </summary>
        public string str = "# ";


        public string strTaskOrderId
        {
            get
            {
                // With the default prefix, a TaskOrderId of 7 yields the label "# 7".
                return str + TaskOrderId.ToString();
            }
        }       
    }
}
