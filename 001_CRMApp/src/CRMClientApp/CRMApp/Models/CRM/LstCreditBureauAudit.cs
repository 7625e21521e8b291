/*
 * Records one credit bureau check for a customer: the score, account and overdue counts, balances,
 * delinquency figures and the decision taken. Date and AgencyName are computed from CreatedDate
 * and CreditBureauAgencyId when read, for display.
 */
using CRMApp.UtilityComponents;
using System;

namespace CRMApp.Models.CRM
{
    public class LstCreditBureauAudit
    {
        public int CreditBureauAuditId { get; set; }
        public int CustomerId { get; set; }
        public int CreditBureauAgencyId { get; set; }
        public DateTime CreatedDate { get; set; }
        public int CreatedBy { get; set; }
        public ObjUserProfile objUserProfile { get; set; }
        public string AuthCode { get; set; }
        /// <summary>
        /// CreditScore is a float and always holds a value, while AdditionalScore and
        /// DecisionTypeId are nullable and may be absent.
        /// </summary>
        public float CreditScore { get; set; }
        public float? AdditionalScore { get; set; }
        public string Remarks { get; set; }
        public int EntityType { get; set; }
        public int ActiveAccounts { get; set; }
        public int OverdueAccounts { get; set; }
        public int ZeroBalanceAccounts { get; set; }
        public int NumberOfEnquiries { get; set; }
        public decimal HigherSanctionAmount { get; set; }
        public decimal OverdueBalance { get; set; }
        public decimal CurrentBalance { get; set; }
        public decimal TotalDPD { get; set; }
        public decimal MaximumDPD { get; set; }
        public decimal AverageDPD { get; set; }
        public DecisionTypes? DecisionTypeId { get; set; }
        public RequestTypes RequestType { get; set; }
        public decimal LastEnquiryAmount { get; set; }
        public string RiskDesc { get; set; }
        public int? TaskDataId { get; set; }
        public string ErrorMessage { get; set; }
        public int OverDueLoanCount { get; set; }
        public decimal OverDueLoanAmount { get; set; }
        public int WriteOffCount { get; set; }
        public decimal WriteOffAmount { get; set; }
        public int SettlementCount { get; set; }
        public decimal SettlementAmount { get; set; }
        public decimal AverageDelayInPayment { get; set; }
        /// <summary>
        /// OrganizationId and txtFileName are typed as object, so callers must cast them.
        /// </summary>
        public object OrganizationId { get; set; }
        public object txtFileName { get; set; }
        public bool IsFromLeadContact { get; set; }
        public int StatusId { get; set; }
        /// <summary>
        /// Uses a custom pattern that gives a two-digit day and month and a four-digit year joined
        /// by hyphens. This text is for display only, so sorting it as a string does not follow
        /// date order.
        /// </summary>
        public string Date { get { return CreatedDate.ToString("dd-MM-yyyy"); } }
        public string UserNameForApp { get; set; }
        /// <summary>
        /// Casts the stored agency number to CreditBureauAgencies and looks up its description,
        /// with no check for zero or an undefined value.
        /// </summary>
        public string AgencyName { get { return ((CreditBureauAgencies)CreditBureauAgencyId).GetEnumDescription(); } }
        public string CreditCheckManualDocURL { get; set; }
        public string CreditCheckAutomaticDocURL { get; set; }
        public string CreditCheckDocURL { get; set; }
        public int NumberOfAccounts { get; set; }
        public decimal TotalOutstandingBalance { get; set; }
        public string LastEnquiryPurpose { get; set; }
        public DateTime? LastEnquiryDate { get; set; }
    }
}
