/*
 * Holds a postal address as settable properties, with SecondaryAddress as a looser variant. The
 * only logic is the State text, which is derived from StateId on each read.
 */
using CRMApp.UtilityComponents;

namespace CRMApp.Models.CRM
{
    public class Address
    {
        public int AddressId { get; set; }
        public string AddressLine1 { get; set; }
        public string Area { get; set; }
        public string Town { get; set; }
        public string Postcode { get; set; }
        public int StateId { get; set; }
        public int StatusId { get; set; }
        /// <summary>
        /// This is read-only and recomputed on every access: StateId is cast to States and passed
        /// to AppConstants.GetEnumDescription. Changing StateId changes this text, and nothing
        /// stores it separately.
        /// </summary>
        public string State
        {
            get { return AppConstants.GetEnumDescription((States)StateId); }
        }
        public string Landmark { get; set; }
        public string PoliceStation { get; set; }
        public string AddressLine2 { get; set; }
        public int? PostOfficeId { get; set; }
        public string Taluka { get; set; }
    }

    public class SecondaryAddress
    {
        /// <summary>
        /// AddressId here is a string, while Address uses int, so copying between the two types
        /// needs an explicit conversion.
        /// </summary>
        public string AddressId { get; set; }
        public string AddressLine1 { get; set; }
        public string Area { get; set; }
        public string Town { get; set; }
        public string Postcode { get; set; }
        public int StateId { get; set; }
        public int StatusId { get; set; }
        public object Landmark { get; set; }
        public string PoliceStation { get; set; }
    }
}
