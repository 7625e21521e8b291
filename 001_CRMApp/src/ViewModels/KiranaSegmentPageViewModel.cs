/*
 * Checks the Kirana segment form held in this view model's properties, builds a nested
 * LeadDetailCAMVMDTO from it, serializes it with Json.NET and sends it through
 * CRMCalls.SaveServiceSegmentData. If the result parses as true, it shows a confirmation and
 * navigates to MainPage. IsLoading keeps a second save from starting while one is in progress, and
 * IsKiranaEnabled locks the form for the same span. The validation exits, the save path and the
 * catch block set both flags back before returning. A second routine checks one business-inventory
 * entry and appends it to the lists that a later save sends with the payload.
 */
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using CRMApp.Views;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public partial class KiranaSegmentPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Runs in three stages: validation with an early return on the first missing field,
        /// construction of the payload, then the service call. Because it is async void, the caller
        /// cannot await it, so failures surface only through the catch block below and the alerts
        /// it shows.
        /// </summary>
        async void SaveKiranaSegmentData()
        {
            // Acts as a re-entry guard: a call that arrives while IsLoading is already true does
            // no work and goes straight to the else branch at the end.
            if (!IsLoading)
            {
                IsLoading = true;

                // Locks the form for the whole save. Each early return below sets it back to true
                // together with IsLoading, so the user can correct the field and try again.
                IsKiranaEnabled = false;

                try
                {
                    // The employee count is the first required field, and it is checked before the
                    // sales figures.
                    if (string.IsNullOrEmpty(NoOfEmp))
                    {
                        await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter No Of Employees.", "ok");
                        IsLoading = false;

                        IsKiranaEnabled = true;

                        return;
                    }

                    // A null or empty premises size is rejected, and so is exactly the string "0".
                    // Any other text passes here and is parsed with int.Parse further down.
                    if (string.IsNullOrEmpty(BusPremises) || BusPremises == "0")
                    {
                        await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter Size of Business Premises.", "ok");
                        IsLoading = false;

                        IsKiranaEnabled = true;

                        return;
                    }

                    // SalesIndex chooses which sales fields are required. 0 needs the seven daily
                    // fields, Sunday through Saturday. 1 needs four weekly fields, 2 needs twelve
                    // monthly fields and 3 needs Year. Any other value requires none of them.
                    if (SalesIndex == 0)
                    {
                        if (string.IsNullOrEmpty(sundaySales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter Sunday Sales.", "ok");
                            IsLoading = false;

                            IsKiranaEnabled = true;

                            return;
                        }

                        if (string.IsNullOrEmpty(mondaySales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter Monday Sales.", "ok");

                            IsKiranaEnabled = true;

                            IsLoading = false;
                            return;
                        }

                        if (string.IsNullOrEmpty(tuesdaySales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter Tuesday Sales.", "ok");
                            IsLoading = false;

                            IsKiranaEnabled = true;

                            return;
                        }

                        if (string.IsNullOrEmpty(wednesdaySales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter Wednesday Sales.", "ok");
                            IsLoading = false;

                            IsKiranaEnabled = true;

                            return;
                        }

                        if (string.IsNullOrEmpty(thrusdaySales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter Thrusday Sales.", "ok");
                            IsLoading = false;

                            IsKiranaEnabled = true;

                            return;
                        }

                        if (string.IsNullOrEmpty(fridaySales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter Friday Sales.", "ok");
                            IsLoading = false;

                            IsKiranaEnabled = true;

                            return;
                        }

                        if (string.IsNullOrEmpty(satdaySales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter Saturday Sales.", "ok");

                            IsKiranaEnabled = true;
                            IsLoading = false;
                            return;
                        }
                    }
                    else if (SalesIndex == 1)
                    {
                        // Weekly mode requires week1Sales through week4Sales, checked in order.
                        // Only the first one left empty is reported.
                        if (string.IsNullOrEmpty(week1Sales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter Week1 Sales.", "ok");
                            IsLoading = false;

                            IsKiranaEnabled = true;

                            return;
                        }

                        if (string.IsNullOrEmpty(week2Sales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter Week2 Sales.", "ok");
                            IsLoading = false;

                            IsKiranaEnabled = true;

                            return;
                        }

                        if (string.IsNullOrEmpty(week3Sales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter Week3 Sales.", "ok");
                            IsLoading = false;

                            IsKiranaEnabled = true;

                            return;
                        }

                        if (string.IsNullOrEmpty(week4Sales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter Week4 Sales.", "ok");

                            IsKiranaEnabled = true;

                            IsLoading = false;
                            return;
                        }
                    }
                    else if (SalesIndex == 2)
                    {
                        // Monthly mode checks January through December in order. The alert names
                        // the first empty month, and the user sees the next missing month only
                        // after filling that one.
                        if (string.IsNullOrEmpty(januarySales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter January Sales.", "ok");
                            IsLoading = false;

                            IsKiranaEnabled = true;

                            return;
                        }

                        if (string.IsNullOrEmpty(febravarySales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter Febuary Sales.", "ok");
                            IsLoading = false;

                            IsKiranaEnabled = true;

                            return;
                        }

                        if (string.IsNullOrEmpty(marchSales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter March Sales.", "ok");
                            IsLoading = false;

                            IsKiranaEnabled = true;

                            return;
                        }

                        if (string.IsNullOrEmpty(aprilSales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter April Sales.", "ok");
                            IsLoading = false;

                            IsKiranaEnabled = true;

                            return;
                        }

                        if (string.IsNullOrEmpty(maySales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter May Sales.", "ok");

                            IsKiranaEnabled = true;
                            IsLoading = false;
                            return;
                        }

                        if (string.IsNullOrEmpty(juneSales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter June Sales.", "ok");
                            IsLoading = false;

                            IsKiranaEnabled = true;

                            return;
                        }

                        if (string.IsNullOrEmpty(julySales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter July Sales.", "ok");
                            IsLoading = false;

                            IsKiranaEnabled = true;

                            return;
                        }

                        if (string.IsNullOrEmpty(augestSales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter Augest Sales.", "ok");
                            IsLoading = false;

                            IsKiranaEnabled = true;

                            return;
                        }

                        if (string.IsNullOrEmpty(septemberSales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter September Sales.", "ok");
                            IsLoading = false;

                            IsKiranaEnabled = true;

                            return;
                        }

                        if (string.IsNullOrEmpty(octumberSales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter Octumber Sales.", "ok");

                            IsKiranaEnabled = true;
                            IsLoading = false;
                            return;
                        }

                        if (string.IsNullOrEmpty(novemberSales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter November Sales.", "ok");
                            IsLoading = false;

                            IsKiranaEnabled = true;

                            return;
                        }

                        if (string.IsNullOrEmpty(decemberSales))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter December Sales.", "ok");
                            IsLoading = false;

                            IsKiranaEnabled = true;

                            return;
                        }
                    }
                    else if (SalesIndex == 3)
                    {
                        // Yearly mode needs only the Year field, which is later converted with
                        // Convert.ToDecimal rather than int.Parse.
                        if (string.IsNullOrEmpty(Year))
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enter Yearly Sales.", "ok");

                            IsKiranaEnabled = true;
                            IsLoading = false;
                            return;
                        }
                    }

                    // The alert appears only when both bill lists are short. For example, 3 sales
                    // bills and 0 purchase bills pass, while 2 and 2 fail. If either list is null,
                    // Count throws and the catch block shows its generic alert.
                    if (lstSalesBillsDTO.Count < 3 && lstKPurchasesBillDTO.Count < 3)
                    {
                        await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Minimum 3 Bills required in Sales or Purchase.", "ok");

                        IsKiranaEnabled = true;
                        IsLoading = false;
                        return;
                    }

                    // A new payload is built on each call, with LeadDetailCAMId sent as 0 and the
                    // lead and task identified by EntityId and TaskDataId. Each nested DTO is
                    // created before a local alias to it is taken.
                    LeadDetailCAMVMDTO objLeadDetailCAMVMDTO = new LeadDetailCAMVMDTO();
                    objLeadDetailCAMVMDTO.LeadDetailId = EntityId;
                    objLeadDetailCAMVMDTO.TaskDataId = TaskDataId;
                    objLeadDetailCAMVMDTO.LeadDetailCAMId = 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO = new LeadDetailCAMDataDTO();
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMKiranaDTO = new CAMKiranaDTO();
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMKiranaDTO.objKiranaQnInventoryDTO = new KiranaQnInventoryDTO();

                    // The alias points at the same object that sits inside the payload, so the
                    // assignments through it below land in the serialized request.
                    KiranaQnInventoryDTO objkiranaqninvdto = objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMKiranaDTO.objKiranaQnInventoryDTO;

                    // Every optional numeric field follows the same rule: null or empty becomes 0,
                    // and anything else goes through int.Parse. Text such as "12.5", "abc" or a
                    // value beyond the int range throws. The catch block then shows "Please check
                    // the entered values". The Min fields read the ...Two inputs and the Max
                    // fields read the ...One inputs.
                    objkiranaqninvdto.CreditDaysBySellerMin = !string.IsNullOrEmpty(CreditDaysBySOrMTwo) ? int.Parse(CreditDaysBySOrMTwo) : 0;
                    objkiranaqninvdto.CreditDaysBySellerMax = !string.IsNullOrEmpty(CreditDaysBySOrMOne) ? int.Parse(CreditDaysBySOrMOne) : 0;
                    objkiranaqninvdto.CreditDaysToSellerMin = !string.IsNullOrEmpty(CreditDaysByBOrSTwo) ? int.Parse(CreditDaysByBOrSTwo) : 0;
                    objkiranaqninvdto.CreditDaysToSellerMax = !string.IsNullOrEmpty(CreditDaysByBOrSOne) ? int.Parse(CreditDaysByBOrSOne) : 0;
                    objkiranaqninvdto.AvgInventory = !string.IsNullOrEmpty(AverageInventory) ? int.Parse(AverageInventory) : 0;
                    objkiranaqninvdto.PeakInventory = !string.IsNullOrEmpty(PeekInventory) ? int.Parse(PeekInventory) : 0;
                    objkiranaqninvdto.SellInventory = !string.IsNullOrEmpty(InventorySellDays) ? int.Parse(InventorySellDays) : 0;
                    objkiranaqninvdto.CreditSalesRupees = !string.IsNullOrEmpty(MonthlySalesCreditInRs) ? int.Parse(MonthlySalesCreditInRs) : 0;
                    objkiranaqninvdto.CreditSalesPercent = !string.IsNullOrEmpty(MonthlySalesCreditInPer) ? int.Parse(MonthlySalesCreditInPer) : 0;
                    // Sets a reference to the view model's inventory list, so rows added by
                    // SaveBusinessInventoryData before this point are included.
                    objkiranaqninvdto.lstBusinessInventorysheetDTO = lstBusinessInventorysheetDTOData;

                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMKiranaDTO.objKiranaIncomeSheetDTO = new KiranaIncomeSheetDTO();
                    KiranaIncomeSheetDTO objkiranaincomesheetdto = objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMKiranaDTO.objKiranaIncomeSheetDTO;
                    // NoOfEmp has already passed the empty check, so the 0 fallback is not reached
                    // here, but non-numeric text still throws.
                    objkiranaincomesheetdto.NoEmployees = !string.IsNullOrEmpty(NoOfEmp) ? int.Parse(NoOfEmp) : 0;
                    objkiranaincomesheetdto.Year = !string.IsNullOrEmpty(Year) ? Convert.ToDecimal(Year) : 0;
                    // Picker positions start at 0 while the enums are offset by one, so index 0
                    // maps to enum value 1, index 1 to 2, and so on. An unselected index of -1
                    // would produce 0.
                    objkiranaincomesheetdto.KachhaBills = (enumKachhaBills)(KachhaBillsIndex + 1);
                    objkiranaincomesheetdto.BusinessExp = (enumBusinessExp)(BusinessExpIndex + 1);
                    objkiranaincomesheetdto.SalesData = (enumSalesData)(SalesDataIndex + 1);
                    objkiranaincomesheetdto.Remarks = Remarks;
                    objkiranaincomesheetdto.SizeofBusinessPermission = !string.IsNullOrEmpty(BusPremises) ? int.Parse(BusPremises) : 0;
                    // SalesTypes is derived from SalesIndex the same way: index 0, daily, is
                    // stored as 1. The daily, weekly, monthly and yearly choice is therefore sent
                    // alongside the figures.
                    objkiranaincomesheetdto.SalesTypes = (enuSales)(SalesIndex + 1);
                    // Only the chosen period's figures are copied. The other period fields keep
                    // their DTO defaults. Year is assigned above whatever the mode is.
                    if (SalesIndex == 0)
                    {
                        // Day1 is Sunday and Day7 is Saturday, matching the validation order.
                        // These values use decimal.Parse, so fractional amounts such as "1500.50"
                        // are accepted.
                        objkiranaincomesheetdto.Day1 = !string.IsNullOrEmpty(sundaySales) ? decimal.Parse(sundaySales) : 0;

                        objkiranaincomesheetdto.Day2 = !string.IsNullOrEmpty(mondaySales) ? decimal.Parse(mondaySales) : 0;

                        objkiranaincomesheetdto.Day3 = !string.IsNullOrEmpty(tuesdaySales) ? decimal.Parse(tuesdaySales) : 0;

                        objkiranaincomesheetdto.Day4 = !string.IsNullOrEmpty(wednesdaySales) ? decimal.Parse(wednesdaySales) : 0;

                        objkiranaincomesheetdto.Day5 = !string.IsNullOrEmpty(thrusdaySales) ? decimal.Parse(thrusdaySales) : 0;

                        objkiranaincomesheetdto.Day6 = !string.IsNullOrEmpty(fridaySales) ? decimal.Parse(fridaySales) : 0;

                        objkiranaincomesheetdto.Day7 = !string.IsNullOrEmpty(satdaySales) ? decimal.Parse(satdaySales) : 0;
                    }
                    else if (SalesIndex == 1)
                    {
                        // Week1 to Week4 receive the four weekly inputs one to one, parsed as
                        // decimals.
                        objkiranaincomesheetdto.Week1 = !string.IsNullOrEmpty(week1Sales) ? decimal.Parse(week1Sales) : 0;
                        objkiranaincomesheetdto.Week2 = !string.IsNullOrEmpty(week2Sales) ? decimal.Parse(week2Sales) : 0;
                        objkiranaincomesheetdto.Week3 = !string.IsNullOrEmpty(week3Sales) ? decimal.Parse(week3Sales) : 0;
                        objkiranaincomesheetdto.Week4 = !string.IsNullOrEmpty(week4Sales) ? decimal.Parse(week4Sales) : 0;
                    }
                    else if (SalesIndex == 2)
                    {
                        // Month1 is January and Month12 is December, each parsed as a decimal.
                        objkiranaincomesheetdto.Month1 = !string.IsNullOrEmpty(januarySales) ? decimal.Parse(januarySales) : 0;
                        objkiranaincomesheetdto.Month2 = !string.IsNullOrEmpty(febravarySales) ? decimal.Parse(febravarySales) : 0;
                        objkiranaincomesheetdto.Month3 = !string.IsNullOrEmpty(marchSales) ? decimal.Parse(marchSales) : 0;
                        objkiranaincomesheetdto.Month4 = !string.IsNullOrEmpty(aprilSales) ? decimal.Parse(aprilSales) : 0;
                        objkiranaincomesheetdto.Month5 = !string.IsNullOrEmpty(maySales) ? decimal.Parse(maySales) : 0;
                        objkiranaincomesheetdto.Month6 = !string.IsNullOrEmpty(juneSales) ? decimal.Parse(juneSales) : 0;
                        objkiranaincomesheetdto.Month7 = !string.IsNullOrEmpty(julySales) ? decimal.Parse(julySales) : 0;
                        objkiranaincomesheetdto.Month8 = !string.IsNullOrEmpty(augestSales) ? decimal.Parse(augestSales) : 0;
                        objkiranaincomesheetdto.Month9 = !string.IsNullOrEmpty(septemberSales) ? decimal.Parse(septemberSales) : 0;
                        objkiranaincomesheetdto.Month10 = !string.IsNullOrEmpty(octumberSales) ? decimal.Parse(octumberSales) : 0;
                        objkiranaincomesheetdto.Month11 = !string.IsNullOrEmpty(novemberSales) ? decimal.Parse(novemberSales) : 0;
                        objkiranaincomesheetdto.Month12 = !string.IsNullOrEmpty(decemberSales) ? decimal.Parse(decemberSales) : 0;
                    }

                    // Four lists are attached by reference: seasonality, monthly sales, and the
                    // sales and purchase bills counted in the bill check above.
                    objkiranaincomesheetdto.lstSeasonilityDTO = lstSeasonilityDTOData;
                    objkiranaincomesheetdto.lstMonthlySaleDTO = lstMonthlySaleDTOData;
                    objkiranaincomesheetdto.lstKSalesDTO = lstSalesBillsDTO;
                    objkiranaincomesheetdto.lstKPurchasesDTO = this.lstKPurchasesBillDTO;

                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMKiranaDTO.objKiranaNetworthDTO = new KiranaNetworthDTO();
                    KiranaNetworthDTO objkirananetworthdto = objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMKiranaDTO.objKiranaNetworthDTO;
                    // The net-worth fields take the same empty-becomes-0 int parsing as above.
                    // Amounts with decimals throw here even though the sales figures accept them.
                    objkirananetworthdto.CashinHand = !string.IsNullOrEmpty(kcashinHand) ? int.Parse(kcashinHand) : 0;

                    objkirananetworthdto.CashatBank = !string.IsNullOrEmpty(kcashatBank) ? int.Parse(kcashatBank) : 0;

                    objkirananetworthdto.DepositsOrInsurance = !string.IsNullOrEmpty(kdepositsOrInsurance) ? int.Parse(kdepositsOrInsurance) : 0;

                    objkirananetworthdto.Chitfunddeposits = !string.IsNullOrEmpty(kchitfunddeposits) ? int.Parse(kchitfunddeposits) : 0;

                    objkirananetworthdto.LandOrBuildingOrHouse = !string.IsNullOrEmpty(klandOrBuildingOrHouse) ? int.Parse(klandOrBuildingOrHouse) : 0;

                    objkirananetworthdto.Machinery = !string.IsNullOrEmpty(kmachinery) ? int.Parse(kmachinery) : 0;

                    objkirananetworthdto.FurnitureandFixtures = !string.IsNullOrEmpty(kfurnitureandFixtures) ? int.Parse(kfurnitureandFixtures) : 0;

                    objkirananetworthdto.Vehicle = !string.IsNullOrEmpty(kvehicle) ? int.Parse(kvehicle) : 0;

                    objkirananetworthdto.Others = !string.IsNullOrEmpty(kassestOthers) ? int.Parse(kassestOthers) : 0;
                    // The savings rows are built from separate view-model fields by the helper
                    // below.
                    objkirananetworthdto.lstKiranaSavingsDTO = GetSavingDetailsServiceDTO(objLeadDetailCAMVMDTO);


                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMKiranaDTO.objKiranaIncomeAssDTO = new KiranaIncomeAssDTO();
                    KiranaIncomeAssDTO objKiranaIncomeAssDTO = objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMKiranaDTO.objKiranaIncomeAssDTO;
                    // The first block of fields holds business expenses: salary, rent,
                    // electricity, transportation, telephone and other expenses.
                    objKiranaIncomeAssDTO.Salary = !string.IsNullOrEmpty(kiranasalary) ? int.Parse(kiranasalary) : 0;

                    objKiranaIncomeAssDTO.Rent = !string.IsNullOrEmpty(kiranarent) ? int.Parse(kiranarent) : 0;

                    objKiranaIncomeAssDTO.Electricity = !string.IsNullOrEmpty(kiranaelectricity) ? int.Parse(kiranaelectricity) : 0;

                    objKiranaIncomeAssDTO.Transportation = !string.IsNullOrEmpty(kiranatransportation) ? int.Parse(kiranatransportation) : 0;

                    objKiranaIncomeAssDTO.Telephone = !string.IsNullOrEmpty(kiranatelephone) ? int.Parse(kiranatelephone) : 0;

                    objKiranaIncomeAssDTO.OtherExpenses = !string.IsNullOrEmpty(kiranaotherExpenses) ? int.Parse(kiranaotherExpenses) : 0;

                    // RelativesSalary is read from the kspOrSonSalary input, and RentalIncome from
                    // kiranarentalIncome. The fields that follow are household expenses.
                    objKiranaIncomeAssDTO.RelativesSalary = !string.IsNullOrEmpty(kspOrSonSalary) ? int.Parse(kspOrSonSalary) : 0;


                    objKiranaIncomeAssDTO.RentalIncome = !string.IsNullOrEmpty(kiranarentalIncome) ? int.Parse(kiranarentalIncome) : 0;

                    objKiranaIncomeAssDTO.FoodandClothing = !string.IsNullOrEmpty(kfoodandClothing) ? int.Parse(kfoodandClothing) : 0;

                    objKiranaIncomeAssDTO.HouseRent = !string.IsNullOrEmpty(khouseRent) ? int.Parse(khouseRent) : 0;

                    objKiranaIncomeAssDTO.HouseElectricity = !string.IsNullOrEmpty(khouseElectricity) ? int.Parse(khouseElectricity) : 0;

                    objKiranaIncomeAssDTO.Education = !string.IsNullOrEmpty(keducation) ? int.Parse(keducation) : 0;

                    objKiranaIncomeAssDTO.HouseTelephone = !string.IsNullOrEmpty(khouseTelephone) ? int.Parse(khouseTelephone) : 0;

                    objKiranaIncomeAssDTO.HouseOtherExpenses = !string.IsNullOrEmpty(khouseOtherExpenses) ? int.Parse(khouseOtherExpenses) : 0;

                    // Attaches the fixed list to the top-level Kirana DTO rather than to one of
                    // its sub-sheets.
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMKiranaDTO.lstKiranaFixedDTO = lstKiranaFixedDTO;

                    // The whole object tree, including every attached list, is serialized to JSON
                    // and sent as a string. The reply is read as a string.
                    var result = await CRMCalls.SaveServiceSegmentData(JsonConvert.SerializeObject(objLeadDetailCAMVMDTO));

                    // A null reply skips both messages and falls through to the flag reset below,
                    // so the user gets no feedback in that case.
                    if (result != null)
                    {
                        // bool.Parse accepts "true" or "false" in any letter case. Any other reply
                        // text throws a FormatException, which ends in the catch block's alert.
                        if (bool.Parse(result))
                        {
                            // Clears the loading state before the confirmation is shown.
                            // Navigation waits until the user dismisses the alert.
                            IsLoading = false;

                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Information", "Kirana Segment details has been saved", "ok");

                            // Navigates to MainPage after a successful save.
                            await _navigationService.NavigateAsync("MainPage");

                            IsKiranaEnabled = true;
                        }
                        else
                        {
                            // A reply of false shows a retry message and leaves the user on the
                            // page with the entered data intact.
                            IsLoading = false;

                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Information", "Oops!Something went wrong.Please try again later.", "ok");

                            IsKiranaEnabled = true;
                        }


                    }

                    // Reached after success, failure or a null reply, so the flags end up reset on
                    // every completed attempt that did not throw.
                    IsKiranaEnabled = true;

                    IsLoading = false;

                }
                catch (Exception ex)
                {

                    // Resets the flags first, so the form stays usable even though the save
                    // failed.
                    IsLoading = false;

                    IsKiranaEnabled = true;

                    // Tags the report with the view model and method names so it can be told apart
                    // from other errors in App Center.
                    Dictionary<string, string> attributes = new Dictionary<string, string>
                        {
                            { "KiranaSegmentPageViewModel", "SaveKiranaSegmentData" },
                        };

                    // Reports the caught exception to App Center Crashes as a handled error rather
                    // than letting the async void method crash the app.
                    Crashes.TrackError(ex, attributes);

                    // Every exception ends in this one message: a parse failure, a null list or a
                    // failed service call.
                    await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please check the entered values and try again.", "ok");
                }
            }
            else
            {
                // This branch runs only when IsLoading was already true, meaning a save is in
                // progress.
                IsLoading = false;
            }
        }

        /// <summary>
        /// Returns four rows in a fixed order: RD, FD, Insurance, Anyother. RD and Insurance carry
        /// only an EMI, FD only an Amount, and Anyother both. Fields that are not set keep their
        /// defaults, and empty inputs become 0 through the same int.Parse rule as above.
        /// </summary>
        List<KiranaSavingsDTO> GetSavingDetailsServiceDTO(LeadDetailCAMVMDTO objLeadDetailCAMVMDTO)
        {
            return new List<KiranaSavingsDTO>()
            {
                new KiranaSavingsDTO(){
                                        // The parameter is not read. Each row's type comes from
                                        // the enum value written here, not from the input order.
                                        SavingDetailTypes = enumSavingDetailTypes.RD,
                                        EMI = !string.IsNullOrEmpty(krdEMI) ? int.Parse(krdEMI) : 0
                                    },
                new KiranaSavingsDTO(){
                                        SavingDetailTypes = enumSavingDetailTypes.FD,
                                        Amount = !string.IsNullOrEmpty(kfdAmount) ? int.Parse(kfdAmount) : 0
                                        },
                new KiranaSavingsDTO(){
                                        SavingDetailTypes = enumSavingDetailTypes.Insurance,
                                        EMI = !string.IsNullOrEmpty(kInsuranceEMI) ? int.Parse(kInsuranceEMI) : 0
                                    },
                new KiranaSavingsDTO(){SavingDetailTypes = enumSavingDetailTypes.Anyother,
                                        Amount = !string.IsNullOrEmpty(kAnyotherAmount) ? int.Parse(kAnyotherAmount) : 0,
                                        EMI = !string.IsNullOrEmpty(kAnyotherEMI) ? int.Parse(kAnyotherEMI) : 0
                                    },
            };
        }

        /// <summary>
        /// Adds one row to the business inventory sheet from the BusItem, QuantityValue and
        /// BusPurchasePricePerUnit inputs. The row stays in memory and is sent only when
        /// SaveKiranaSegmentData runs.
        /// </summary>
        void SaveBusinessInventoryData()
        {
            try
            {
                // The checks run in order, and only the first failing one is reported through
                // KiranaSegmentDisplayError before returning.
                if (string.IsNullOrEmpty(BusItem))
                {
                    KiranaSegmentDisplayError("Please Enter Item Name.");
                    return;
                }
                else if (string.IsNullOrEmpty(QuantityValue) || QuantityValue == "0")
                {
                    KiranaSegmentDisplayError("Please enter Quantity.");
                    return;
                }
                else if (string.IsNullOrEmpty(BusPurchasePricePerUnit) || BusPurchasePricePerUnit == "0")
                {
                    KiranaSegmentDisplayError("Please enter Purchase Price Per Unit.");
                    return;
                }

                BusinessInventorysheetDTO objBusinessInventorysheetDTO = new BusinessInventorysheetDTO();

                // The item name is stored in PerticularValue and appended to
                // lstBusinessInventoryParticular, separately from the DTO row added below.
                PerticularValue = BusItem;
                lstBusinessInventoryParticular.Add(PerticularValue);

                // Each row gets a new Guid, so two rows with the same item name stay distinct.
                objBusinessInventorysheetDTO.BusinessInvenUniqueId = Guid.NewGuid();
                objBusinessInventorysheetDTO.Particulars = BusItem;
                // Quantity and unit price are parsed as ints. An entry like "2.5" or "99.90"
                // throws and is caught below.
                objBusinessInventorysheetDTO.Quantity = !string.IsNullOrEmpty(QuantityValue) ? int.Parse(QuantityValue) : 0;
                objBusinessInventorysheetDTO.Purchase = !string.IsNullOrEmpty(BusPurchasePricePerUnit) ? int.Parse(BusPurchasePricePerUnit) : 0;
                // Appending to this list changes what the next save sends, because
                // SaveKiranaSegmentData attaches this same list by reference.
                lstBusinessInventorysheetDTOData.Add(objBusinessInventorysheetDTO);

                // After a successful add, these three visibility flags are set to false, which
                // also clears any earlier error state.
                IsKiranaSegment = false;
                IsBusinessInventory = false;
                IsErrorKiranaVisible = false;

                // Clears the three inputs so the next item starts from empty fields.
                BusItem = string.Empty;
                QuantityValue = string.Empty;
                BusPurchasePricePerUnit = string.Empty;

            }
            catch (Exception)
            {
                IsLoading = false;
            }
        }
    }
}
