/*
 * Holds one relation choice with its id, name and owning organization.
 */
namespace CRMApp.Models.CRM
{
    public class ObjRelation
    {
        public int RelationId { get; set; }
        public string RelationName { get; set; }
        /// <summary>
        /// Returns lowercase "select" when RelationName is null. The empty setter ignores writes,
        /// so assigning to it has no effect.
        /// </summary>
        public string Relation { get { return (RelationName == null) ? "select" : RelationName; } set { } }
        public int StatusId { get; set; }
        public int OrganizationId { get; set; }
        public int SystemDefined { get; set; }
        public object Organization { get; set; }
        public object ErrorMessage { get; set; }
    }
}
