/*
 * One reference recorded against a lead detail: an order and type on the outer record, a raw JSON
 * string, and three typed payload slots for buyer, supplier and personal references. Each payload
 * repeats ReferenceType, Order, LeadDetailId and LeadDetailReferenceId as plain ints, so it can be
 * read on its own. Nothing in these classes keeps those copies equal to the outer record's enum,
 * order or ids, or keeps DataJSON in step with the typed payloads.
 */
namespace CRMApp.Models.CRM
{
    public class LeadDetailReference
    {
        public int LeadReferenceId { get; set; }
        public int LeadDetailId { get; set; }
        public int Order { get; set; }
        /// <summary>
        /// An enum here, while every payload keeps ReferenceType as an int, so comparing them needs
        /// a cast.
        /// </summary>
        public enumLeadDetailReference ReferenceType { get; set; }
        public string DataJSON { get; set; }
        public string Name { get; set; }
        public enumLeadDetailStatus StatusId { get; set; }
        /// <summary>
        /// All three payload slots start null and nothing here limits how many are set.
        /// </summary>
        public ObjLeadDetailReferenceBuyerPayload objLeadDetailReferenceBuyerPayload { get; set; }
        public ObjLeadDetailReferenceSupplierPayload objLeadDetailReferenceSupplierPayload { get; set; }
        public ObjLeadDetailReferencePersonalPayload objLeadDetailReferencePersonalPayload { get; set; }
    }

    public class ObjLeadDetailReferenceBuyerPayload
    {
        public string NameofBuyer { get; set; }
        public int? TotalNoofBuyers { get; set; }
        /// <summary>
        /// CountryId and StateId are non-nullable and default to 0 when not supplied, while
        /// CountryName is a separate string.
        /// </summary>
        public int CountryId { get; set; }
        public string CountryName { get; set; }
        public int StateId { get; set; }
        public string AddressDetail { get; set; }
        /// <summary>
        /// A long drops any leading zeros, so a number such as 0441234567 is stored as 441234567.
        /// </summary>
        public long PhoneNumber { get; set; }
        public string KnownSince { get; set; }
        public string TypeofBusiness { get; set; }
        /// <summary>
        /// Percentage and the verification value are nullable, so null means "not given", unlike
        /// zero.
        /// </summary>
        public int? Percentage { get; set; }
        public int? BuyerVerification { get; set; }
        public int ReferenceType { get; set; }
        public int Order { get; set; }
        public int LeadDetailId { get; set; }
        public int LeadDetailReferenceId { get; set; }
    }

    public class ObjLeadDetailReferenceSupplierPayload
    {
        public string NameofSupplier { get; set; }
        public int? TotalNoofSuppliers { get; set; }
        public int CountryId { get; set; }
        public string CountryName { get; set; }
        public int StateId { get; set; }
        public string AddressDetail { get; set; }
        public long PhoneNumber { get; set; }
        public string KnownSince { get; set; }
        public string TypeofBusiness { get; set; }
        public int? SupplierVerification { get; set; }
        public int ReferenceType { get; set; }
        public int Order { get; set; }
        public int LeadDetailId { get; set; }
        public int LeadDetailReferenceId { get; set; }
    }

    public class ObjLeadDetailReferencePersonalPayload
    {
        public string NameofPersonalReference { get; set; }
        public int CountryId { get; set; }
        public string CountryName { get; set; }
        public int StateId { get; set; }
        public string Address { get; set; }
        public long PhoneNumber { get; set; }
        public string KnownSince { get; set; }
        public int? RelationshipwithApplicant { get; set; }
        /// <summary>
        /// Not nullable, unlike the buyer and supplier verification fields, so an unset value reads
        /// as 0.
        /// </summary>
        public int PersonalVerification { get; set; }
        public int ReferenceType { get; set; }
        public int Order { get; set; }
        public int LeadDetailId { get; set; }
        public int LeadDetailReferenceId { get; set; }
    }
}
