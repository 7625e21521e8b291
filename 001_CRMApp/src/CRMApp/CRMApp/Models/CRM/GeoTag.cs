/*
 * Records one captured location: coordinates with accuracy, how it was obtained as a
 * LocationSourceTypes value, and the IP address. It is attached to an entity by type and id, and
 * through ParentType and ParentId to a parent entity. It also carries status, creation audit
 * fields and an error message.
 */
using System;
using CRMApp.UtilityComponents;

namespace CRMApp.Models.CRM
{
    public class GeoTag
    {

        public int GeoTagId { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public int Accuracy { get; set; }
        public LocationSourceTypes SourceType { get; set; }
        public string IPAddress { get; set; }
        public EvtatoEntities EntityType { get; set; }
        public int EntityId { get; set; }
        public int ParentId { get; set; }
        public EvtatoEntities ParentType { get; set; }
        public LocationStatus StatusId { get; set; }
        public DateTime CreatedDate { get; set; }
        public int CreatedBy { get; set; }
        public string ErrorMessage { get; set; }
    }
}
