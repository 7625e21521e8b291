/*
 * Income-sheet data. IncomeSheetDTO holds the shared business answers and fixed sales slots for
 * seven days, four weeks and twelve months. The Kirana and Trading subclasses each add four
 * observable lists covering seasonality, monthly sales, sales bills and purchase bills.
 * SeasonilityDTO marks the months that belong to one season type, and its two subclasses add no
 * fields.
 */
using System;
using System.Collections.ObjectModel;
using CRMApp.UtilityComponents;

namespace CRMApp.Models.CRM
{
    public class IncomeSheetDTO
    {
        public int NoEmployees { get; set; }
        public int SizeofBusinessPermission { get; set; }
        public enumKachhaBills KachhaBills { get; set; }
        public enumBusinessExp BusinessExp { get; set; }
        public enumSalesData SalesData { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// Year is a decimal rather than an int, so fractional values are allowed.
        /// </summary>
        public decimal Year { get; set; }
        /// <summary>
        /// enuSales starts at 1, so a new sheet holds 0 here, which names no sales period.
        /// </summary>
        public enuSales SalesTypes { get; set; }
        /// <summary>
        /// The seven day slots, four week slots and twelve month slots are all separate fields, and
        /// nothing here enforces which set gets filled.
        /// </summary>
        public decimal Day1 { get; set; }
        public decimal Day2 { get; set; }
        public decimal Day3 { get; set; }
        public decimal Day4 { get; set; }
        public decimal Day5 { get; set; }
        public decimal Day6 { get; set; }
        public decimal Day7 { get; set; }
        public decimal Week1 { get; set; }
        public decimal Week2 { get; set; }
        public decimal Week3 { get; set; }
        public decimal Week4 { get; set; }
        public decimal Month1 { get; set; }
        public decimal Month2 { get; set; }
        public decimal Month3 { get; set; }
        public decimal Month4 { get; set; }
        public decimal Month5 { get; set; }
        public decimal Month6 { get; set; }
        public decimal Month7 { get; set; }
        public decimal Month8 { get; set; }
        public decimal Month9 { get; set; }
        public decimal Month10 { get; set; }
        public decimal Month11 { get; set; }
        public decimal Month12 { get; set; }
    }

    public class KiranaIncomeSheetDTO : IncomeSheetDTO
    {
        /// <summary>
        /// ObservableCollection raises change events when items are added or removed, so bound
        /// lists can follow them; each list stays null until it is assigned.
        /// </summary>
        public ObservableCollection<SeasonilityDTO> lstSeasonilityDTO { get; set; }
        public ObservableCollection<MonthlySaleDTO> lstMonthlySaleDTO { get; set; }
        /// <summary>
        /// The sales list and the purchases list use the same BillsDTO type.
        /// </summary>
        public ObservableCollection<BillsDTO> lstKSalesDTO { get; set; }
        public ObservableCollection<BillsDTO> lstKPurchasesDTO { get; set; }
    }

    public class TradingIncomeSheetDTO : IncomeSheetDTO
    {
        public ObservableCollection<TradingSeasonilityDTO> lstTradingSeasonilityDTO { get; set; }
        public ObservableCollection<TradingMonthlySaleDTO> lstTradingMonthlySaleDTO { get; set; }
        public ObservableCollection<TradingBillsDTO> lstTSalesDTO { get; set; }
        public ObservableCollection<TradingBillsDTO> lstTPurchasesDTO { get; set; }
    }

    public class SeasonilityDTO
    {
        /// <summary>
        /// Each seasonality row gets its own Guid, so a row keeps its identity apart from its
        /// contents.
        /// </summary>
        public Guid UniqueId { get; set; }
        public enuSeasonility SeasonilityType { get; set; }
        /// <summary>
        /// One flag per month, M1 to M12; nothing here checks overlaps, so several season rows can
        /// mark the same month.
        /// </summary>
        public bool M1 { get; set; }
        public bool M2 { get; set; }
        public bool M3 { get; set; }
        public bool M4 { get; set; }
        public bool M5 { get; set; }
        public bool M6 { get; set; }
        public bool M7 { get; set; }
        public bool M8 { get; set; }
        public bool M9 { get; set; }
        public bool M10 { get; set; }
        public bool M11 { get; set; }
        public bool M12 { get; set; }
    }

    /// <summary>
    /// Empty subclasses that give distinct types over the same fields.
    /// </summary>
    public class TradingSeasonilityDTO : SeasonilityDTO { }

    public class MSeasonilityDTO : SeasonilityDTO { }
}
