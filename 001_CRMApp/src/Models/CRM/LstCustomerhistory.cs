/*
 * Describes one loan in a customer's history, with loan, branch, vehicle, payment-count and
 * address fields. Read-only properties turn the stored integer codes into display text: LoanType
 * and LoanStatus go through enum descriptions, and CustomerTypeId becomes a role label. The
 * properties do no checks of their own, so callers must fill the stored values before reading the
 * derived ones.
 */
using CRMApp.UtilityComponents;
using System;

namespace CRMApp.Models.CRM
{
    public class LstCustomerhistory
    {
        public int LoanType { get; set; }
        public int LoanId { get; set; }
        public string LoanNo { get; set; }
        private string str = "# ";

        /// <summary>
        /// Builds its text from LoanId, not from LoanType or LoanNo; for example, LoanId 42 gives
        /// "# 42".
        /// </summary>
        public string strLoanTypeId { get { return str + LoanId.ToString(); } }

        public DateTime AgreementDate { get; set; }
        public int Tenure { get; set; }
        public int BranchId { get; set; }
        public string BranchName { get; set; }
        public object CustomerName { get; set; }
        public int Pending { get; set; }
        public int Ontime { get; set; }
        public int Late { get; set; }
        public int Defaulted { get; set; }
        public int UnpaidEMIs { get; set; }
        public int SettlementType { get; set; }
        public int CustomerTypeId { get; set; }
        /// <summary>
        /// Only a CustomerTypeId of 0 gives "Borrower"; every other value, including negatives,
        /// gives "Guarantor".
        /// </summary>
        public string CustomerType { get { return ((CustomerTypeId == 0) ? "Borrower" : "Guarantor"); } }
        public int LoanStatus { get; set; }
        /// <summary>
        /// Casts the stored LoanType integer to the LoanTypes enum, so an integer with no matching
        /// member still reaches GetEnumDescription unchanged.
        /// </summary>
        public string LoanTypeName { get { return ((UtilityComponents.LoanTypes)LoanType).GetEnumDescription(); } }
        public string LoanStatusName { get { return ((UtilityComponents.FinanceStatus)LoanStatus).GetEnumDescription(); } }
        public int VehicleId { get; set; }
        public int FinanceCount { get; set; }
        public object RegistrationNo { get; set; }
        public string LoanAmount { get; set; }
        public int OntimePayments { get; set; }
        public int PendingPayments { get; set; }
        public int LatePayments { get; set; }
        public int MissedEMI { get; set; }
        public object FinanceStatus { get; set; }
        public string AadharNo { get; set; }
        public string Address { get; set; }
        public string Area { get; set; }
        public string Town { get; set; }
        public string PINCode { get; set; }
        public int StateId { get; set; }
        public int PayOffType { get; set; }
        public int WriteOffType { get; set; }
        public int CustomerId { get; set; }
    }
}
