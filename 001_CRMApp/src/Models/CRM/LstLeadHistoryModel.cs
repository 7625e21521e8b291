/*
 * Describes one loan linked to a lead, as a lead-history row. Read-only properties turn
 * LoanTypeId, LoanStatus and LeadStatus into enum descriptions and CustomerTypeId into a role
 * label.
 */
using CRMApp.UtilityComponents;
using System;

namespace CRMApp.Models.CRM
{
    public class LstLeadHistoryModel
    {
        public int LeadDetailId { get; set; }
        public int LoanTypeId { get; set; }
        public int LoanId { get; set; }
        public string LoanType { get { return ((UtilityComponents.LoanTypes)LoanTypeId).GetEnumDescription(); } }
        public string LoanNo { get; set; }
        private string str = "# ";

        /// <summary>
        /// Prefixes LoanNo with "# "; when LoanNo is null, string concatenation treats it as empty
        /// and returns just "# ".
        /// </summary>
        public string strLoanNo { get { return str + LoanNo; } }

        public DateTime? AgreementDate { get; set; }
        public int LoanStatus { get; set; }
        public string LoanStatusName { get { return ((UtilityComponents.FinanceStatus)LoanStatus).GetEnumDescription(); } }
        public double LoanAmount { get; set; }
        public int LeadStatus { get; set; }
        public string LeadStatusName { get { return ((UtilityComponents.LeadStatus)LeadStatus).GetEnumDescription(); } }
        public int CustomerTypeId { get; set; }
        /// <summary>
        /// Uses the same rule as the customer history model: 0 means "Borrower" and any other value
        /// means "Guarantor".
        /// </summary>
        public string CustomerType { get { return ((CustomerTypeId == 0) ? "Borrower" : "Guarantor"); } }
        public int OrderType { get; set; }
    }
}
