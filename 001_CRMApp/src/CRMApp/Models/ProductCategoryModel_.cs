/*
 * A product category bound to one LoanStateForPL value and an organization, with status and an
 * error message slot.
 */
using CRMApp.UtilityComponents;

namespace CRMApp.Models.CRM
{
    public class ProductCategory
    {
        public int ProductCategoryId { get; set; }
        public LoanStateForPL LoanType { get; set; }
        public string Productcategory { get; set; }
        public ProductCategorystatus StatusId { get; set; }
        public int OrganizationId { get; set; }
        public string ErrorMessage { get; set; }
    }
}
