/*
 * Validates the trading segment form of a lead's CAM data, builds one nested LeadDetailCAMVMDTO
 * from it, and sends that object as JSON through CRMCalls.SaveServiceSegmentData. It then reports
 * the result and navigates to MainPage on success. SaveTradingSegmentData reads the view model's
 * string-bound fields, sending empty ones as 0 and parsing the rest, and
 * GetSavingDetailsTradingDTO supplies the fixed saving rows. AddTPurchasesData, SaveTPurchaseData
 * and CloseTPurchaseData drive a purchase-bill entry panel: opening shows the overlay, saving
 * appends a bill to lstTPurchasesBillDTO and hides it, and closing hides it without storing
 * anything. Bills gathered this way count toward the save's minimum-bill check, while IsLoading
 * and IsTradingEnabled are the shared flags that gate a save in progress.
 */
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;

using Microsoft.AppCenter.Crashes;

using Newtonsoft.Json;

using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;

using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;

using Xamarin.Essentials;

namespace CRMApp.ViewModels
{
    public partial class TradingSegmentPageViewModel  : BindableBase, INavigationAware, INavigatingAware, INavigatedAware
    {
        #region Save Trading Segment Details
        /// <summary>
        /// Save Trading Segment Data
        /// </summary>
        private async void SaveTradingSegmentData()
        {
            // IsLoading acts as a re-entry guard, so a call that arrives while a save is running
            // skips the whole body. Because the method is async void, nothing awaits it, and every
            // failure has to be handled by the try below rather than by a caller.
            if (!IsLoading)
            {
                // Both flags are set before the first await, so a repeated command during an alert
                // or the network call finds IsLoading already true. Each exit from the try below
                // restores IsLoading to false and IsTradingEnabled to true.
                IsLoading = true;
                this.IsTradingEnabled = false;
                try
                {
                    #region validation
                    // Validation runs top to bottom and stops at the first missing field, so the
                    // user gets one alert per attempt. Employees and premises are required
                    // whatever sales mode is chosen.
                    if (string.IsNullOrEmpty(TNoOfEmp))
                    {
                        // The alert is awaited, so the flags are reset only after the user
                        // dismisses it, and the form stays disabled while the message is shown.
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter No Of Employees.", "ok");
                        IsLoading = false;
                        this.IsTradingEnabled = true;
                        return;
                    }
                    // Premises size also rejects the literal text "0", while the employee count
                    // check above accepts it.
                    if (string.IsNullOrEmpty(TBusPremises) || TBusPremises == "0")
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter Size of Business Premises.", "ok");
                        IsLoading = false;
                        this.IsTradingEnabled = true;
                        return;
                    }
                    #region Check Sales Details
                    // SalesTIndex decides which sales figures are required: 0 needs the seven
                    // weekdays, 1 the four weeks, 2 the twelve months and 3 the single Year value.
                    // Any other index skips the sales checks and goes straight to the bill count.
                    if (SalesTIndex == 0)
                    {
                        if (string.IsNullOrEmpty(TsundaySales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter Sunday Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(TmondaySales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter Monday Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(TtuesdaySales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter Tuesday Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(TwednesdaySales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter Wednesday Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(TthrusdaySales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter Thrusday Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(TfridaySales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter Friday Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(TsatdaySales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter Saturday Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                    }
                    else if (SalesTIndex == 1)
                    {
                        // Weekly mode checks only Week1 to Week4. Daily and monthly fields may be
                        // empty here because they are written to the request only in their own
                        // modes.
                        if (string.IsNullOrEmpty(Tweek1Sales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter Week1 Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(Tweek2Sales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter Week2 Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(Tweek3Sales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter Week3 Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(Tweek4Sales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter Week4 Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                    }
                    else if (SalesTIndex == 2)
                    {
                        // Monthly mode requires all twelve month fields, checked in calendar
                        // order, so the alert names the earliest empty month.
                        if (string.IsNullOrEmpty(TjanuarySales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter January Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(TfebravarySales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter Febuary Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(TmarchSales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter March Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(TaprilSales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter April Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(TmaySales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter May Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(TjuneSales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter June Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(TjulySales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter July Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(TaugestSales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter Augest Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(TseptemberSales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter September Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(ToctumberSales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter Octumber Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(TnovemberSales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter November Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                        if (string.IsNullOrEmpty(TdecemberSales))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter December Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                    }
                    else if (SalesTIndex == 3)
                    {
                        // Yearly mode checks Year. That value is later converted with
                        // Convert.ToDecimal rather than int.Parse, so fractional text is accepted
                        // for it.
                        if (string.IsNullOrEmpty(Year))
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter Yearly Sales.", "ok");
                            IsLoading = false;
                            this.IsTradingEnabled = true;
                            return;
                        }
                    }
                    #endregion

                    #region Check Minimum 3 Bills
                    // The condition uses &&, so the alert fires only when both lists are short,
                    // and it passes as soon as either list holds three bills. Example: 2 sales
                    // bills and 3 purchase bills pass, while 2 and 2 are rejected. Purchase bills
                    // are added by SaveTPurchaseData.
                    if (lstTSalesBillsDTO.Count < 3 && lstTPurchasesBillDTO.Count < 3)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Minimum 3 Bills required in Sales or Purchase.", "ok");
                        IsLoading = false;
                        this.IsTradingEnabled = true;
                        return;
                    }
                    #endregion
                    #endregion
                    // The request is rebuilt from scratch on every save, with LeadDetailCAMId
                    // fixed at 0 and the lead and task identified by EntityId and TaskDataId.
                    var objLeadDetailCAMVMDTO = new LeadDetailCAMVMDTO();
                    objLeadDetailCAMVMDTO.LeadDetailId = EntityId;
                    objLeadDetailCAMVMDTO.TaskDataId = TaskDataId;
                    objLeadDetailCAMVMDTO.LeadDetailCAMId = 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO = new LeadDetailCAMDataDTO();

                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO = new CAMTradingDTO();
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingQnInventoryDTO = new TradingQnInventoryDTO();
                    // Numeric fields follow one pattern: null or empty text becomes 0, and
                    // anything else goes through int.Parse. Text that is not a whole number, such
                    // as "1.5" or "12a", throws FormatException, which lands in the catch below
                    // and is logged without any alert. The ...Two field feeds the Min value and
                    // the ...One field feeds the Max value.
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingQnInventoryDTO.CreditDaysBySellerMin = !string.IsNullOrEmpty(this.TCreditDaysBySOrMTwo) ? int.Parse(this.TCreditDaysBySOrMTwo) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingQnInventoryDTO.CreditDaysBySellerMax = !string.IsNullOrEmpty(this.TCreditDaysBySOrMOne) ? int.Parse(this.TCreditDaysBySOrMOne) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingQnInventoryDTO.CreditDaysToSellerMin = !string.IsNullOrEmpty(this.TCreditDaysByBOrSTwo) ? int.Parse(this.TCreditDaysByBOrSTwo) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingQnInventoryDTO.CreditDaysToSellerMax = !string.IsNullOrEmpty(this.TCreditDaysByBOrSOne) ? int.Parse(this.TCreditDaysByBOrSOne) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingQnInventoryDTO.AvgInventory = !string.IsNullOrEmpty(this.TAverageInventory) ? int.Parse(this.TAverageInventory) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingQnInventoryDTO.PeakInventory = !string.IsNullOrEmpty(this.TPeekInventory) ? int.Parse(this.TPeekInventory) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingQnInventoryDTO.SellInventory = !string.IsNullOrEmpty(this.TInventorySellDays) ? int.Parse(this.TInventorySellDays) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingQnInventoryDTO.CreditSalesRupees = !string.IsNullOrEmpty(this.TMonthlySalesCreditInRs) ? int.Parse(this.TMonthlySalesCreditInRs) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingQnInventoryDTO.CreditSalesPercent = !string.IsNullOrEmpty(this.TMonthlySalesCreditInPer) ? int.Parse(this.TMonthlySalesCreditInPer) : 0;
                    // The inventory sheet rows come straight from the view model's list field and
                    // are not built here.
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingQnInventoryDTO.lstTradingInventoryDTO = lstTBusinessInventorysheetDTOData;


                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO = new TradingIncomeSheetDTO();
                    // TNoOfEmp and TBusPremises were already checked for emptiness above, so the
                    // empty branch here only guards the parse; a non-numeric value still throws.
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.NoEmployees = !string.IsNullOrEmpty(this.TNoOfEmp) ? int.Parse(this.TNoOfEmp) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.SizeofBusinessPermission = !string.IsNullOrEmpty(this.TBusPremises) ? int.Parse(this.TBusPremises) : 0;
                    // Selection indexes are zero-based, while the enum values are stored one
                    // higher, so each index is shifted by one before the cast. Example:
                    // KachhaBillsIndex 2 becomes enumKachhaBills value 3, and an index of -1 would
                    // become 0.
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.KachhaBills = (enumKachhaBills)(KachhaBillsIndex + 1);
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.BusinessExp = (enumBusinessExp)(BusinessExpIndex + 1);
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.SalesData = (enumSalesData)(SalesDataIndex + 1);
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Remarks = Remarks;
                    // Year is written in every sales mode, not only mode 3, so any yearly figure
                    // in the field is sent alongside daily, weekly or monthly values.
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Year = !string.IsNullOrEmpty(Year) ? Convert.ToDecimal(Year) : 0;
                    // SalesTypes uses the same +1 shift, so yearly mode 3 is sent as 4. Its figure
                    // travels in Year, because the block below has no branch for that mode.
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.SalesTypes = (enuSales)(SalesTIndex + 1);
                    #region Sales
                    // Only the period fields that match SalesTIndex are written, and the rest keep
                    // the defaults of TradingIncomeSheetDTO. Day1 is Sunday and Day7 is Saturday.
                    // These use decimal.Parse, so sales amounts may carry fractions, unlike the
                    // int fields above.
                    if (SalesTIndex == 0)
                    {
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Day1 = !string.IsNullOrEmpty(TsundaySales) ? decimal.Parse(TsundaySales) : 0;
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Day2 = !string.IsNullOrEmpty(TmondaySales) ? decimal.Parse(TmondaySales) : 0;
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Day3 = !string.IsNullOrEmpty(TtuesdaySales) ? decimal.Parse(TtuesdaySales) : 0;
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Day4 = !string.IsNullOrEmpty(TwednesdaySales) ? decimal.Parse(TwednesdaySales) : 0;
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Day5 = !string.IsNullOrEmpty(TthrusdaySales) ? decimal.Parse(TthrusdaySales) : 0;
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Day6 = !string.IsNullOrEmpty(TfridaySales) ? decimal.Parse(TfridaySales) : 0;
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Day7 = !string.IsNullOrEmpty(TsatdaySales) ? decimal.Parse(TsatdaySales) : 0;
                    }
                    else if (SalesTIndex == 1)
                    {
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Week1 = !string.IsNullOrEmpty(Tweek1Sales) ? decimal.Parse(Tweek1Sales) : 0;
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Week2 = !string.IsNullOrEmpty(Tweek2Sales) ? decimal.Parse(Tweek2Sales) : 0;
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Week3 = !string.IsNullOrEmpty(Tweek3Sales) ? decimal.Parse(Tweek3Sales) : 0;
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Week4 = !string.IsNullOrEmpty(Tweek4Sales) ? decimal.Parse(Tweek4Sales) : 0;
                    }
                    else if (SalesTIndex == 2)
                    {
                        // Month1 to Month12 run January to December, in the same order the fields
                        // were validated.
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Month1 = !string.IsNullOrEmpty(TjanuarySales) ? decimal.Parse(TjanuarySales) : 0;
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Month2 = !string.IsNullOrEmpty(TfebravarySales) ? decimal.Parse(TfebravarySales) : 0;
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Month3 = !string.IsNullOrEmpty(TmarchSales) ? decimal.Parse(TmarchSales) : 0;
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Month4 = !string.IsNullOrEmpty(TaprilSales) ? decimal.Parse(TaprilSales) : 0;
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Month5 = !string.IsNullOrEmpty(TmaySales) ? decimal.Parse(TmaySales) : 0;
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Month6 = !string.IsNullOrEmpty(TjuneSales) ? decimal.Parse(TjuneSales) : 0;
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Month7 = !string.IsNullOrEmpty(TjulySales) ? decimal.Parse(TjulySales) : 0;
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Month8 = !string.IsNullOrEmpty(TaugestSales) ? decimal.Parse(TaugestSales) : 0;
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Month9 = !string.IsNullOrEmpty(TseptemberSales) ? decimal.Parse(TseptemberSales) : 0;
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Month10 = !string.IsNullOrEmpty(ToctumberSales) ? decimal.Parse(ToctumberSales) : 0;
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Month11 = !string.IsNullOrEmpty(TnovemberSales) ? decimal.Parse(TnovemberSales) : 0;
                        objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.Month12 = !string.IsNullOrEmpty(TdecemberSales) ? decimal.Parse(TdecemberSales) : 0;
                    }
                    #endregion

                    // The seasonality, monthly-sale, sales-bill and purchase-bill lists are taken
                    // from the view model as they stand. The purchase list is the one
                    // SaveTPurchaseData appends to.
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.lstTradingSeasonilityDTO = lstTSeasonilityDTOData;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.lstTradingMonthlySaleDTO = lstTMonthlySaleDTOData;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.lstTSalesDTO = lstTSalesBillsDTO;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeSheetDTO.lstTPurchasesDTO = lstTPurchasesBillDTO;
                    //Networth row2
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingNetworthDTO = new TradingNetworthDTO();
                    // This is a local alias to the networth object just created. The saving-detail
                    // rows are attached through it further down, while the asset fields below are
                    // written through the full path; both reach the same instance.
                    var objTradingNetworthDTO = objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingNetworthDTO;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingNetworthDTO.CashinHand = !string.IsNullOrEmpty(this.TcashinHand) ? int.Parse(this.TcashinHand) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingNetworthDTO.CashatBank = !string.IsNullOrEmpty(this.TcashatBank) ? int.Parse(this.TcashatBank) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingNetworthDTO.DepositsOrInsurance = !string.IsNullOrEmpty(this.TdepositsOrInsurance) ? int.Parse(this.TdepositsOrInsurance) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingNetworthDTO.Chitfunddeposits = !string.IsNullOrEmpty(this.Tchitfunddeposits) ? int.Parse(this.Tchitfunddeposits) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingNetworthDTO.LandOrBuildingOrHouse = !string.IsNullOrEmpty(this.TlandOrBuildingOrHouse) ? int.Parse(this.TlandOrBuildingOrHouse) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingNetworthDTO.Machinery = !string.IsNullOrEmpty(this.Tmachinery) ? int.Parse(this.Tmachinery) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingNetworthDTO.FurnitureandFixtures = !string.IsNullOrEmpty(this.TfurnitureandFixtures) ? int.Parse(this.TfurnitureandFixtures) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingNetworthDTO.Vehicle = !string.IsNullOrEmpty(this.Tvehicle) ? int.Parse(this.Tvehicle) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingNetworthDTO.Others = !string.IsNullOrEmpty(this.TassestOthers) ? int.Parse(this.TassestOthers) : 0;
                    //Row3
                    objTradingNetworthDTO.lstTradingSavingDetailsDTO = GetSavingDetailsTradingDTO(objLeadDetailCAMVMDTO);
                    //Income and Assessment Details
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeAssDTO = new TradingIncomeAssDTO();
                    // Income and assessment values are all whole numbers, with empty text sent as
                    // 0. They cover business costs, relatives' salary, rental income and household
                    // costs.
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeAssDTO.Salary = !string.IsNullOrEmpty(Tradingsalary) ? int.Parse(Tradingsalary) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeAssDTO.Rent = !string.IsNullOrEmpty(Tradingrent) ? int.Parse(Tradingrent) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeAssDTO.Electricity = !string.IsNullOrEmpty(Tradingelectricity) ? int.Parse(Tradingelectricity) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeAssDTO.Transportation = !string.IsNullOrEmpty(Tradingtransportation) ? int.Parse(Tradingtransportation) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeAssDTO.Telephone = !string.IsNullOrEmpty(Tradingtelephone) ? int.Parse(Tradingtelephone) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeAssDTO.OtherExpenses = !string.IsNullOrEmpty(TradingotherExpenses) ? int.Parse(TradingotherExpenses) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeAssDTO.RelativesSalary = !string.IsNullOrEmpty(TspOrSonSalary) ? int.Parse(TspOrSonSalary) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeAssDTO.RentalIncome = !string.IsNullOrEmpty(TradingrentalIncome) ? int.Parse(TradingrentalIncome) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeAssDTO.FoodandClothing = !string.IsNullOrEmpty(TfoodandClothing) ? int.Parse(TfoodandClothing) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeAssDTO.HouseRent = !string.IsNullOrEmpty(ThouseRent) ? int.Parse(ThouseRent) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeAssDTO.HouseElectricity = !string.IsNullOrEmpty(ThouseElectricity) ? int.Parse(ThouseElectricity) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeAssDTO.Education = !string.IsNullOrEmpty(Teducation) ? int.Parse(Teducation) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeAssDTO.HouseTelephone = !string.IsNullOrEmpty(ThouseTelephone) ? int.Parse(ThouseTelephone) : 0;
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.objTradingIncomeAssDTO.HouseOtherExpenses = !string.IsNullOrEmpty(ThouseOtherExpenses) ? int.Parse(ThouseOtherExpenses) : 0;
                    // The fixed list is attached to the trading object itself rather than to one
                    // of its sub-sheets.
                    objLeadDetailCAMVMDTO.objLeadDetailCAMDataDTO.objCAMTradingDTO.lstTradingFixedDTO = lstTradingFixedDTO;

                    // The whole nested DTO is serialized with Newtonsoft.Json and sent as a
                    // string, and the string result is read as a boolean below. A null result
                    // skips both branches and ends at the flag reset further down with no message.
                    var resultSegmentDetails = await CRMCalls.SaveServiceSegmentData(JsonConvert.SerializeObject(objLeadDetailCAMVMDTO));
                    if (resultSegmentDetails != null)
                    {
                        // Boolean.Parse accepts "true" or "false" in any letter case, with
                        // surrounding whitespace. Any other text throws FormatException, which is
                        // handled by the catch, so the user sees no alert.
                        if (Boolean.Parse(resultSegmentDetails) == true)
                        {
                            // IsLoading is cleared before the confirmation alert, but
                            // IsTradingEnabled is restored only after navigation to MainPage has
                            // completed.
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("Information", "Trading Segment details has been saved", "ok");
                            await _navigationService.NavigateAsync("MainPage");
                            this.IsTradingEnabled = true;
                            return;
                        }
                        else
                        {
                            // A false result keeps the user on the page with every entered value
                            // intact, so the save can be retried.
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("Information", "Oops!Something went wrong.Please try again later.", "ok");
                            this.IsTradingEnabled = true;
                            return;
                        }
                    }
                    // Reached only when the service returned null: the save ends silently with
                    // both flags restored.
                    IsLoading = false;
                    this.IsTradingEnabled = true;
                }
                catch (Exception ex)
                {
                    // Exceptions from parsing, the service call, the result parse or navigation
                    // all end here. The flags are restored and the error goes to App Center
                    // Crashes, tagged with this class and method name, with no alert to the user.
                    IsLoading = false;
                    this.IsTradingEnabled = true;
                    Dictionary<string, string> exceptionAttributes = new Dictionary<string, string>
                    {
                        { "TradingSegmentPageViewModel", "SaveTradingSegmentData" }
                    };
                    Crashes.TrackError(ex, exceptionAttributes);
                }
            }
            else
            {
                // Reached when a save is already in progress: the call does nothing except set
                // IsLoading to false.
                IsLoading = false;
            }
        }

        /// <summary>
        /// Builds four saving-detail rows in a fixed order: RD and Insurance carry only an EMI, FD
        /// only an Amount, and Anyother both. Every row is produced even when its fields are empty,
        /// with 0 values in that case. A parse failure here propagates to the catch in
        /// SaveTradingSegmentData.
        /// </summary>
        private List<TradingSavingDetailsDTO> GetSavingDetailsTradingDTO(LeadDetailCAMVMDTO objLeadDetailCAMVMDTO)
        {
            var ourSavingDetails = new List<TradingSavingDetailsDTO>
            {
                new TradingSavingDetailsDTO
                {
                   SavingDetailTypes = enumSavingDetailTypes.RD,
                   EMI = !string.IsNullOrEmpty(this.TrdEMI) ? int.Parse(this.TrdEMI) : 0
                },
                 new TradingSavingDetailsDTO
                {
                   SavingDetailTypes = enumSavingDetailTypes.FD,
                   Amount = !string.IsNullOrEmpty(this.TfdAmount) ? int.Parse(this.TfdAmount) : 0
                },
                  new TradingSavingDetailsDTO
                {
                   SavingDetailTypes = enumSavingDetailTypes.Insurance,
                   EMI = !string.IsNullOrEmpty(this.TInsuranceEMI) ? int.Parse(this.TInsuranceEMI) : 0
                },
                   new TradingSavingDetailsDTO
                {
                   SavingDetailTypes = enumSavingDetailTypes.Anyother,
                   Amount = !string.IsNullOrEmpty(this.TAnyotherAmount) ? int.Parse(this.TAnyotherAmount) : 0,
                   EMI = !string.IsNullOrEmpty(this.TAnyotherEMI) ? int.Parse(this.TAnyotherEMI) : 0
                }
            };
            return ourSavingDetails;
        }



        /// <summary>
        /// Trading Segment Sales Purchase Save Data
        /// </summary>
        private void SaveTPurchaseData()
        {
            try
            {
                // Builds one purchase bill from the entry panel's fields, taking the date from
                // TDate and the amount from TSalesBillAmt, with an empty amount stored as 0.
                var purchasesBill = new TradingBillsDTO();
                // Each bill gets a fresh Guid, so two bills with the same date and amount remain
                // separate entries.
                purchasesBill.SalesUniqueId = Guid.NewGuid();
                purchasesBill.BillDate = this.TDate;
                purchasesBill.BillAmount = !string.IsNullOrEmpty(TSalesBillAmt) ? decimal.Parse(TSalesBillAmt) : 0;
                // The bill is added before the panel closes, so it counts toward the three-bill
                // minimum checked in SaveTradingSegmentData.
                lstTPurchasesBillDTO.Add(purchasesBill);

                // All panel flags are cleared here, including IsErrorTradingVisible, which
                // CloseTPurchaseData leaves as it is.
                this.IsTradingSegment = false;
                this.IsTBusinessInventory = false;
                this.IsTIncomeInventory = false;
                this.IsTSales = false;
                this.IsTPurchase = false;
                this.IsErrorTradingVisible = false;
                this.IsTSeasonlaity = false;
                // Date and amount are reset, so the next bill starts from the current date and an
                // empty amount.
                TDate = System.DateTime.Now;
                this.TSalesBillAmt = string.Empty;
            }
            catch (Exception)
            {
                // An unparseable amount throws before Add, so no bill is stored. The catch only
                // clears IsLoading, which leaves the panel open with the entered text in place.
                IsLoading = false;
            }
        }

        /// <summary>
        /// Close Segment Sales Purchase Data
        /// </summary>
        private void CloseTPurchaseData()
        {
            // Hides every panel and resets the bill inputs without storing anything, so a
            // half-entered bill is discarded.
            this.IsTradingSegment = false;
            this.IsTBusinessInventory = false;
            this.IsTIncomeInventory = false;
            this.IsTSales = false;
            this.IsTPurchase = false;
            this.IsTSeasonlaity = false;
            TDate = System.DateTime.Now;
            this.TSalesBillAmt = string.Empty;
        }

        /// <summary>
        /// Add Segment Sales and Purchases Bills
        /// </summary>
        private void AddTPurchasesData()
        {
            // Opens the overlay with only the purchase panel visible, hiding the inventory,
            // income, sales and seasonality sections so that one panel shows at a time.
            this.IsTradingSegment = true;
            this.IsTBusinessInventory = false;
            this.IsTIncomeInventory = false;
            this.IsTSales = false;
            this.IsTPurchase = true;
            this.IsTSeasonlaity = false;
            // The overlay background is black at 50 percent opacity, which dims the page behind
            // the panel.
            TradingSegmentBGColor = new Color(0, 0, 0, 0.5);
        }
        #endregion
    }
}
