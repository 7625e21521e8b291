/*
 * Groups the data captured for a manufacturing credit assessment. It covers inventory split into
 * finished, semi-finished and raw material lists, products with their raw material requirements,
 * business scale with seasonality and bill lists, net worth, income, and fixed obligations. All
 * the types are plain property bags, so totals and costs are computed by the code that reads them.
 */
using System;
using System.Collections.ObjectModel;

namespace CRMApp.Models.CRM
{
    public class CAMManufacturingDTO
    {
        public ManufacturingInventoryDTO objManufacturingInventoryDTO { get; set; }
        public ObservableCollection<ManufacturingProductDTO> lstManufacturingProductDTO { get; set; }
        public MaBusinessScaleDTO objMaBusinessScaleDTO { get; set; }
        public ManufacturingNetworthDTO objManufacturingNetworthDTO { get; set; }
        public ManufacturingIncomeAssDTO objManufacturingIncomeAssDTO { get; set; }
        public ObservableCollection<ManufacturingFixedDTO> lstManufacturingFixedDTO { get; set; }
    }

    public class ManufacturingInventoryDTO
    {
        /// <summary>
        /// 1-finished, 2-semi, 3-raw
        /// </summary>
        public enumInventoryType InventoryType { get; set; }
        /// <summary>
        /// Each inventory kind has its own list, and InventoryType neither clears nor selects among
        /// them, so all three lists may hold rows at once.
        /// </summary>
        public ObservableCollection<SemiFinishedDataDTO> lstSemiFinishedDataDTO { get; set; }
        public ObservableCollection<FinishedDataDTO> lstFinishedDataDTO { get; set; }
        public ObservableCollection<RawMaterialDataDTO> lstRawMaterialDataDTO { get; set; }
    }

    /// <summary>
    /// The three inventory row types share one shape but are distinct classes, so a row cannot move
    /// between lists without copying its fields.
    /// </summary>
    public class SemiFinishedDataDTO
    {
        public Guid SemiFinishedGuidId { get; set; }
        public int Order { get; set; }
        public string ParticularType { get; set; }
        public int Quantity { get; set; }
        public int Purchase { get; set; }
    }
    public class FinishedDataDTO
    {
        public Guid FinishedGuidId { get; set; }
        public int Order { get; set; }
        public string ParticularType { get; set; }
        public int Quantity { get; set; }
        public int Purchase { get; set; }
    }
    public class RawMaterialDataDTO
    {
        public Guid RawMaterialGuidId { get; set; }
        public int Order { get; set; }
        public string ParticularType { get; set; }
        public int Quantity { get; set; }
        public int Purchase { get; set; }
    }

    public class ManufacturingProductDTO
    {
        public Guid ManufacturingProductId { get; set; }
        public string ProductType { get; set; }
        public int ProdQunt { get; set; }
        /// <summary>
        /// The price is a decimal while ProdQunt is an int count, so any product value computed
        /// from the two is a decimal.
        /// </summary>
        public decimal SalePricePerUnt { get; set; }
        public ObservableCollection<RawMaterialProdDTO> lstRawMaterialDTO { get; set; }
            
    }
    public class RawMaterialProdDTO
    {
        /// <summary>
        /// Both identifiers are plain Guids, and nothing in this class ties them to
        /// ManufacturingProductId or RawMaterialGuidId, so the code that fills them must keep them
        /// consistent.
        /// </summary>
        public Guid ProductGuidId { get; set; } 
        public Guid RawMaterialId { get; set; }
        public string ProdName { get; set; }
        public string rawMaterial { get; set; }
        public int UnitsRequired { get; set; }
        public decimal CostPerUnit { get; set; }
    }

    public class MaBusinessScaleDTO
    {
        public int YrsInCurrentBiz { get; set; }
        /// <summary>
        /// A stored value set by whoever fills the object, not the clock at the time it is read.
        /// </summary>
        public DateTime CurrentDate { get; set; }
        public int SizeOfBiz { get; set; }
        public int TotalPurchase { get; set; }
        public int PurchasePrice { get; set; }
        public int NoOfEmp { get; set; }
        public ObservableCollection<MSeasonilityDTO> lstMSeasonilityDTO { get; set; }
        /// <summary>
        /// Sales, purchases and wages share the MBillsDTO element type, so only the property a bill
        /// sits in tells which kind it is.
        /// </summary>
        public ObservableCollection<MBillsDTO> lstMSalesDTO { get; set; }
        public ObservableCollection<MBillsDTO> lstMPurchasesDTO { get; set; }
        public ObservableCollection<MBillsDTO> lstMWagesDTO { get; set; }
    }
}
