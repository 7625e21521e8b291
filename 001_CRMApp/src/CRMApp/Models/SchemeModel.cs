/*
 * Pairs a scheme id with its display name.
 */
namespace CRMApp.Models.CRM
{
    public class SchemeModel
    {
        public int SchemeId { get; set; }
        public string SchemeName { get; set; }
    }
}
