/*
 * Binds a lead's borrower, guarantor or contact entry for display. Derived string properties turn
 * the relation and guarantor type into labels and fall back to "Select" when nothing is chosen.
 * Only City raises change notifications.
 */
using CRMApp.UtilityComponents;
using Prism.Mvvm;

namespace CRMApp.Models.CRM
{
    public class LeadCustomerDetailsModel : BindableBase
    {
        private string _city;
        public int LeadCustomerId { get; set; }
        public int LeadDetailId { get; set; }
        public int BorrowerId { get; set; }
        public ContactDetailsModel Customer { get; set; }
        public int BorrowerTypeId { get; set; }
        public ObjRelation objRelation { get; set; }
        public int OrderTypeId { get; set; }
        public enumContactRelations? RelationToBorrower { get; set; }
        public string Relation
        {
            get
            {
                // Reads RelationName directly, so an objRelation whose name is null yields null
                // rather than "Select".
                if (objRelation == null)

                    return "Select";
                else
                    return objRelation.RelationName;
            }
        }
        public GuarantorType? GuarantorTypeId { get; set; }
        public string Guarantor
        {
            get
            {
                // Returns an empty string when BorrowerTypeId is 0. Otherwise a null
                // GuarantorTypeId fails the lifted > 0 test and gives "Select".
                if (BorrowerTypeId != 0)
                {
                    return (GuarantorTypeId > 0) ? GuarantorTypeId.GetEnumDescription().ToString() : "Select";
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Customer must be set before this is read, and the empty setter discards any assignment.
        /// </summary>
        public Address Address { get { return Customer.Address; } set { } }
        public string City { get { return _city; } set { SetProperty(ref _city, value); } }
        public string VasIcon { get { return IsContact ? "Edit.png" : ""; } set { } }
        public bool IsContact { get; set; }
    }
}
