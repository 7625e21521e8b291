/*
 * Plain data shapes for a customer bank update task. CustomerBankUpdateTaskModel carries a task's
 * current bank fields, member details, penny-drop setting status and a list of BankDetails.
 * BankUpdateInput and BankAccountInputModel hold narrower sets of the same kind of fields.
 * BulkCustomersData repeats the member fields, and CreditBureauConsentDTO pairs an OTP with a list
 * of audit entries.
 */
using System.Collections.Generic;
using CRMApp.UtilityComponents;

namespace CRMApp.Models.CRM
{
    public class CustomerBankUpdateTaskModel
    {
        public int TaskDataId { get; set; }
        public int CustomerId { get; set; }
        public int? BankId { get; set; }
        /// <summary>
        /// Nullable here but a plain int in BankUpdateInput, so copying a null value across needs
        /// an explicit default such as 0.
        /// </summary>
        public int? BankDetailId { get; set; }
        public BankAccountType AccountType { get; set; }
        public string AccountNo { get; set; }
        public string BankAccountName { get; set; }
        public string BranchName { get; set; }
        public string IFSCCode { get; set; }
        public string MemberName { get; set; }
        public string ContactNumber { get; set; }
        public string GenderName { get; set; }
        /// <summary>
        /// Read-only display text rebuilt on each read: CustomerId 1024 yields "# 1024".
        /// </summary>
        public string strCustomerId { get { return "# " + CustomerId; } }
        public PennyDropSettingData PennyDropSettingData { get; set; }
        public List<BankDetails> lstBankDetailViewModel { get; set; }
    }

    public class PennyDropSettingData
    {
        public PennyDropSettingStatus StatusId { get; set; }
    }

    public class BankUpdateInput
    {
        public int TaskDataId { get; set; }
        public int CustomerId { get; set; }
        public int? BankId { get; set; }
        /// <summary>
        /// Non-nullable, unlike the task model's BankDetailId, so an unset value arrives as 0.
        /// </summary>
        public int BankDetailId { get; set; }
        public BankAccountType AccountType { get; set; }
        public string AccountNo { get; set; }
        public string BankAccountName { get; set; }
        public string BranchName { get; set; }
        public string IFSCCode { get; set; }
    }

    public class BankAccountInputModel
    {
        public int TaskDataId { get; set; }
        public string BeneficiaryAccountNo { get; set; }
        public string BeneficiaryName { get; set; }
        public string IFSCCode { get; set; }
    }

    public class BulkCustomersData
    {
        public int CustomerId { get; set; }
        public string MemberName { get; set; }
        public string ContactNumber { get; set; }
        public string GenderName { get; set; }
        /// <summary>
        /// Uses the same "# " prefix format as strCustomerId in the task model.
        /// </summary>
        public string strCustomerId { get { return "# " + CustomerId; } }
    }

    public class CreditBureauConsentDTO
    {
        public string OTP { get; set; }
        public List<LstCreditBureauAudit> BureauResponse { get; set; }
    }
}
