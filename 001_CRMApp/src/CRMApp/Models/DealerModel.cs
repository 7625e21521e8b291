/*
 * Pairs a contact id with a contact name.
 */
namespace CRMApp.Models.CRM
{
    public class DealerModel
    {
        public int ContactId { get; set; }
        public string ContactName { get; set; }
    }
}
