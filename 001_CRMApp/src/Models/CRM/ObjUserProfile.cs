/*
 * Carries a signed-in user's profile: identity, organisation, session and token data, access
 * restrictions, role flags, enabled modules and their settings. The class has no behaviour, so
 * nothing ties the role booleans to UserRoles or UserRoleId, or the module flags to their settings
 * objects. Many members are typed as object, so they accept any value, and readers must cast them
 * to a concrete type before use.
 */
using System;

namespace CRMApp.Models.CRM
{
    public class ObjUserProfile
    {
        public string Email { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public object MobileNumber { get; set; }
        public int OrganizationId { get; set; }
        public object Organization { get; set; }
        public int StatusId { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        public DateTime PasswordChangedDate { get; set; }
        /// <summary>
        /// IPRestricted, DayRestricted and TimeRestricted are stored independently; the class does
        /// not check FromTime and ToTime against TimeRestricted, and both are plain objects with no
        /// time format enforced.
        /// </summary>
        public bool IPRestricted { get; set; }
        public int DayRestricted { get; set; }
        public bool TimeRestricted { get; set; }
        public object FromTime { get; set; }
        public object ToTime { get; set; }
        public bool AllowBackDatedTransactions { get; set; }
        public int ChannelAccess { get; set; }
        /// <summary>
        /// Holds both the current and the previous session id; nothing here compares or updates
        /// them, so any check across the two is left to callers.
        /// </summary>
        public int CurrentSessionId { get; set; }
        public int OldSessionId { get; set; }
        public string UserToken { get; set; }
        public object LastLoginDetail { get; set; }
        public int BSPId { get; set; }
        /// <summary>
        /// Each role flag is a separate boolean, so a profile can have any combination set at once,
        /// including none.
        /// </summary>
        public bool IsClientAdmin { get; set; }
        public bool IsFinanceAdmin { get; set; }
        public bool IsAccountant { get; set; }
        public bool IsSeizer { get; set; }
        public bool IsCollectionExecutive { get; set; }
        public bool IsViewOnly { get; set; }
        public bool IsGeneralManager { get; set; }
        public bool IsLicenseAdmin { get; set; }
        public bool IsDeveloper { get; set; }
        public bool IsSalesExecutive { get; set; }
        public bool LeadManagementEnabled { get; set; }
        public bool IsExportToTally { get; set; }
        public object UserRoles { get; set; }
        public object UserRoleIds { get; set; }
        public object lstVASTypeNonConfigureIds { get; set; }
        public DateTime CreatedOn { get; set; }
        public int UserRoleId { get; set; }
        public object UserRole { get; set; }
        public object AccessRights { get; set; }
        public object Menus { get; set; }
        public object CompanyRoles { get; set; }
        public object ErrorMessage { get; set; }
        /// <summary>
        /// These "Only" flags are stored, not computed from the role flags above, so they can
        /// disagree with them unless whoever fills the profile keeps both in step.
        /// </summary>
        public bool IsSeniorCollExecUserOnly { get; set; }
        public bool IsSiezerOnlyUser { get; set; }
        public bool IsFinanceAdminOnlyUser { get; set; }
        public int SelectedAccountId { get; set; }
        public bool IsMultiBranchCashier { get; set; }
        public bool IsReportOnly { get; set; }
        /// <summary>
        /// Module switches here and at LeadManagementEnabled and MFIEnabled are plain booleans;
        /// each matching settings object below may still be null when its switch is true.
        /// </summary>
        public bool VehicleLoanEnabled { get; set; }
        public bool EquityManagementEnabled { get; set; }
        public bool AccountsEnabled { get; set; }
        public bool NPAEnabled { get; set; }
        public bool PersonalLoanEnabled { get; set; }
        public bool PropertyLoanEnabled { get; set; }
        public object lstCOAIds { get; set; }
        public object KYCIndividualDocs { get; set; }
        public object KYCOrgDocs { get; set; }
        public string FullUserName { get; set; }
        public object EquityManagementSettings { get; set; }
        public object VehicleLoanSettings { get; set; }
        public object SalePurchaseSettings { get; set; }
        public object LeadManagementSettings { get; set; }
        public object PersonalLoanSettings { get; set; }
        public object MicroFinanceSetting { get; set; }
        public object PropertyLoanSettings { get; set; }
        public object AccountSettings { get; set; }
        public object lstMenuIds { get; set; }
        public object lstFMAccessRightIds { get; set; }
        public object UserAccessRightIDs { get; set; }
        /// <summary>
        /// Pairs an entity id with its type id, the same pairing LeadNotes uses to attach notes.
        /// </summary>
        public int EntityId { get; set; }
        public int EntityTypeId { get; set; }
        public bool MFIEnabled { get; set; }
        public object EmployeeCode { get; set; }
        public bool IsCentreOfficer { get; set; }
        public object BSPKYCIndividualDocs { get; set; }
        public object BSPKYCDocs { get; set; }
        public bool IsCollExecUserOnly { get; set; }
        public object UserUDFs { get; set; }
        public object OrgSysGeneratedTags { get; set; }
        public object dictConfiguredVAS { get; set; }

    }
}
