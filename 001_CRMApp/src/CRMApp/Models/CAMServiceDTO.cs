/*
 * Plain data holders that nest into one tree rooted at CAMServiceDTO: one field-observation
 * record, one income-assessment record, one assets record, and three lists of per-item rows for
 * inventory, income estimation and fixed obligations. None of the classes has behaviour. Every
 * total is a stored property that keeps whatever value the caller assigns, and nothing here
 * recomputes it from the rows. Reference-typed members have no initializers, so a new root has
 * null nested objects and null lists until they are set, and readers must check before walking
 * them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CRMApp.Models.CRM
{
    public class CAMServiceDTO
    {
        /// <summary>
        /// Separate from AssetsServiceDTO.TotalInventory; nothing in these classes keeps the two
        /// values equal.
        /// </summary>
        public decimal TotalInventory { get; set; }
        public FieldObservationServiceDTO objFieldObservationServiceDTO { get; set; }
        /// <summary>
        /// ObservableCollection raises CollectionChanged when rows are added or removed, so a bound
        /// view can follow edits to these three lists.
        /// </summary>
        public ObservableCollection<AssessmentServiceDTO> lstAssessmentServiceDTO { get; set; }
        public ObservableCollection<IncomeEstimationServiceDTO> lstIncomeEstimationServiceDTO { get; set; }
        public ObservableCollection<FixedObligationsServiceDTO> lstFixedObligationsServiceDTO { get; set; }
        public IncomeAssessmentSerivceDTO objIncomeAssessmentSerivceDTO { get; set; }
        public AssetsServiceDTO objAssetsServiceDTO { get; set; }
        /// <summary>
        /// These three decimal totals are assigned, not derived, so they can drift from the rows if
        /// a row changes and the total is not set again.
        /// </summary>
        public decimal TotalSalesPerProductMonthly { get; set; }
        public decimal TotalGrossProfitMonthly { get; set; }
        public decimal TotalCostofgoodsSoldPerProduct { get; set; }
    }

    /// <summary>
    /// Pairs a loan type and a row key with one set of obligation figures; the nested figures
    /// object starts null.
    /// </summary>
    public class FixedObligationsServiceDTO
    {
        public Guid UniqueLoanTypeId { get; set; }
        public enumLoanTypes LoanType { get; set; }
        public FixedObligationTypesDTO FixedObligationTypesDTO { get; set; }
    }

    /// <summary>
    /// Every figure is an int, so fractions cannot be stored and values above 2,147,483,647 do not
    /// fit; a decimal amount needs an explicit cast that drops the fraction, e.g. 1500.75 becomes
    /// 1500.
    /// </summary>
    public class FixedObligationTypesDTO
    {
        public int LoanAmount { get; set; }
        public int Tenure { get; set; }
        public int NoOfLeftEMI { get; set; }
        public int EMI { get; set; }
        public int OutstandingAmount { get; set; }
    }

    /// <summary>
    /// Four string slots, each matched by an Amount and an EMI int; the strings and numbers are
    /// independent, so a label can be empty while its amounts are non-zero.
    /// </summary>
    public class SavingsDTO
    {
        public string FD { get; set; }
        public string RD { get; set; }
        public string Insurance { get; set; }
        public string Anyother { get; set; }
        public int FDAmount { get; set; }
        public int FDEMI { get; set; }
        public int RDAmount { get; set; }
        public int RDEMI { get; set; }
        public int InsuranceAmount { get; set; }
        public int InsuranceEMI { get; set; }
        public int AnyotherAmount { get; set; }
        public int AnyotherEMI { get; set; }
    }

    /// <summary>
    /// TotalInventory, TotalCurrentAssets and TotalAssets are decimal while the other figures are
    /// int, so putting a sum that includes a decimal into an int field needs an explicit cast that
    /// truncates.
    /// </summary>
    public class AssetsServiceDTO
    {
        public int CashinHand { get; set; }
        public int CashatBank { get; set; }
        public int DepositsOrInsurance { get; set; }
        public int Chitfunddeposits { get; set; }
        public int LandOrBuildingOrHouse { get; set; }
        public int Machinery { get; set; }
        public int FurnitureandFixtures { get; set; }
        public int Vehicle { get; set; }
        public int Others { get; set; }
        public int OutstandingAmount { get; set; }
        public int TotalLiquidAssets { get; set; }
        public decimal TotalInventory { get; set; }
        public int Receivables { get; set; }
        public decimal TotalCurrentAssets { get; set; }
        public int TotalFixedAssets { get; set; }
        public decimal TotalAssets { get; set; }
        public int Payables { get; set; }
        /// <summary>
        /// A plain List, unlike the observable lists on the root, so adding rows raises no change
        /// notification.
        /// </summary>
        public List<SavingDetailsServiceDTO> lstSavingDetailsServiceDTO { get; set; }
        public int TotalAmount { get; set; }
        public int TotalEMI { get; set; }
    }

    public class SavingDetailsServiceDTO
    {
        public enumSavingDetailTypes SavingDetailTypes { get; set; }
        public int Amount { get; set; }
        public int EMI { get; set; }
    }

    /// <summary>
    /// Enum and Days fields default to their zero value when never assigned, so an unset field
    /// cannot be told apart from a field set to that member.
    /// </summary>
    public class FieldObservationServiceDTO
    {
        public enumTypeOfBusinesses TypeOfBusiness { get; set; }
        public int SizeofBusinessPremise { get; set; }
        public string WorkingHours { get; set; }
        public int WorkingDaysperWeek { get; set; }
        public UtilityComponents.Days WeeklyOffDay { get; set; }
        public int Employees { get; set; }
        public int NoOfOwnerFamily { get; set; }
        public enumEmployeePaid EmployeePaid { get; set; }
        public int NoOfchairs { get; set; }
        public int NoOfTables { get; set; }
        public int NoOfMachines { get; set; }
        public int NoOfCustPerDay { get; set; }
        public int AmtSpendByCust { get; set; }
        public UtilityComponents.Days MaxNoOfCustDay { get; set; }
        public int NoOfCust { get; set; }
        public enumTradingBusiness enTradingBusiness { get; set; }
        public int NoOfCylinders { get; set; }
        public enumSizeOfCylinder enumCylinderSize { get; set; }
        public int CoalsPerDay { get; set; }
        public enumRegisterMaintenance enRegisterMaintenance { get; set; }
        public enumDigPayments enumDigitalPayments { get; set; }
        public enumOnlineDelivery enOnlineDelivery { get; set; }
    }

    /// <summary>
    /// Order is only a stored int; nothing here sorts the list by it or checks that values are
    /// unique.
    /// </summary>
    public class IncomeEstimationServiceDTO
    {
        public Guid IncomeEstimationServiceUniqId { get; set; }
        public int Order { get; set; }
        public string Items { get; set; }
        public enumUnitTypes Unit { get; set; }
        public int UnitSalePrice { get; set; }
        public int RawMaterialCost { get; set; }
        public int DirectLabourCost { get; set; }
        public int OtherDirectCost { get; set; }
        public int NoofUnitProducedPerDay { get; set; }
    }

    /// <summary>
    /// Quantity and PurchasePrice are separate ints; any line value from them is computed outside
    /// this class.
    /// </summary>
    public class AssessmentServiceDTO
    {
        public Guid ServiceInventoryUniqueId { get; set; }
        public int Order { get; set; }
        public string Items { get; set; }
        public int Quantity { get; set; }
        public int PurchasePrice { get; set; }
        public enumUnitTypes Unit { get; set; }
    }

    /// <summary>
    /// The int fields are entered amounts; the decimal fields from TotalSales on are stored results
    /// that this class never computes from those amounts.
    /// </summary>
    public class IncomeAssessmentSerivceDTO
    {
        public int Salary { get; set; }
        public int Rent { get; set; }
        public int Electricity { get; set; }
        public int Transportation { get; set; }
        public int Telephone { get; set; }
        public int OtherExpenses { get; set; }
        public int RelativesSalary { get; set; }
        public int RentalIncome { get; set; }
        public int FoodandClothing { get; set; }
        public int HouseRent { get; set; }
        public int HouseElectricity { get; set; }
        public int Education { get; set; }
        public int HouseTelephone { get; set; }
        public int HouseOtherExpenses { get; set; }
        public decimal TotalSales { get; set; }
        public decimal TotalPurchase { get; set; }
        public decimal GrossIncome { get; set; }
        public decimal TotalOperatingExpenses { get; set; }
        public decimal NetBusinessIncome { get; set; }
        public decimal TotalOtherHouseholdIncome { get; set; }
        public decimal GrossHouseholdIncome { get; set; }
        public decimal TotalHouseholdExpenses { get; set; }
        public decimal NetHouseholdIncome { get; set; }
    }
}
