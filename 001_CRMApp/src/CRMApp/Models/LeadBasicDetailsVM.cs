/*
 * Bundles a loan-type map keyed by int id with a list of segment rows for one view.
 */
using System.Collections.Generic;

namespace CRMApp.Models.CRM
{
    public class LeadBasicDetailsVM
    {
        public Dictionary<int, string> lstLoanTypes { get; set; }
        public List<LoanSegmentVM> lstSegments { get; set; }
    }

    /// <summary>
    /// Each segment row carries its own sub-loan type id, name and state id.
    /// </summary>
    public class LoanSegmentVM
    {
        public int LoanSegmentId { get; set; }
        public int SubLoanTypeId { get; set; }
        public string SubLoanType { get; set; }
        public int LoanStateId { get; set; }
    }

}
