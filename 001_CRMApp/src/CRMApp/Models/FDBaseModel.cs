/*
 * Describes one form definition: two template strings, a form type, the product, loan type and
 * segment it applies to, its owning organization and entity, raw JSON data, and an optional nested
 * EntityUDF.
 */
using CRMApp.Models.CRM;

namespace CRMApp.Models.CRM
{
    public class EntityUDFForm
    {
        public int EntityUDFFormId { get; set; }
        public string FormName { get; set; }
        public string FormTemplate { get; set; }
        public string FormViewTemplate { get; set; }

        public UtilityComponents.FormTypes FormTypeId { get; set; }
        public int ProductTypeId { get; set; }
        /// <summary>
        /// Nullable, so null marks "not set", which is distinct from zero.
        /// </summary>
        public int? LoanTypeId { get; set; }
        public int? LoanSegmentId { get; set; }
        public int OrganizationId { get; set; }
        public string JsonData { get; set; }
        public int EntityId { get; set; }
        public CRMApp.Models.CRM.EntityUDF objEntityUDF { get; set; }
    }
}
