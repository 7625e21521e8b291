/*
 * Models the reference details gathered for a business lead. A generic BusinessLeadDetailDTO entry
 * holds ordering, a name, a raw JSON payload, a status and a reference type, plus optional typed
 * payloads for buyer, supplier and personal references. Each of the three typed classes repeats
 * the same trailing linking fields: order, detail id, reference id and reference type. Nothing in
 * these classes makes sure that only the payload matching ReferenceType is set, so readers must
 * pick it by ReferenceType.
 */
namespace CRMApp.Models.CRM
{
    public class BusinessLeadDetailDTO
    {
        public int LeadReferenceId { get; set; }
        public int LeadDetailId { get; set; }
        public int Order { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Raw JSON form of the detail, kept as a separate property; nothing here keeps it in step
        /// with BuyerData, SupplierData or PersonalData.
        /// </summary>
        public string DataJSON { get; set; }
        public enumLeadDetailStatus StatusId { get; set; }
        public enumLeadDetailReference ReferenceType { get; set; }

        #region Buyer
        public BuyerLeadDetailDTO BuyerData { get; set; }
        #endregion

        #region Supplier
        public SupplierLeadDetailDTO SupplierData { get; set; }
        #endregion

        #region Personal
        public PersonalLeadDetailDTO PersonalData { get; set; }
        #endregion

    }

    public class BuyerLeadDetailDTO
    {
        public string NameofBuyer { get; set; } 
        public int? TotalNoofBuyers { get; set; }
        /// <summary>
        /// The country is held both as a Countries enum value and as free text in CountryName, and
        /// the two are set independently.
        /// </summary>
        public UtilityComponents.Countries CountryId { get; set; }
        public string CountryName { get; set; }
        public int StateId { get; set; }
        public string AddressDetail { get; set; }
        /// <summary>
        /// Stored as a long number, so leading zeros and any '+' prefix of a dialled number cannot
        /// be kept.
        /// </summary>
        public long PhoneNumber { get; set; }
        /// <summary>
        /// Held as text rather than a date, so this type checks no format or range.
        /// </summary>
        public string KnownSince { get; set; } 
        public string TypeofBusiness { get; set; }
        public int? Percentage   { get; set; }
        public enumVerification? BuyerVerification { get; set; }

        /// <summary>
        /// These fields repeat Order, LeadDetailId and ReferenceType from the generic entry, and
        /// they must be set to match it by whoever builds the object.
        /// </summary>
        public int Order { get; set; }
        public int LeadDetailId { get; set; }
        public int LeadDetailReferenceId { get; set; }
        public enumLeadDetailReference ReferenceType { get; set; }
    }

    public class SupplierLeadDetailDTO
    {
        public string NameofSupplier { get; set; } 
        public int? TotalNoofSuppliers { get; set; }
        public UtilityComponents.Countries CountryId { get; set; }
        public string CountryName { get; set; }
        public int StateId { get; set; }
        public string AddressDetail { get; set; }
        public long PhoneNumber { get; set; }
        public string KnownSince { get; set; } 
        public string TypeofBusiness { get; set; }
        public enumVerification? SupplierVerification { get; set; }

        public int Order { get; set; }
        public int LeadDetailId { get; set; }
        public int LeadDetailReferenceId { get; set; }
        public enumLeadDetailReference ReferenceType { get; set; }
    }

    public class PersonalLeadDetailDTO
    {
        public string NameofPersonalReference { get; set; }
        public UtilityComponents.Countries CountryId { get; set; }
        public string CountryName { get; set; }
        public int StateId { get; set; }
        public string Address { get; set; }
        public long PhoneNumber { get; set; }
        public string KnownSince { get; set; }
        public enumBloodRelations? RelationshipwithApplicant { get; set; }
        public enumVerification? PersonalVerification { get; set; }

        public int Order { get; set; }
        public int LeadDetailId { get; set; }
        public int LeadDetailReferenceId { get; set; }
        public enumLeadDetailReference ReferenceType { get; set; }
    }
}
