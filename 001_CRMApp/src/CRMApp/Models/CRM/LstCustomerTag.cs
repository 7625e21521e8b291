/*
 * Links a customer to a tag through CustomerTaggingId, CustomerId and TaggingId, while ObjTagging
 * carries the tag's id and display name.
 */
using System.Collections.Generic;

namespace CRMApp.Models.CRM
{
    public class LstCustomerTag
    {
        public int CustomerTaggingId { get; set; }
        public int CustomerId { get; set; }
        public int TaggingId { get; set; }
        public int StatusId { get; set; }
        public ObjTagging objTagging { get; set; }
        public List<string> lstTagging { get; set; }
    }

    public class ObjTagging
    {
        public int TaggingId { get; set; }
        public string Name { get; set; }
    }
}
