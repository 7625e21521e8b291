/*
 * Holds one property asset record: audit fields, registration and valuation figures, boundary
 * descriptions, address parts, ownership, area measures, and lists of categories and uploaded
 * documents. Money and measure fields are decimal, while codes such as PropertyStatus, Location
 * and OwnerShip are plain ints. Dates are non-nullable DateTime, so an unset date reads as
 * DateTime.MinValue rather than null. Both lists start null until assigned.
 */
using System;
using System.Collections.Generic;

namespace CRMApp.Models.CRM
{
    public class PropertyAssetDetail
    {
        public int PropertyAssetDetailId { get; set; }
        public int OrganizationId { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public UtilityComponents.PropertyAssetDetailStatus StatusId { get; set; }
        /// <summary>
        /// DateOfRegistration and PropertyAge are stored separately; nothing here derives the age
        /// from the date.
        /// </summary>
        public DateTime DateOfRegistration { get; set; }
        public decimal PropertyAge { get; set; }
        public decimal TotalPropertyValue { get; set; }
        public string ReferenceNo { get; set; }
        public int PropertyStatus { get; set; }
        public decimal NoOfUnits { get; set; }
        public string PropertyArea { get; set; }
        public int ImpairmentReference { get; set; }
        /// <summary>
        /// MarketValue, GovtValue, DistressedValuation, Value, LandValue, StructureValue and
        /// DistressValue are independent decimals; no total or comparison is computed here.
        /// </summary>
        public decimal MarketValue { get; set; }
        public decimal GovtValue { get; set; }
        public decimal DistressedValuation { get; set; }
        public bool IsConsiderForValuation { get; set; }
        /// <summary>
        /// The four boundary fields are free text.
        /// </summary>
        public string East { get; set; }
        public string West { get; set; }
        public string North { get; set; }
        public string South { get; set; }
        public int PattaIssuingProperty { get; set; }
        public string Remarks { get; set; }
        public int CompletionStatusId { get; set; }
        public int StateId { get; set; }
        public string Town { get; set; }
        public string Area { get; set; }
        public string AddressLine1 { get; set; }
        public int Location { get; set; }
        public string PostCode { get; set; }
        public string AddressLine2 { get; set; }
        public string OwnerName { get; set; }
        public int OwnerShip { get; set; }
        /// <summary>
        /// A decimal, so a part share such as 33.33 can be held; nothing here limits it to 0
        /// through 100.
        /// </summary>
        public decimal OwnerShipPercentage { get; set; }
        public string PartnershipDetails { get; set; }
        public decimal Value { get; set; }
        public int PropertyCategoryTypeId { get; set; }
        public string Valuer { get; set; }
        public DateTime ValuationDate { get; set; }
        public decimal LandValue { get; set; }
        public decimal StructureValue { get; set; }
        public decimal DistressValue { get; set; }
        public string ValuerRemarks { get; set; }
        public int PropertyDimensionTypeId { get; set; }
        /// <summary>
        /// CoveredAreaValue and NewConstructionAreaValue are decimal, while NewConstructionArea is
        /// an int stored separately.
        /// </summary>
        public decimal CoveredAreaValue { get; set; }
        public decimal NewConstructionAreaValue { get; set; }
        public string AreaDimension { get; set; }
        public int NewConstructionArea { get; set; }
        public List<CRMApp.Models.CRM.Category> lstCategories { get; set; }
        public string LandMark { get; set; }
        public List<CRMApp.Models.CRM.UploadDocument> lstUploadedDocuments { get; set; }
    }
}
