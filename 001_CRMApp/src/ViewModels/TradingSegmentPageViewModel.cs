/*
 * Fills the trading-segment form of a lead's credit appraisal from the data handed over during
 * navigation. OnNavigatingTo reads the task and entity ids, then, if a "camdata" payload is
 * present, copies its trading section into the view model's bindable fields. The copy covers
 * inventory and credit terms, the income sheet with its sales breakdown, net worth and savings,
 * monthly income and expenses, and the fixed-obligation list. Numbers become strings, with an
 * absent value becoming an empty string. Stored 1-based codes become zero-based indexes, and list
 * properties take the payload's own list objects. After the copy, every row of those lists gets a
 * new Guid in its identifier field.
 */
using CRMApp.Models.CRM;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Linq;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public partial class TradingSegmentPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Runs as the page is navigated to. Nothing is read unless the navigation carries at least
        /// one parameter, so a parameterless navigation leaves every field as it was.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                // Both ids are unboxed straight to int, so whenever any parameter is passed,
                // "TaskModel" and "EntityId" must be present and must hold boxed ints.
                TaskDataId = (int)parameters["TaskModel"];
                EntityId = (int)parameters["EntityId"];

                // The appraisal payload is optional. Without it only the two ids are set and the
                // rest of the form keeps its current values.
                if (parameters.ContainsKey("camdata"))
                {
                    // The as cast gives null when the value is not a LeadDetailCAMVMDTO. A null
                    // here skips both the copy below and the identifier pass further down.
                    this.objLeadDetailCAMVMDTO = parameters["camdata"] as LeadDetailCAMVMDTO;
                    // The whole copy depends on the trading DTO existing. Inside, each deeper
                    // object such as the inventory, income sheet, net worth or income sheet DTO
                    // may still be null, and each field read then falls back to an empty string.
                    if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO != null)
                    {
                        // The "Two" field takes the seller minimum and the "One" field below takes
                        // the seller maximum. A null yields an empty string, and a value such as
                        // 30 becomes "30".
                        TCreditDaysBySOrMTwo = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.CreditDaysBySellerMin == null 
                                                ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.CreditDaysBySellerMin.ToString();


                        // Counterpart of the previous assignment: CreditDaysBySellerMax goes into
                        // the "One" field.
                        TCreditDaysBySOrMOne = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.CreditDaysBySellerMax == null
                                                ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.CreditDaysBySellerMax.ToString();

                        // The "ByBOrS" pair reads the ToSeller values, with the minimum again in
                        // the "Two" field and the maximum in the "One" field.
                        TCreditDaysByBOrSTwo = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.CreditDaysToSellerMin == null
                                                ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.CreditDaysToSellerMin.ToString();


                        TCreditDaysByBOrSOne = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.CreditDaysToSellerMax == null
                                                ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.CreditDaysToSellerMax.ToString();


                        // Inventory figures follow the same null-to-empty-string rule, so a
                        // missing average shows as blank text rather than "0".
                        TAverageInventory = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.AvgInventory == null
                                                ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.AvgInventory.ToString();


                        // The Peek property is filled from PeakInventory.
                        TPeekInventory = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.PeakInventory == null
                                                ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.PeakInventory.ToString();


                        // SellInventory feeds the sell-days field.
                        TInventorySellDays = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.SellInventory == null
                                                ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.SellInventory.ToString();


                        // The rupee and percent figures for credit sales are copied independently
                        // of each other. Neither is computed from the other here.
                        TMonthlySalesCreditInRs = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.CreditSalesRupees == null
                                                    ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.CreditSalesRupees.ToString();


                        // CreditSalesPercent is copied as entered. No range check is made on it.
                        TMonthlySalesCreditInPer = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.CreditSalesPercent == null
                                                    ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.CreditSalesPercent.ToString();


                        // The inventory list is bound and its particulars collected only when the
                        // list exists. Otherwise both keep their earlier contents.
                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.lstTradingInventoryDTO != null)
                        {
                            // The bound list is the payload's own list object, so changes the form
                            // makes to its rows also appear in objLeadDetailCAMVMDTO.
                            lstTBusinessInventorysheetDTOData = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.lstTradingInventoryDTO;

                            // Select projects each inventory row to its Particulars value, keeping
                            // the list's order.
                            foreach(var list in objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingQnInventoryDTO?.lstTradingInventoryDTO
                                .Select(i => i.Particulars))
                            {
                                // Each particular is appended to whatever
                                // lstTBusinessInventoryParticular already holds. Nothing in this
                                // method empties it first.
                                lstTBusinessInventoryParticular.Add(list);
                            }
                        }


                        // The employee count and premises size begin the income-sheet section and
                        // use the same null-to-empty-string conversion.
                        TNoOfEmp = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.NoEmployees == null ? 
                                   string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.NoEmployees.ToString();


                        // The value comes from SizeofBusinessPermission, converted to text.
                        TBusPremises = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.SizeofBusinessPermission == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.SizeofBusinessPermission.ToString();

                        // The cast applies to the whole null-conditional chain before 1 is
                        // subtracted, so KachhaBills must have a value. The stored code is 1-based
                        // and the index is zero-based: a stored 2 becomes index 1.
                        KachhaBillsIndex = (int)objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?
                            .KachhaBills - 1;

                        // Same 1-based to zero-based shift: a stored BusinessExp of 1 gives index
                        // 0.
                        BusinessExpIndex = (int)objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?
                            .BusinessExp - 1;

                        // SalesData follows the same rule and must be present for the cast.
                        SalesDataIndex = (int)objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?
                            .SalesData - 1;

                        // Remarks is copied as-is, so a null stays null here rather than becoming
                        // an empty string.
                        Remarks = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?
                            .Remarks;

                        // The year is converted to text, and an absent year gives an empty string.
                        Year = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Year == null
                                ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?
                                .Year.ToString();


                        // SalesTypes decides which sales breakdown is filled below. A stored 1
                        // gives index 0, the seven daily fields; 2 gives 1, the four weekly
                        // fields; 3 gives 2, the twelve monthly fields. Any other value fills none
                        // of them.
                        SalesTIndex = (int)objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?
                            .SalesTypes - 1;


                        #region 7 days



                        // Week
                        if (SalesTIndex == 0)
                        {
                            // Day1 to Day7 map in order to Sunday through Saturday. Day1 holds
                            // Sunday, not Monday.
                            TsundaySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Day1 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Day1
                                        .ToString();

                            // Day2 fills the Monday field.
                            TmondaySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Day2 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Day2
                                        .ToString();

                            // Day3 fills the Tuesday field.
                            TtuesdaySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Day3 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Day3
                                        .ToString();

                            // Day4 fills the Wednesday field.
                            TwednesdaySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Day4 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Day4
                                        .ToString();

                            // Day5 fills the field spelled "thrusday".
                            TthrusdaySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Day5 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Day5
                                        .ToString();

                            // Day6 fills the Friday field.
                            TfridaySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Day6 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Day6
                                        .ToString();

                            // Day7 fills the Saturday field, which ends the seven-day breakdown.
                            TsatdaySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Day7 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Day7
                                        .ToString();


                        }
                        //Month
                        else if (SalesTIndex == 1)
                        {
                            // Under the monthly sales type, Week1 to Week4 fill the four weekly
                            // fields. The daily and twelve-month fields are left as they were.
                            Tweek1Sales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Week1 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Week1
                                        .ToString();


                            // Week2 of the monthly breakdown.
                            Tweek2Sales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Week2 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Week2
                                        .ToString();


                            // Week3 of the monthly breakdown.
                            Tweek3Sales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Week3 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Week3
                                        .ToString();


                            // Week4 is the last field of the monthly breakdown.
                            Tweek4Sales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Week4 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Week4
                                        .ToString();
                        }
                        //12 months
                        else if (SalesTIndex == 2)
                        {
                            // Under the twelve-month type, Month1 to Month12 map in order to
                            // January through December.
                            TjanuarySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month1 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month1
                                        .ToString();

                            // Month2 fills the field spelled "febravary".
                            TfebravarySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month2 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month2
                                        .ToString();

                            // Month3 fills March.
                            TmarchSales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month3 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month3
                                        .ToString();

                            // Month4 fills April.
                            TaprilSales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month4 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month4
                                        .ToString();

                            // Month5 fills May.
                            TmaySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month5 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month5
                                        .ToString();

                            // Month6 fills June.
                            TjuneSales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month6 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month6
                                        .ToString();

                            // Month7 fills July.
                            TjulySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month7 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month7
                                        .ToString();

                            // Month8 fills the field spelled "augest".
                            TaugestSales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month8 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month8
                                        .ToString();

                            // Month9 fills September.
                            TseptemberSales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month9 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month9
                                        .ToString();

                            // Month10 fills the field spelled "octumber".
                            ToctumberSales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month10 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month10
                                        .ToString();

                            // Month11 fills November.
                            TnovemberSales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month11 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month11
                                        .ToString();

                            // Month12 fills December, which ends the twelve-month breakdown.
                            TdecemberSales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month12 == null
                                        ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.Month12
                                        .ToString();
                        }
                        // These four lists are bound whatever the sales type. Like the inventory
                        // list, they are the payload's own objects, and each may end up null if
                        // the income sheet DTO or the list is missing.
                        lstTSeasonilityDTOData = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.lstTradingSeasonilityDTO;

                        // Monthly-sale rows, later given UniqueInventoryId values.
                        lstTMonthlySaleDTOData = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.lstTradingMonthlySaleDTO;

                        // Sales bills come from lstTSalesDTO.
                        lstTSalesBillsDTO = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.lstTSalesDTO;

                        // Purchase bills come from lstTPurchasesDTO.
                        lstTPurchasesBillDTO = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeSheetDTO?.lstTPurchasesDTO;



                        #endregion


                        #region Financial




                        //cash
                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.CashinHand != null)
                        { 
                            // This section uses if/else instead of the conditional operator, with
                            // the same result: the value's text when present, an empty string
                            // otherwise.
                            TcashinHand = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.CashinHand.ToString();
                        }
                        else
                        {
                            TcashinHand = string.Empty;
                        }



                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.CashatBank != null)
                        {
                            // Cash at bank follows the same present-or-empty rule.
                            TcashatBank = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.CashatBank.ToString();
                        }
                        else
                        {
                            TcashatBank = string.Empty;
                        }
                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.DepositsOrInsurance != null)
                        {
                            // Deposits or insurance follows the same present-or-empty rule.
                            TdepositsOrInsurance = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.DepositsOrInsurance.ToString();

                        }
                        else
                        {
                            TdepositsOrInsurance = string.Empty;
                        }
                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.Chitfunddeposits != null)
                        {
                            // Chit fund deposits follows the same present-or-empty rule.
                            Tchitfunddeposits = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.Chitfunddeposits.ToString();

                        }
                        else
                        {
                            Tchitfunddeposits = string.Empty;
                        }

                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.LandOrBuildingOrHouse != null)
                        {
                            // Land, building or house follows the same present-or-empty rule.
                            TlandOrBuildingOrHouse = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.LandOrBuildingOrHouse.ToString();

                        }
                        else
                        {
                            TlandOrBuildingOrHouse = string.Empty;
                        }

                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.Machinery != null)
                        {
                            // Machinery follows the same present-or-empty rule.
                            Tmachinery = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.Machinery.ToString();
                        }
                        else
                        {
                            Tmachinery = string.Empty;
                        }
                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.FurnitureandFixtures != null)
                        {
                            // Furniture and fixtures follows the same present-or-empty rule.
                            TfurnitureandFixtures = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.FurnitureandFixtures.ToString();
                        }
                        else
                        {
                            TfurnitureandFixtures = string.Empty;
                        }
                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.Vehicle != null)
                        {
                            // Vehicle follows the same present-or-empty rule.
                            Tvehicle = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.Vehicle.ToString();

                        }
                        else
                        {
                            Tvehicle = string.Empty;
                        }

                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.Others != null)
                        {
                            // The net worth Others value goes into TassestOthers.
                            TassestOthers = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.Others.ToString();
                        }
                        else
                        {
                            TassestOthers = string.Empty;
                        }







                        // Saving details are found by type with SingleOrDefault, which gives null
                        // when no row has that type and throws when several do. Each lookup runs
                        // twice, once for the check and once for the value.
                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.lstTradingSavingDetailsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.FD)?.Amount != null)
                        {
                            // For FD only the Amount is read. An FD row whose Amount is null gives
                            // an empty string, just like a missing FD row.
                            TfdAmount = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.lstTradingSavingDetailsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.FD)?.Amount.ToString();
                        }
                        else
                        {
                            TfdAmount = string.Empty;
                        }




                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.lstTradingSavingDetailsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.RD)?.EMI != null)
                        {
                            // For RD the EMI is read, not the Amount.
                            TrdEMI = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.lstTradingSavingDetailsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.RD)?.EMI.ToString();
                        }
                        else
                        {
                            TrdEMI = string.Empty;
                        }



                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.lstTradingSavingDetailsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Insurance)?.EMI != null)
                        {
                            // For Insurance the EMI is read as well.
                            TInsuranceEMI = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.lstTradingSavingDetailsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Insurance)?.EMI.ToString();
                        }
                        else
                        {
                            TInsuranceEMI = string.Empty;
                        }



                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.lstTradingSavingDetailsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Anyother)?.Amount != null)
                        {
                            // The Anyother type is the only one read for both Amount and EMI. The
                            // two are looked up separately, so one can be blank while the other is
                            // filled.
                            TAnyotherAmount = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.lstTradingSavingDetailsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Anyother)?.Amount.ToString();
                        }
                        else
                        {
                            TAnyotherAmount = string.Empty;
                        }




                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.lstTradingSavingDetailsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Anyother)?.EMI != null)
                        {
                            // The EMI of the same Anyother row.
                            TAnyotherEMI = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingNetworthDTO?.lstTradingSavingDetailsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Anyother)?.EMI.ToString();
                        }
                        else
                        {
                            TAnyotherEMI = string.Empty;
                        }
                      




                        //income

                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.Salary != null)
                        {
                            // Reads from the income DTO begin here. Business expenses such as
                            // salary, rent, electricity, transport, telephone and others come
                            // first, then household items.
                            Tradingsalary = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.Salary.ToString();
                        }
                        else
                        {
                            Tradingsalary = string.Empty;
                        }


                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.Rent != null)
                        {
                            // Business rent, kept apart from the household HouseRent read further
                            // down.
                            Tradingrent = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.Rent.ToString();
                        }
                        else
                        {
                            Tradingrent = string.Empty;
                        }

                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.Electricity != null)
                        {
                            // Business electricity, kept apart from HouseElectricity.
                            Tradingelectricity = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.Electricity.ToString();
                        }
                        else
                        {
                            Tradingelectricity = string.Empty;
                        }

                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.Transportation != null)
                        {
                            // Transportation follows the same present-or-empty rule.
                            Tradingtransportation = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.Transportation.ToString();

                        }
                        else
                        {
                            Tradingtransportation = string.Empty;
                        }

                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.Telephone != null)
                        {
                            // Business telephone, kept apart from HouseTelephone.
                            Tradingtelephone = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.Telephone.ToString();

                        }
                        else
                        {
                            Tradingtelephone = string.Empty;
                        }
                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.OtherExpenses != null)
                        {
                            // Business other expenses, kept apart from HouseOtherExpenses.
                            TradingotherExpenses = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.OtherExpenses.ToString();

                        }
                        else
                        {
                            TradingotherExpenses = string.Empty;
                        }

                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.RelativesSalary != null)
                        {
                            // RelativesSalary fills the TspOrSonSalary field.
                            TspOrSonSalary = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.RelativesSalary.ToString();

                        }
                        else
                        {
                            TspOrSonSalary = string.Empty;
                        }


                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.RentalIncome != null)
                        {
                            // Rental income is copied the same way as the expense figures. No
                            // totals or net figures are computed in this method.
                            TradingrentalIncome = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.RentalIncome.ToString();
                        }
                        else
                        {
                            TradingrentalIncome = string.Empty;
                        }

                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.FoodandClothing != null)
                        {
                            // The household group starts with food and clothing.
                            TfoodandClothing = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.FoodandClothing.ToString();

                        }
                        else
                        {
                            TfoodandClothing = string.Empty;
                        }
                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.HouseRent != null)
                        {
                            // Household rent.
                            ThouseRent = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.HouseRent.ToString();

                        }
                        else
                        {
                            ThouseRent = string.Empty;
                        }
                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.HouseElectricity != null)
                        {
                            // Household electricity.
                            ThouseElectricity = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.HouseElectricity.ToString();

                        }
                        else
                        {
                            ThouseElectricity = string.Empty;
                        }
                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.Education != null)
                        {
                            // Education follows the same present-or-empty rule.
                            Teducation = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.Education.ToString();

                        }
                        else
                        {
                            Teducation = string.Empty;
                        }
                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.HouseTelephone != null)
                        {
                            // Household telephone.
                            ThouseTelephone = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.HouseTelephone.ToString();

                        }
                        else
                        {
                            ThouseTelephone = string.Empty;
                        }

                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.HouseOtherExpenses != null)
                        {
                            // Household other expenses is the last field copied from the income
                            // DTO.
                            ThouseOtherExpenses = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.objTradingIncomeAssDTO?.HouseOtherExpenses.ToString();
                        }
                        else
                        {
                            ThouseOtherExpenses = string.Empty;
                        }

                        // The fixed-obligation list comes straight from the trading DTO rather
                        // than from one of its sub-objects.
                        lstTradingFixedDTO = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO?.lstTradingFixedDTO;

                        #endregion

                    }
                    // This pass runs whenever the payload was cast, even if the trading DTO was
                    // null and the copy above was skipped. In that case the list fields hold
                    // whatever they held before. Each list it touches must be non-null, since
                    // Count is read directly.
                    if (objLeadDetailCAMVMDTO != null)
                    {
                        // A Count check guards each loop. Because foreach already does nothing on
                        // an empty list, an empty list simply gets no identifiers.
                        if (lstTradingFixedDTO.Count > 0)
                        {
                            foreach(var list in lstTradingFixedDTO)
                            {
                                // Every navigation gives each row a new Guid and replaces any
                                // identifier it already had. Identifiers are therefore unique
                                // within a session but not stable across visits.
                                list.UniqueLoanTypeId =  Guid.NewGuid();
                            }
                           
                        }
                        if (lstTMonthlySaleDTOData.Count > 0)
                        {
                            foreach (var list in lstTMonthlySaleDTOData)
                            {
                                // Monthly-sale rows get their identifier in UniqueInventoryId.
                                list.UniqueInventoryId = Guid.NewGuid();
                            }

                        }
                        if (lstTSalesBillsDTO.Count > 0)
                        {
                            foreach (var list in lstTSalesBillsDTO)
                            {
                                // Sales bill rows get their identifier in SalesUniqueId.
                                list.SalesUniqueId = Guid.NewGuid();
                            }

                        }
                        if (lstTPurchasesBillDTO.Count > 0)
                        {
                            foreach (var list in lstTPurchasesBillDTO)
                            {
                                // Purchase bill rows also use SalesUniqueId, the same property
                                // name as the sales bills.
                                list.SalesUniqueId = Guid.NewGuid();
                            }

                        }
                        if (lstTSeasonilityDTOData.Count > 0)
                        {
                            foreach (var list in lstTSeasonilityDTOData)
                            {
                                // Seasonality rows get their identifier in UniqueId.
                                list.UniqueId = Guid.NewGuid();
                            }

                        }
                        if (lstTBusinessInventorysheetDTOData.Count > 0)
                        {
                            foreach (var list in lstTBusinessInventorysheetDTOData)
                            {
                                // Inventory rows get UniqueTradingInventoryId. Because the bound
                                // list is the payload's own list, these Guids are also set on the
                                // rows inside objLeadDetailCAMVMDTO.
                                list.UniqueTradingInventoryId = Guid.NewGuid();
                            }
                        }
                    }
                }
            }
        }
    }
}
