/*
 * A category scoped to an organization, with a status enum and a text slot for an error message.
 */
namespace CRMApp.Models.CRM
{
    public class Category
    {
        public int CategoryId { get; set; }
        public string Name { get; set; }
        public int OrganizationId { get; set; }
        public UtilityComponents.CategoryStatus StatusId { get; set; }
        public string ErrorMessage { get; set; }
    }
}
