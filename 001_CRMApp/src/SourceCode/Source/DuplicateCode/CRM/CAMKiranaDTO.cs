/*
 * Groups the data captured for a Kirana credit assessment. CAMKiranaDTO aggregates inventory
 * questions, an income sheet, net worth, income and expense figures, and a collection of fixed
 * loan obligations. Every type here is a plain property bag with no logic, so any total, such as
 * net worth or summed EMIs, is computed by the code that reads it. Most amounts are int whole
 * values, with a limit of 2,147,483,647, while bills and monthly sales use decimal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CRMApp.Models.CRM
{
    public class CAMKiranaDTO
    {
        public KiranaQnInventoryDTO objKiranaQnInventoryDTO { get; set; }
        public KiranaIncomeSheetDTO objKiranaIncomeSheetDTO { get; set; }
        public KiranaNetworthDTO objKiranaNetworthDTO { get; set; }
        public KiranaIncomeAssDTO objKiranaIncomeAssDTO { get; set; }
        public ObservableCollection<KiranaFixedDTO> lstKiranaFixedDTO { get; set; }
    }

    public class KiranaIncomeAssDTO {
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

    public class KiranaFixedDTO {
        /// <summary>
        /// Gives each obligation row its own key apart from its position in the collection.
        /// </summary>
        public Guid UniqueLoanTypeId { get; set; }
        public enumLoanTypes LoanType { get; set; }
        public KiranaFixedOblTypesDTO KiranaFixedOblTypesDTO { get; set; }
    }

    /// <summary>
    /// The amounts are not cross-checked here: for example, an EMI of 2,000 with 10 EMIs left need
    /// not match OutstandingAmount.
    /// </summary>
    public class KiranaFixedOblTypesDTO {
        public int LoanAmount { get; set; }
        public int Tenure { get; set; }
        public int NoOfLeftEMI { get; set; }
        public int EMI { get; set; }
        public int OutstandingAmount { get; set; }
    }

    public class KiranaNetworthDTO {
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

        /// <summary>
        /// A plain List, unlike the ObservableCollection properties, so adding or removing savings
        /// raises no CollectionChanged event.
        /// </summary>
        public List<KiranaSavingsDTO> lstKiranaSavingsDTO { get; set; }
    }

    public class KiranaSavingsDTO {
        public enumSavingDetailTypes SavingDetailTypes { get; set; }
        public int Amount { get; set; }
        public int EMI { get; set; }
    }

    public class KiranaQnInventoryDTO {
        /// <summary>
        /// Credit days are held as Min/Max pairs, and nothing checks that Min does not exceed Max,
        /// so a range of 30 to 15 is stored unchanged.
        /// </summary>
        public int CreditDaysBySellerMin { get; set; }
        public int CreditDaysBySellerMax { get; set; }
        public int CreditDaysToSellerMin { get; set; }
        public int CreditDaysToSellerMax { get; set; }
        public int AvgInventory { get; set; }
        public int PeakInventory { get; set; }
        public int SellInventory { get; set; }
        /// <summary>
        /// Credit sales are stored both in rupees and as a percent, and neither value is derived
        /// from the other here.
        /// </summary>
        public int CreditSalesRupees { get; set; }
        public int CreditSalesPercent { get; set; }

        public ObservableCollection<BusinessInventorysheetDTO> lstBusinessInventorysheetDTO { get; set; }
    }

    public class BusinessInventorysheetDTO
    {
        public Guid BusinessInvenUniqueId { get; set; }
        /// <summary>
        /// Order holds the sequence separately from the Guid key, so a row's position in the list
        /// and its Order value can differ.
        /// </summary>
        public int Order { get; set; }
        public string Particulars { get; set; }
        public int Quantity { get; set; }
        public int Purchase { get; set; }
    }

    public class BillsDTO {
        public Guid SalesUniqueId { get; set; }
        
        public DateTime BillDate { get; set; }
        /// <summary>
        /// Uses decimal rather than the int used by the other amounts in this file, so fractional
        /// amounts are kept.
        /// </summary>
        public Decimal BillAmount { get; set; }        
    }

    public class MonthlySaleDTO {
        public Guid UniqueIncomeId { get; set; }//Sales
        public string ProductMonthlySaleType { get; set; }//Sales
        /// <summary>
        /// A and C are decimals and B is a DayOrMonth value, and this class computes no relation
        /// among them.
        /// </summary>
        public Decimal A { get; set; }//Sales
        public DayOrMonth B { get; set; }//Sales
        public Decimal C { get; set; }//Sales
    }
}
