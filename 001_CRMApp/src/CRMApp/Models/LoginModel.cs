/*
 * Models used around sign-in. LoginModel carries the signed-in user's identity, organisation, age
 * limits, feature flags, roles and KYC settings. CompanyRole pairs a role id with its name,
 * MultipleUserModel stores one saved account with a default flag, and AppUrl wraps a single URL
 * string.
 */
using System.Collections.Generic;
using CRMApp.Models.CRM;

namespace CRMApp.Models
{
    public class LoginModel
    {
        public int UserId { get; set; }
        public string username { get; set; }
        public string fullname { get; set; }
        public int orgId { get; set; }
        public string orgName { get; set; }
        /// <summary>
        /// Stored as a long, so a leading zero in the number would be lost.
        /// </summary>
        public long mobile { get; set; }
        public int custMinAge { get; set; }
        public int custMAXAge { get; set; }
        public int? ServicePeriod { get; set; }
        public bool RegNoRequired { get; set; }
        public int OTPTypeId { get; set; }
        public bool EnableNoOfDependencies { get; set; }
        /// <summary>
        /// LeadSourceIds and both KYC document fields are single strings rather than lists, so the
        /// code that reads them decides how they are split.
        /// </summary>
        public string LeadSourceIds { get; set; }
        public List<OrganizationProduct> OrganizationProducts { get; set; }
        public List<CompanyRole> CompanyRoles { get; set; }
        /// <summary>
        /// UserRoles and UserRoleIds are separate lists, and nothing here keeps them the same
        /// length or order.
        /// </summary>
        public List<string> UserRoles { get; set; }
        public List<int> UserRoleIds { get; set; }
        public List<int> lstSourceCloudMenus { get; set; }
        public string KYCIndividualDocs { get; set; }
        public string KYCIndividualReqDocs { get; set; }
        public int? NoOfKYCRequiredDocs { get; set; }
    }

    public class CompanyRole
    {
        public int CompanyRoleId { get; set; }
        public string RoleName { get; set; }
    }

    public class MultipleUserModel
    {
        public bool IsDefault { get; set; }
        public string UserAccountId { get; set; }
        public string UserId { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Pin { get; set; }
        /// <summary>
        /// Chooses the image name from IsDefault each time it is read.
        /// </summary>
        public string CheckBoxImg { get { return IsDefault ? "checked.png" : "unchecked.png"; } }
    }

    public class AppUrl
    {
        public string URL { get; set; }
    }
}
