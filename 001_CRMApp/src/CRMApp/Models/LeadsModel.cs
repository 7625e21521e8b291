/*
 * Represents one row of a lead list, with display text computed from stored ids. ProductType reads
 * ProductTypeId through the LoanTypes enum, and Status reads StatusId through LeadStatus.
 */
using CRD = CRMApp.UtilityComponents;
using System;

namespace CRMApp.Models.CRM
{
    public class LeadsModel
    {
        public int IndexNo { get; set; }
        /// <summary>
        /// strIndex prepends the public str field to IndexNo, so an IndexNo of 12 shows as "# 12".
        /// </summary>
        public string strIndex { get { return str + IndexNo.ToString(); } }
        public int LeadDetailId { get; set; }
        public string PrimaryBorrowerName { get; set; }
        public int ProductTypeId { get; set; }
        public string LeadOwnerName { get; set; }
        public int LeadSourceId { get; set; }
        public int ConditionStatusId { get; set; }
        public int LoanTypeId { get; set; }
        /// <summary>
        /// ProductType casts ProductTypeId, not LoanTypeId, to LoanTypes.
        /// </summary>
        public string ProductType { get { return CRD.AppConstants.GetEnumDescription((CRD.LoanTypes)ProductTypeId); } }
        public int StatusId { get; set; }
        public string Status { get { return CRD.AppConstants.GetEnumDescription((CRD.LeadStatus)StatusId); } }
        public string CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        public int CAMCount { get; set; }
        public int ProposalCount { get; set; }
        public bool IsLeadDeleteEnabled { get; set; }
        public string Comments { get; set; }


        public string str = "# ";





    }
}
