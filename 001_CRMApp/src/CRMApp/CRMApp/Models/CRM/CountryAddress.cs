/*
 * Models country-specific address definitions. CountryAddress ties a country and an organization
 * to address layout text held in AddressJSONData. AddressFields describes one field with an
 * enum-typed key and required flag. CountryAddressJsonData carries a field in int-typed form plus
 * display order, user answer, options and a UDF. AddrDDl is a string id and name pair.
 */
using System;
using System.Collections.Generic;
using CRMApp.UtilityComponents;

namespace CRMApp.Models.CRM
{
   public class CountryAddress
    {
        
        public int CountryAddressId { get; set; }

        public Countries CountryId { get; set; }

        public String AddressJSONData { get; set; }

        public int OrganizationId { get; set; }

        public CountryAddressStatus StatusId { get; set; }

    }
    public class AddressFields
    {
        public AddressFieldKey AddressKey { get; set; }

        public String LabelName { get; set; }

        public String RegEx { get; set; }
            
        

        public enumRequired IsRequired { get; set; }

        public String DataURL { get; set; }

       
    }
    public class CountryAddressJsonData
    {
        public int Order { get; set; }
        public int AddressKey { get; set; }
        public String LabelName { get; set; }
        /// <summary>
        /// RegEx is object here but string in AddressFields, so any value can be held and must be
        /// type-checked before being used as a pattern.
        /// </summary>
        public Object RegEx { get; set; }
        public int IsRequired { get; set; }
        public String DataURL { get; set; }
        public String userAns { get; set; }
        public String DataType { get; set; }
        public List<String> DataOptions { get; set; }
        public bool IsMandatory { get; set; }
        public String PickList { get; set; }
        public UDF UDF { get; set; }
    }
    public class AddrDDl
    {
        public string Id { get; set; }
        public string Name { get; set; }

    }
}
