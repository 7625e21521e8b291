/*
 * Describes one relation entry with its name, status and organization, plus an untyped
 * organization and error message.
 */
namespace CRMApp.Models.CRM
{
    public class RelationsModel
    {
        public int RelationId { get; set; }
        public string RelationName { get; set; }
        public int StatusId { get; set; }
        public int OrganizationId { get; set; }
        public int SystemDefined { get; set; }
        public object Organization { get; set; }
        public object ErrorMessage { get; set; }
    }
}
