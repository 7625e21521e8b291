/*
 * Loads a saved Kirana CAM record from the navigation parameters into the page's view model when
 * the page is being navigated to. One LeadDetailCAMVMDTO passed under "camdata" is walked down
 * through objLeadDetailCAM, objLeadDetailCAMDataDTO and objCAMKiranaDTO. From there it reads the
 * income assessment, net worth, income sheet and inventory sub-objects. Nullable numbers become
 * strings, with null shown as an empty string; coded values become zero-based indexes; lists are
 * taken over as they are. The rows of the loaded lists are then stamped with fresh Guids. The
 * method only writes fields and properties declared in other parts of this partial class, and does
 * nothing when no parameters arrive.
 */
using Prism.Mvvm;
using Prism.Navigation;
using CRMApp.Models.CRM;
using System;
using System.Linq;

namespace CRMApp.ViewModels
{
    public partial class KiranaSegmentPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Prism calls this before the page appears. All loading happens here, so the bound fields
        /// hold the saved CAM values by the time the view shows them. Nothing is returned; the
        /// method works by assigning the view model's members in place.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            // An empty parameter set skips everything, leaving every field at whatever value it
            // already had. Once any parameter is present, "TaskModel" and "EntityId" are both
            // expected to hold boxed int values, because the casts below unbox them directly.
            if (parameters.Count > 0)
            {
                // The value under the key "TaskModel" is read as an int id and stored in
                // TaskDataId; any other stored type makes the unboxing cast fail.
                TaskDataId = (int)parameters["TaskModel"];
                EntityId = (int)parameters["EntityId"];
                // The CAM data is optional. Without "camdata" only the two ids are set, and the
                // form fields stay as they were.
                if (parameters.ContainsKey("camdata"))
                {
                    // The "as" cast yields null instead of throwing when the value is a different
                    // type, which is why the null check follows.
                    objLeadDetailCAMVMDTO = parameters["camdata"] as LeadDetailCAMVMDTO;
                    if (objLeadDetailCAMVMDTO != null)
                    {
                        // All further loading needs the Kirana section of the CAM. If any link
                        // from objLeadDetailCAM down to objCAMKiranaDTO is null, the whole block
                        // is skipped.
                        if ((objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO) != null)
                        {
                            if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO != null)
                            {
                                // lstKiranaFixedDTO is assigned the list reference from the DTO as
                                // it is. Its rows get new UniqueLoanTypeId values at the end of
                                // this method.
                                lstKiranaFixedDTO = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.lstKiranaFixedDTO;
                            }
                            // The income assessment fields are filled only when
                            // objKiranaIncomeAssDTO exists. Otherwise these text fields keep their
                            // previous values rather than being cleared.
                            if ((objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO ?? null) != null)
                            {
                                // Each line follows the same pattern: a null source becomes
                                // string.Empty, and any other value is turned into text with
                                // ToString. For example, HouseOtherExpenses = 1200 gives "1200",
                                // and a missing value gives "" so the entry shows blank.
                                khouseOtherExpenses = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.HouseOtherExpenses == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.HouseOtherExpenses.ToString();
                                khouseTelephone = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.HouseTelephone == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.HouseTelephone.ToString();
                                keducation = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.Education == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.Education.ToString();
                                khouseElectricity = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.HouseElectricity == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.HouseElectricity.ToString();
                                khouseRent = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.HouseRent == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.HouseRent.ToString();
                                kfoodandClothing = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.FoodandClothing == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.FoodandClothing.ToString();
                                // The remaining lines in this block map kirana-side income and
                                // expense values the same way. Note the name pairings as the code
                                // has them, for example RelativesSalary goes into kspOrSonSalary.
                                kiranarentalIncome = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.RentalIncome == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.RentalIncome.ToString();
                                kspOrSonSalary = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.RelativesSalary == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.RelativesSalary.ToString();
                                kiranaotherExpenses = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.OtherExpenses == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.OtherExpenses.ToString();
                                kiranatelephone = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.Telephone == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.Telephone.ToString();
                                kiranatransportation = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.Transportation == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.Transportation.ToString();
                                kiranaelectricity = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.Electricity == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.Electricity.ToString();
                                kiranarent = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.Rent == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.Rent.ToString();
                                kiranasalary = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.Salary == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeAssDTO?.Salary.ToString();
                            }
                            // The net worth fields are filled only when objKiranaNetworthDTO is
                            // present. The savings breakdown inside it is guarded separately
                            // below.
                            if ((objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO ?? null) != null)
                            {
                                // Each asset value uses the same null-to-empty-string rule, so a
                                // missing asset shows as a blank entry and not as "0".
                                kassestOthers = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.Others == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.Others.ToString();
                                kvehicle = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.Vehicle == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.Vehicle.ToString();
                                kfurnitureandFixtures = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.FurnitureandFixtures == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.FurnitureandFixtures.ToString();
                                kmachinery = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.Machinery == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.Machinery.ToString();
                                klandOrBuildingOrHouse = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.LandOrBuildingOrHouse == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.LandOrBuildingOrHouse.ToString();
                                kchitfunddeposits = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.Chitfunddeposits == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.Chitfunddeposits.ToString();
                                kdepositsOrInsurance = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.DepositsOrInsurance == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.DepositsOrInsurance.ToString();
                                kcashatBank = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.CashatBank == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.CashatBank.ToString();
                                kcashinHand = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.CashinHand == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.CashinHand.ToString();
                                // The savings list holds rows tagged by SavingDetailTypes. Each
                                // field below picks out one tagged row, so this check only guards
                                // the list itself, not which rows it holds.
                                if ((objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.lstKiranaSavingsDTO ?? null) != null)
                                {
                                    // SingleOrDefault expects at most one row of each
                                    // SavingDetailTypes value. If there is no FD row, the chain
                                    // gives null and kfdAmount becomes "". If there are two FD
                                    // rows, SingleOrDefault throws.
                                    kfdAmount = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.lstKiranaSavingsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.FD)?.Amount == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.lstKiranaSavingsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.FD)?.Amount.ToString();
                                    // For the RD row, only its EMI is read, not its Amount. A list
                                    // without an RD row leaves krdEMI as an empty string.
                                    krdEMI = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.lstKiranaSavingsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.RD)?.EMI == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.lstKiranaSavingsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.RD)?.EMI.ToString();
                                    // For the Insurance row, only its EMI is taken, under the same
                                    // at-most-one-row rule as above.
                                    kInsuranceEMI = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.lstKiranaSavingsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Insurance)?.EMI == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.lstKiranaSavingsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Insurance)?.EMI.ToString();
                                    // The Anyother row is the only savings type whose Amount and
                                    // EMI are both loaded. Each of the two lines looks the row up
                                    // again on its own.
                                    kAnyotherAmount = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.lstKiranaSavingsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Anyother)?.Amount == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.lstKiranaSavingsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Anyother)?.Amount.ToString();
                                    kAnyotherEMI = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.lstKiranaSavingsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Anyother)?.EMI == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaNetworthDTO?.lstKiranaSavingsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Anyother)?.EMI.ToString();
                                }
                            }
                            // This runs if at least one of the four income sheet lists is
                            // non-null. All four fields are then assigned, so any list that is
                            // null in the DTO sets its field to null as well.
                            if ((objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.lstKPurchasesDTO ?? null) != null ||
                                (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.lstKSalesDTO ?? null) != null ||
                                (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.lstMonthlySaleDTO ?? null) != null ||
                                (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.lstSeasonilityDTO ?? null) != null)
                            {
                                // The purchases list goes into lstKPurchasesBillDTO, and the sales
                                // list on the next line into lstSalesBillsDTO. Both later get
                                // their SalesUniqueId values replaced.
                                lstKPurchasesBillDTO = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.lstKPurchasesDTO;
                                lstSalesBillsDTO = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.lstKSalesDTO;
                                lstMonthlySaleDTOData = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.lstMonthlySaleDTO;
                                lstSeasonilityDTOData = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.lstSeasonilityDTO;
                            }
                            // The cast applies before the subtraction, so a stored SalesTypes
                            // value of 1 gives index 0, 2 gives 1 and 3 gives 2. If the income
                            // sheet or SalesTypes is null, the chain is null and the cast to int
                            // throws.
                            SalesIndex = (int)objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.SalesTypes - 1;
                            // Only the period that matches SalesIndex is loaded. Index 0 fills
                            // seven per-day fields, 1 fills four per-week fields and 2 fills
                            // twelve per-month fields. Any other index loads none of them.
                            if (SalesIndex == 0)
                            {
                                // Day1 through Day7 map in order onto the Sunday through Saturday
                                // fields. For example, Day3 = 800 makes tuesdaySales "800".
                                sundaySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Day1 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Day1.ToString();
                                mondaySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Day2 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Day2.ToString();
                                tuesdaySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Day3 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Day3.ToString();
                                wednesdaySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Day4 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Day4.ToString();
                                thrusdaySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Day5 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Day5.ToString();
                                fridaySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Day6 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Day6.ToString();
                                satdaySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Day7 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Day7.ToString();
                            }
                            else if (SalesIndex == 1)
                            {
                                // With SalesIndex 1, Week1 through Week4 fill the four weekly
                                // fields. The daily and monthly fields are left untouched.
                                week1Sales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Week1 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Week1.ToString();
                                week2Sales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Week2 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Week2.ToString();
                                week3Sales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Week3 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Week3.ToString();
                                week4Sales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Week4 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Week4.ToString();

                            }
                            else if (SalesIndex == 2)
                            {
                                // With SalesIndex 2, Month1 through Month12 fill the month fields
                                // in calendar order, Month1 into januarySales and so on to Month12
                                // into decemberSales.
                                januarySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month1 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month1.ToString();
                                febravarySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month2 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month2.ToString();
                                marchSales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month3 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month3.ToString();
                                aprilSales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month4 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month4.ToString();
                                maySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month5 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month5.ToString();
                                juneSales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month6 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month6.ToString();
                                julySales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month7 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month7.ToString();
                                augestSales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month8 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month8.ToString();
                                septemberSales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month9 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month9.ToString();
                                octumberSales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month10 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month10.ToString();
                                novemberSales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month11 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month11.ToString();
                                decemberSales = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month12 == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Month12.ToString();
                            }
                            // The next lines run whatever SalesIndex turned out to be. They use
                            // the same null-to-empty rule for the employee count, premises size
                            // and year.
                            NoOfEmp = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.NoEmployees == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.NoEmployees.ToString();
                            BusPremises = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.SizeofBusinessPermission == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.SizeofBusinessPermission.ToString();
                            Year = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Year == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Year.ToString();
                            // KachhaBills, BusinessExp and SalesData are each turned into
                            // zero-based indexes the same way as SalesTypes. A stored 1 gives 0,
                            // and a null value throws on the cast.
                            KachhaBillsIndex = (int)objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.KachhaBills - 1;
                            BusinessExpIndex = (int)objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.BusinessExp - 1;
                            SalesDataIndex = (int)objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.SalesData - 1;
                            // Remarks is copied as it is, with no null-to-empty conversion, so a
                            // null stays null here.
                            Remarks = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaIncomeSheetDTO?.Remarks;
                            // The "Two" field takes the minimum and the "One" field the maximum of
                            // the credit days by seller. The next two lines pair
                            // CreditDaysToSellerMin and Max with the ByBOrS fields in the same
                            // order.
                            CreditDaysBySOrMTwo = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.CreditDaysBySellerMin == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.CreditDaysBySellerMin.ToString();
                            CreditDaysBySOrMOne = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.CreditDaysBySellerMax == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.CreditDaysBySellerMax.ToString();
                            CreditDaysByBOrSTwo = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.CreditDaysToSellerMin == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.CreditDaysToSellerMin.ToString();
                            CreditDaysByBOrSOne = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.CreditDaysToSellerMax == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.CreditDaysToSellerMax.ToString();
                            // The inventory figures and credit sales values use the null-to-empty
                            // rule. If objKiranaQnInventoryDTO is null, every one of these fields
                            // becomes "".
                            AverageInventory = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.AvgInventory == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.AvgInventory.ToString();
                            PeekInventory = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.PeakInventory == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.PeakInventory.ToString();
                            InventorySellDays = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.SellInventory == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.SellInventory.ToString();
                            // Credit sales are loaded both in rupees and as a percent, one field
                            // each. Each is read from its own DTO field, not worked out from the
                            // other.
                            MonthlySalesCreditInRs = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.CreditSalesRupees == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.CreditSalesRupees.ToString();
                            MonthlySalesCreditInPer = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.CreditSalesPercent == null ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.CreditSalesPercent.ToString();
                            // The inventory sheet list and its particulars are loaded only when
                            // lstBusinessInventorysheetDTO is non-null. Otherwise
                            // lstBusinessInventorysheetDTOData keeps its earlier value for the
                            // Count check below.
                            if ((objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.lstBusinessInventorysheetDTO ?? null) != null)
                            {
                                lstBusinessInventorysheetDTOData = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.lstBusinessInventorysheetDTO;

                                // The Particulars of each inventory row are appended in list order
                                // to lstBusinessInventoryParticular. Nothing in this method clears
                                // that collection first, so it keeps any entries it already held.
                                foreach (var item in objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO?.objKiranaQnInventoryDTO?.lstBusinessInventorysheetDTO?.Select(i => i.Particulars))
                                {
                                    lstBusinessInventoryParticular.Add(item);
                                }
                            }
                            // Each later step reads Count directly, which assumes the list field
                            // is not null at that point.
                            if (lstBusinessInventorysheetDTOData.Count > 0)
                            {
                                foreach (var item in lstBusinessInventorysheetDTOData)
                                {
                                    // Every inventory row gets a new BusinessInvenUniqueId, so
                                    // each row has its own id no matter what the server sent.
                                    item.BusinessInvenUniqueId = Guid.NewGuid();
                                }
                            }
                            // Monthly sale rows receive new UniqueIncomeId values here.
                            if (lstMonthlySaleDTOData.Count > 0)
                            {
                                foreach (var item in lstMonthlySaleDTOData)
                                {
                                    item.UniqueIncomeId = Guid.NewGuid();
                                }
                            }

                            // Purchase rows get fresh SalesUniqueId values, as do sales rows in
                            // the block after this one.
                            if (lstKPurchasesBillDTO.Count > 0)
                            {
                                foreach (var item in lstKPurchasesBillDTO)
                                {
                                    item.SalesUniqueId = Guid.NewGuid();
                                }
                            }
                            if (lstSalesBillsDTO.Count > 0)
                            {
                                foreach (var item in lstSalesBillsDTO)
                                {
                                    item.SalesUniqueId = Guid.NewGuid();
                                }
                            }
                            // The monthly sale rows are given another new UniqueIncomeId here,
                            // replacing the Guids assigned a few steps earlier.
                            if (lstMonthlySaleDTOData.Count > 0)
                            {
                                foreach (var item in lstMonthlySaleDTOData)
                                {
                                    item.UniqueIncomeId = Guid.NewGuid();
                                }
                            }
                            // Seasonality rows get their own new UniqueId values.
                            if (lstSeasonilityDTOData.Count > 0)
                            {
                                foreach (var item in lstSeasonilityDTOData)
                                {
                                    item.UniqueId = Guid.NewGuid();
                                }
                            }
                            // Fixed-obligation rows from lstKiranaFixedDTO get new
                            // UniqueLoanTypeId values. This is the last step of loading.
                            if (lstKiranaFixedDTO.Count > 0)
                            {
                                foreach (var item in lstKiranaFixedDTO)
                                {
                                    item.UniqueLoanTypeId = Guid.NewGuid();
                                }
                            }
                        }
                    }
                }

            }
        }
    }
}
