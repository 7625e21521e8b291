/*
 * Data shapes for a vehicle asset on a lead. AssetInputModel carries the chosen vehicle
 * identifiers, registration details, manufacturing year and invoice amount. The four small classes
 * each pair a vehicle type, make, class or variant id with its display text.
 */
using System;
using System.Collections.Generic;

namespace CRMApp.Models
{
    public class AssetInputModel
    {
        public int LeadDetailId { get; set; }
        public int LoanTypeId { get; set; }
        /// <summary>
        /// The vehicle id and its type, make, class and variant ids are strings, while LeadDetailId
        /// and LoanTypeId are ints.
        /// </summary>
        public string VehicleId { get; set; }
        public string VehicleTypeId { get; set; }
        public string VehicleMakeId { get; set; }
        public string VehicleClassId { get; set; }
        public string VehicleClassVariantId { get; set; }
        public string RegistrationNo { get; set; }
        public string OwnerName { get; set; }
        public DateTime DateOfReg { get; set; }
        public int MfgYear { get; set; }
        public decimal InvoiceAmount { get; set; }
        /// <summary>
        /// Only type and make lists are carried; classes and variants have no list on this model.
        /// </summary>
        public List<VehicleType> lstVehicleTypes { get; set; }
        public List<VehicleMake> lstVehicleMakes { get; set; }
    }

    public class VehicleType
    {
        public string VehicleTypeId { get; set; }
        public string Description { get; set; }
    }

    public class VehicleMake
    {
        public string VehicleMakeId { get; set; }
        public string MakeName { get; set; }
    }

    public class VehicleClass
    {
        public string VehicleClassId { get; set; }
        public string ClassName { get; set; }
    }

    public class VehicleClassVariant
    {
        public string VehicleClassVariantId { get; set; }
        public string VariantName { get; set; }
    }
}
