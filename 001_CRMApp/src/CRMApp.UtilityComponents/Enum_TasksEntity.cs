/*
 * Declares 57 task kinds, each with Description display text. The first 55 take implicit values,
 * starting with ApprovalTask at 0 and rising by one per member up to TradeAdvanceApprovalTask at
 * 54. The last two are pinned at 97 and 102. ApprovalTask is therefore also the value of any
 * TaskTypes field that was never set.
 */
namespace CRMApp.UtilityComponents
{
    public enum TaskTypes
    {
        /// <summary>
        /// With no explicit value this member is 0. Inserting a member above
        /// TradeAdvanceApprovalTask shifts the number of every member below the insertion point by
        /// one; for example, a new entry placed here would push FinanceAccountingTask from 1 to 2.
        /// </summary>
        [System.ComponentModel.Description("CE Approval Task")]
        ApprovalTask,
        [System.ComponentModel.Description("Finance Accounting Task")]
        FinanceAccountingTask,
        [System.ComponentModel.Description("Payment Task")]
        PaymentTask,
        [System.ComponentModel.Description("Vehicle Grid Task")]
        VehicleGridTask,
        [System.ComponentModel.Description("Receipt Task")]
        ReceiptTask,
        [System.ComponentModel.Description("RSP File Sent Task")]
        RSPFileSentTask,
        [System.ComponentModel.Description("RSP File Recieved Task")]
        RSPFileRecievedTask,
        [System.ComponentModel.Description("RSP Recieve Payment Task")]
        RSPRecievePaymentTask,
        [System.ComponentModel.Description("Finance Settlement Task")]
        FinanceSettlementTask,
        [System.ComponentModel.Description("MFI Credit Check")]
        MFICreditCheckTask,
        [System.ComponentModel.Description("MFI Group Attendance Approval")]
        MFIGroupAttendanceTask,
        /// <summary>
        /// Value 11. Its display text is the plain "Approval Task", while ApprovalTask at 0 shows
        /// "CE Approval Task", so code that maps display text back to members must keep the two
        /// apart.
        /// </summary>
        [System.ComponentModel.Description("Approval Task")]
        ApprovalTaskWithoutCE,
        [System.ComponentModel.Description("Credit Check")]
        CreditCheckTask,
        [System.ComponentModel.Description("Pre Disbursement Docs")]
        PreDisbursementDocs,
        [System.ComponentModel.Description("Post Disbursal Document")]
        PostDisbursalDocumentTask,
        [System.ComponentModel.Description("Field Investigation Task")]
        FieldInvestigationTask,
        [System.ComponentModel.Description("Print Delivery Order")]
        PrintDeliveryOrder,
        [System.ComponentModel.Description("NOC Task")]
        NOCTask,
        [System.ComponentModel.Description("PDD Input Details Task")]
        PDDInputDetailsTask,
        [System.ComponentModel.Description("Tele Verification Task")]
        TeleVerificationTask,
        [System.ComponentModel.Description("Journal Task")]
        JournalTask,
        [System.ComponentModel.Description("Bulk Credit Check")]
        BulkCreditCheckTask,
        [System.ComponentModel.Description("Bulk Field Investigation")]
        BulkFieldInvestigationTask,
        [System.ComponentModel.Description("Bulk Tele Verification")]
        BulkTeleVerificationTask,
        [System.ComponentModel.Description("Presentation Task")]
        PresentationTask,
        [System.ComponentModel.Description("NOC Acknowledgement Task")]
        NOCAcknowledgementTask,
        [System.ComponentModel.Description("PDC Creation")]
        PDCCreationTask,
        [System.ComponentModel.Description("Presentment Cancellation Task")]
        PresentmentCancelTask,
        [System.ComponentModel.Description("Risk Control Unit Task")]
        RiskControlUnitTask,
        [System.ComponentModel.Description("Letter Template Task")]
        LetterTemplateTask,
        [System.ComponentModel.Description("Owner Approval Task")]
        OwnerApprovalTask,
        [System.ComponentModel.Description("CAM Accounting Task")]
        CAMAccountingTask,
        [System.ComponentModel.Description("FI Agency Task")]
        FIAgencyApprovalTask,
        [System.ComponentModel.Description("NACH Creation")]
        NACHCreationTask,
        [System.ComponentModel.Description("NACH Cancellation")]
        NACHCancellationTask,
        [System.ComponentModel.Description("Repossession Assignment Task")]
        RepossesionAssignmentTask,
        [System.ComponentModel.Description("Repossession Task")]
        RepossessionRepoTask,
        [System.ComponentModel.Description("Repossession Asset-In Task")]
        RepossessionAssetInTask,
        /// <summary>
        /// The three Inventory-prefixed members, 38 to 40, display without that prefix, for example
        /// "Transfer Asset Task".
        /// </summary>
        [System.ComponentModel.Description("Transfer Asset Task")]
        InventoryTransferAssetTask,
        [System.ComponentModel.Description("Release Goods Task")]
        InventoryReleaseGoodsTask,
        [System.ComponentModel.Description("Mark Auction Task")]
        InventoryMarkAuctionTask,
        [System.ComponentModel.Description("OTP Validation Task")]
        OTPValidationTask,
        [System.ComponentModel.Description("Verification Bank Details")]
        VerifyBankDetailTask,
        /// <summary>
        /// Value 43, displayed as "Approval With Reject"; the name and the display text share only
        /// one word, so a search by either will not find the other.
        /// </summary>
        [System.ComponentModel.Description("Approval With Reject")]
        Approval2Task,
        [System.ComponentModel.Description("Customer Bank Update")]
        CustomerBankUpdateTask,
        [System.ComponentModel.Description("Third Party Valuation")]
        ThirdPartyValuationTask,
        [System.ComponentModel.Description("Negotiation Task")]
        NegotiationTask,
        [System.ComponentModel.Description("CGT Schedule Task")]
        CGTScheduleTask,
        [System.ComponentModel.Description("CGT Training Task")]
        CGTTrainingTask,
        [System.ComponentModel.Description("Bulk Documents Task")]
        BulkDocumentTask,
        /// <summary>
        /// Value 50. The display text says "Fund Allotment Task" and the member name says Deposit,
        /// so the two must be searched separately.
        /// </summary>
        [System.ComponentModel.Description("Fund Allotment Task")]
        DepositAllotmentTask,
        [System.ComponentModel.Description("NSDL Identity Verification")]
        NSDLIdentityVerificationTask,
        [System.ComponentModel.Description("Ware House")]
        WareHouseTask,
        /// <summary>
        /// Value 53. This member has no Task suffix, unlike most of its neighbours.
        /// </summary>
        [System.ComponentModel.Description("Settle Accounts")]
        SettleAccounts,
        /// <summary>
        /// This is the last implicitly numbered member, at 54; a member appended here without a
        /// value would take 55.
        /// </summary>
        [System.ComponentModel.Description("Trade Advance Approval")]
        TradeAdvanceApprovalTask,
        /// <summary>
        /// The explicit 97 leaves 55 to 96 without names. A member added right after this one
        /// without a value would get 98.
        /// </summary>
        [System.ComponentModel.Description("Lead CAM Task")]
        LeadDetailCAMTask=97,
        /// <summary>
        /// The explicit 102 leaves 98 to 101 without names, and a member appended after it without
        /// a value would get 103. C# lets two members share a number, so a new member given 97 or
        /// 102 would become an alias of an existing one instead of a compile error.
        /// </summary>
        [System.ComponentModel.Description("Property Visit Report Task")]
        PropertyVisitReportTask = 102
    }
}
