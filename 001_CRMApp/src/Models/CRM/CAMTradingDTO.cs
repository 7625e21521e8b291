/*
 * Groups the data captured for a trading business into one CAMTradingDTO: inventory with its line
 * items, income figures, net worth with saving entries, income assessment, and a list of fixed
 * loan obligations. Every type is a property bag with no behaviour, so nesting is the only link
 * between them. Every nested object or collection stays null until the caller assigns it.
 * TradingBillsDTO and TradingMonthlySaleDTO stand alone in this file, and nothing here references
 * them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CRMApp.Models.CRM
{
    public class CAMTradingDTO
    {
        public TradingQnInventoryDTO objTradingQnInventoryDTO { get; set; }
        public TradingIncomeSheetDTO objTradingIncomeSheetDTO { get; set; }
        public TradingNetworthDTO objTradingNetworthDTO { get; set; }
        public TradingIncomeAssDTO objTradingIncomeAssDTO { get; set; }
        /// <summary>
        /// ObservableCollection raises change notifications when items are added or removed, so
        /// listeners can track the loan list. It starts null and must be created before items are
        /// added.
        /// </summary>
        public ObservableCollection<TradingFixedDTO> lstTradingFixedDTO { get; set; }
    }

    public class TradingQnInventoryDTO
    {
        /// <summary>
        /// Each Min/Max pair is two independent ints with no constraint between them. Any ordering
        /// rule is kept by whoever fills them.
        /// </summary>
        public int CreditDaysBySellerMin { get; set; }
        public int CreditDaysBySellerMax { get; set; }
        public int CreditDaysToSellerMin { get; set; }
        public int CreditDaysToSellerMax { get; set; }
        public int AvgInventory { get; set; }
        public int PeakInventory { get; set; }
        public int SellInventory { get; set; }
        public int CreditSalesRupees { get; set; }
        public int CreditSalesPercent { get; set; }
        public ObservableCollection<TradingInventoryDTO> lstTradingInventoryDTO { get; set; }
    }

    public class TradingInventoryDTO
    {
        /// <summary>
        /// This defaults to Guid.Empty until assigned, so rows created without setting it all share
        /// the same empty value.
        /// </summary>
        public Guid UniqueTradingInventoryId { get; set; }
        public int Order { get; set; }
        public string Particulars { get; set; }
        public int Quantity { get; set; }
        public int Purchase { get; set; }
    }

    public class TradingBillsDTO
    {
        public Guid SalesUniqueId { get; set; }
        public DateTime BillDate { get; set; }
        /// <summary>
        /// Bill amounts are decimal, whereas the other money fields in this file are int and hold
        /// only whole numbers.
        /// </summary>
        public decimal BillAmount { get; set; }
    }

    public class TradingMonthlySaleDTO
    {
        public Guid UniqueInventoryId { get; set; }
        public string ProductMonthlySaleType { get; set; }
        public decimal A { get; set; }
        public DayOrMonth B { get; set; }
        public decimal C { get; set; }
    }

    public class TradingNetworthDTO
    {
        public int CashinHand { get; set; }
        public int CashatBank { get; set; }
        public int DepositsOrInsurance { get; set; }
        public int Chitfunddeposits { get; set; }
        public int OutstandingAmount { get; set; }
        public int Receivables { get; set; }
        public int LandOrBuildingOrHouse { get; set; }
        public int Machinery { get; set; }
        public int FurnitureandFixtures { get; set; }
        public int Vehicle { get; set; }
        public int Others { get; set; }
        public int Payables { get; set; }
        public List<TradingSavingDetailsDTO> lstTradingSavingDetailsDTO { get; set; }
    }

    public class TradingIncomeAssDTO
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
    }

    public class TradingFixedDTO
    {
        public Guid UniqueLoanTypeId { get; set; }
        public enumLoanTypes LoanType { get; set; }
        public TradingFixedOblTypesDTO TradingFixedOblTypesDTO { get; set; }
    }
    public class TradingFixedOblTypesDTO
    {
        /// <summary>
        /// All figures are ints defaulting to 0, so an unset loan reads as zero rather than as
        /// missing.
        /// </summary>
        public int LoanAmount { get; set; }
        public int Tenure { get; set; }
        public int NoOfLeftEMI { get; set; }
        public int EMI { get; set; }
        public int OutstandingAmount { get; set; }
    }

    public class TradingSavingDetailsDTO
    {
        public enumSavingDetailTypes SavingDetailTypes { get; set; }
        public int Amount { get; set; }
        public int EMI { get; set; }
    }
}
