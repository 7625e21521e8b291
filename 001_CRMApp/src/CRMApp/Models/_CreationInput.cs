/*
 * Collects the inputs for creating one lead: product, asset, loan type, category and segment ids,
 * amount and tenure, owner and source, follow-up date, organization and role, location, scheme,
 * tags, extra JSON-backed settings and several optional ids. Non-nullable ints default to 0 when
 * not supplied, while the int? members let null mean "not given".
 */
using System;
using System.Collections.Generic;

namespace CRMApp.Models.CRM
{
    /// <summary>
    /// Internal, so the class is visible only within its own assembly.
    /// </summary>
    internal class LeadCreationInput
    {
        public int LeadDetailId { get; set; }
        public int ProductTypeId { get; set; }
        public int AssetDetailId { get; set; }
        public int LoanTypeId { get; set; }
        public int LoanCategoryId { get; set; }
        public int LoanSegmentId { get; set; }
        /// <summary>
        /// LoanAmount is decimal while LoanTenure is an int, so the tenure holds whole units only.
        /// </summary>
        public decimal LoanAmount { get; set; }
        public int LoanTenure { get; set; }
        public int LeadOwnerId { get; set; }
        public int IndexNo { get; set; }
        public int LeadSourceId { get; set; }
        public int LeadSourceDetailId { get; set; }
        public int ConditionStatusId { get; set; }
        /// <summary>
        /// Non-nullable, so a missing follow-up date reads as DateTime.MinValue.
        /// </summary>
        public DateTime FollowUpOn { get; set; }
        public int OrganizationId { get; set; }
        public int CompanyRoleId { get; set; }
        public string LeadSourceName { get; set; }
        public int AppCustomerId { get; set; }
        public Location location { get; set; }
        public int SchemeId { get; set; }
        public int? CentreId { get; set; }
        public int? DealerId { get; set; }
        /// <summary>
        /// LeadTags and objLeadJSONViewModal start null until assigned.
        /// </summary>
        public List<int> LeadTags { get; set; }
        public LeadJSONViewModal objLeadJSONViewModal { get; set; }
        public int? SubSegmentId { get; set; }
        public int? ProductCategoryId { get; set; }
        public int? PurposeofLoan { get; set; }
        public int? ComfortableEMI { get; set; }


    }
}
