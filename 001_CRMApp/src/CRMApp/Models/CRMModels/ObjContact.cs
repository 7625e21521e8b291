/*
 * Holds a contact's details as a flat property bag: name, number, bank fields, ownership and
 * status ids, and a set of references typed as object.
 */
using System;

namespace CRMApp.Models.CRM
{
    public class ObjContact
    {
        public int ContactId { get; set; }
        public string ContactName { get; set; }
        public string ContactNumber { get; set; }
        public string PartyTypeId { get; set; }
        public object AdditionalInfo { get; set; }
        /// <summary>
        /// AddressId and PartyTypeId are strings while ContactId and StatusId are int, so comparing
        /// these ids with numeric keys needs parsing.
        /// </summary>
        public string AddressId { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public int OrganizationId { get; set; }
        public int StatusId { get; set; }
        public string BankName { get; set; }
        public string BankNo { get; set; }
        /// <summary>
        /// IFSCCode, PANNumber and the other object-typed members accept any value, so readers must
        /// check the runtime type before using them.
        /// </summary>
        public object IFSCCode { get; set; }
        public object AccountType { get; set; }
        public object BranchName { get; set; }
        public object ChartOfAccountId { get; set; }
        public object ChartOfAccount { get; set; }
        public object CompanyRoleIds { get; set; }
        public object objOrganization { get; set; }
        public object lstPartyTypes { get; set; }
        public object objAddress { get; set; }
        public object lstDocumentStatusHistory { get; set; }
        public object lstChartOfAccounts { get; set; }
        public object PANNumber { get; set; }
        public object GSTNNumber { get; set; }
        public object PointOfContactDetail { get; set; }
        public string Email { get; set; }
    }
}
