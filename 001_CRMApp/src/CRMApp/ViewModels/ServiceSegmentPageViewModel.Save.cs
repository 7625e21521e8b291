/*
 * Validates and submits the service-segment field assessment for a lead, and collects the
 * inventory and income-estimation rows that go into it. SaveServiceSegmentData checks the form
 * fields in a fixed order, builds one nested LeadDetailCAMVMDTO from the view model's properties,
 * serializes it to JSON and sends it through CRMCalls.SaveServiceSegmentData.
 * SaveInventoryCalculation and SaveIncomeEstimationData each validate a small sub-form and append
 * one row to lstAssessmentServiceDTO or lstIncomeEstimationServiceDTO, the same lists the main
 * save sends, so rows must be added before the save runs. During a save IsLoading is set and
 * IsServiceEnabled cleared; each exit path then clears IsLoading and sets IsServiceEnabled back to
 * true.
 */
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using CRMApp.ServiceCalls;
using Microcharts;
using Newtonsoft.Json;
using Prism.AppModel;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using SkiaSharp;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using XLabs.Platform.Services.Media;
using XLabs.Ioc;
using System.Linq;
using Xamarin.Essentials;
using Microsoft.AppCenter.Crashes;

namespace CRMApp.ViewModels
{
    public partial class ServiceSegmentPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Runs the whole save: guard on IsLoading, validate, build the DTO, call the service, then
        /// report the outcome. It is async void, so callers cannot await it. Any exception inside
        /// the try, including a failed number conversion or a failed service call, is reported to
        /// App Center Crashes rather than rethrown, and the user sees no alert for it.
        /// </summary>
        private async void SaveServiceSegmentData()
        {
            // IsLoading doubles as a busy flag, so a save that is already in progress is not
            // started a second time.
            if (IsLoading == false)
            {
                IsLoading = true;

                // Disabling the service control while the checks and the network call run keeps it
                // from being used again mid-save; each exit path below sets it back to true.
                if (IsServiceEnabled)
                    IsServiceEnabled = false;
                try
                {
                    // Required fields are checked one at a time in form order, and only the first
                    // missing one is shown in an alert. Pickers use -1 for nothing selected and
                    // text fields must be non-empty. Each failure clears IsLoading, sets
                    // IsServiceEnabled back to true and returns before anything is built or sent.
                    // Text that is not a whole number still passes these checks and only fails
                    // later in Convert.ToInt32, which lands in the catch block.
                    if (BusinessIndex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please Select Type of Business.", "ok");
                        IsServiceEnabled = true;
                        IsLoading = false;
                        return;
                    }
                    if (string.IsNullOrEmpty(BusPremiseSize))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Size of Business Premise.", "ok");
                        IsLoading = false;
                        IsServiceEnabled = true;
                        return;
                    }

                    if (string.IsNullOrEmpty(WorkingHours))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Provide Working Hours(e.g. from 10 am to 6 pm).", "ok");
                        IsLoading = false;
                        IsServiceEnabled = true;
                        return;
                    }
                    if (string.IsNullOrEmpty(WorkingDays))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Number of Working Days per Week.", "ok"); IsLoading = false;
                        IsServiceEnabled = true;
                        return;
                    }
                    if (WeeklyOffDay == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please Select Weekly Off Day (Sat/ Sun etc.).", "ok");
                        IsLoading = false;
                        IsServiceEnabled = true;
                        return;
                    }

                    if (string.IsNullOrEmpty(NoOfEmployees))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Provide No. of employee other than owner.", "ok");
                        IsLoading = false;
                        IsServiceEnabled = true;
                        return;
                    }

                    if (string.IsNullOrEmpty(NoOfOwnerFamilyMem))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Provide owner members directly working as labour.", "ok");
                        IsLoading = false;
                        IsServiceEnabled = true;
                        return;
                    }

                    if (PaymentIndex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please select How employee is paid.", "ok");
                        IsLoading = false;
                        IsServiceEnabled = true;
                        return;
                    }

                    if (string.IsNullOrEmpty(NoOfChairs))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please enter No. Of Chairs.", "ok");
                        IsLoading = false;
                        IsServiceEnabled = true;
                        return;
                    }

                    if (string.IsNullOrEmpty(NoOfTables))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please enter No. Of Tables.", "ok");
                        IsLoading = false;
                        IsServiceEnabled = true;
                        return;
                    }

                    if (string.IsNullOrEmpty(AvgCustPerDay))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Provide Average No. of customers per day.", "ok");
                        IsLoading = false;
                        IsServiceEnabled = true;
                        return;
                    }

                    if (string.IsNullOrEmpty(CustSpendAmt))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Provide Amount spend by each customer.", "ok");
                        IsLoading = false;
                        IsServiceEnabled = true;
                        return;
                    }

                    if (MaxCustVisit == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Provide Which day the maximum customers visit.", "ok");
                        IsLoading = false;
                        IsServiceEnabled = true;
                        return;
                    }
                    if (string.IsNullOrEmpty(CustPerDay))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Provide No. of customer on this day.", "ok");
                        IsLoading = false;
                        IsServiceEnabled = true;
                        return;
                    }
                    // Cylinder and coal fields are required only for eatery businesses. These are
                    // numeric properties, so a value of 0 counts as missing, and a picker index of
                    // -1 means no cylinder size was picked.
                    if (IsEatery)
                    {
                        if (CyclindersPerMonth == 0)
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Provide No. of cylinders used per month.", "ok");
                            IsLoading = false;
                            IsServiceEnabled = true;
                            return;
                        }
                        if (CyclinderIndex == -1)
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please select size of cylinder.", "ok");
                            IsLoading = false;
                            IsServiceEnabled = true;
                            return;
                        }
                        if (CoalsPerDay == 0)
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Enter coals used per day", "ok");
                            IsLoading = false;
                            IsServiceEnabled = true;
                            return;
                        }

                    }

                    if (BusTradingIndex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Provide Involved in Trading business?.", "ok");
                        IsLoading = false;
                        IsServiceEnabled = true;
                        return;
                    }

                    if (DigitPaymentIndex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Provide Do you accept digital payments?.", "ok");
                        IsLoading = false;
                        IsServiceEnabled = true;
                        return;
                    }
                    if (DeliveryIndex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Provide Any Online delivery tied up?.", "ok");
                        IsLoading = false;
                        IsServiceEnabled = true;
                        return;
                    }
                    if (DailyRegisterIndex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Provide Register is maintained ?.", "ok");
                        IsLoading = false;
                        IsServiceEnabled = true;
                        return;
                    }
                    // Only now, after every check has passed, is the request built: one root
                    // object holding the lead and task ids and a nested CAM service object with
                    // field observation, assessment, income, asset, saving and obligation parts.
                    // LeadDetailCAMId is always sent as 0 from here.
                    LeadDetailCAMVMDTO leaddetailcamvmdto = new LeadDetailCAMVMDTO();
                    leaddetailcamvmdto.LeadDetailId = this.EntityId;
                    leaddetailcamvmdto.TaskDataId = this.TaskDataId;
                    leaddetailcamvmdto.LeadDetailCAMId = 0;
                    leaddetailcamvmdto.objLeadDetailCAMDataDTO = new LeadDetailCAMDataDTO();

                    leaddetailcamvmdto.objLeadDetailCAMDataDTO.objCAMServiceDTO = new CAMServiceDTO();
                    leaddetailcamvmdto.objLeadDetailCAMDataDTO.objCAMServiceDTO.objFieldObservationServiceDTO = new FieldObservationServiceDTO();
                    var FieldObservationServiceDTO = leaddetailcamvmdto.objLeadDetailCAMDataDTO.objCAMServiceDTO.objFieldObservationServiceDTO;
                    // Each picker's selected index is cast straight to its enum, so the position
                    // in the list becomes the enum's underlying value; for example, index 2
                    // becomes the member whose value is 2.
                    FieldObservationServiceDTO.TypeOfBusiness = (enumTypeOfBusinesses)BusinessIndex;
                    // Numeric text is converted with Convert.ToInt32, with empty text giving 0.
                    // For the required fields the empty case cannot occur after validation; "250"
                    // becomes 250, while "25.5" or "abc" throws and ends the save in the catch
                    // block.
                    FieldObservationServiceDTO.SizeofBusinessPremise = !string.IsNullOrEmpty(BusPremiseSize) ? Convert.ToInt32(BusPremiseSize) : 0;
                    FieldObservationServiceDTO.WorkingHours = WorkingHours;
                    FieldObservationServiceDTO.WorkingDaysperWeek = !string.IsNullOrEmpty(WorkingDays) ? Convert.ToInt32(WorkingDays) : 0;
                    FieldObservationServiceDTO.WeeklyOffDay = (UtilityComponents.Days)WeeklyOffDay;
                    FieldObservationServiceDTO.Employees = !string.IsNullOrEmpty(NoOfEmployees) ? Convert.ToInt32(NoOfEmployees) : 0;
                    FieldObservationServiceDTO.NoOfOwnerFamily = !string.IsNullOrEmpty(NoOfOwnerFamilyMem) ? Convert.ToInt32(NoOfOwnerFamilyMem) : 0;
                    FieldObservationServiceDTO.EmployeePaid = (enumEmployeePaid)PaymentIndex;
                    FieldObservationServiceDTO.NoOfchairs = !string.IsNullOrEmpty(NoOfChairs) ? Convert.ToInt32(NoOfChairs) : 0;
                    FieldObservationServiceDTO.NoOfTables = !string.IsNullOrEmpty(NoOfTables) ? Convert.ToInt32(NoOfTables) : 0;
                    // NoOfMachines has no required check above, so an empty entry is sent as 0.
                    FieldObservationServiceDTO.NoOfMachines = !string.IsNullOrEmpty(NoOfMachines) ? Convert.ToInt32(NoOfMachines) : 0;
                    FieldObservationServiceDTO.NoOfCustPerDay = !string.IsNullOrEmpty(AvgCustPerDay) ? Convert.ToInt32(AvgCustPerDay) : 0;
                    FieldObservationServiceDTO.AmtSpendByCust = !string.IsNullOrEmpty(CustSpendAmt) ? Convert.ToInt32(CustSpendAmt) : 0;
                    FieldObservationServiceDTO.MaxNoOfCustDay = (UtilityComponents.Days)MaxCustVisit;
                    FieldObservationServiceDTO.NoOfCust = !string.IsNullOrEmpty(CustPerDay) ? Convert.ToInt32(CustPerDay) : 0;
                    FieldObservationServiceDTO.enTradingBusiness = (enumTradingBusiness)BusTradingIndex;
                    // Cylinder and coal values are copied only for eateries; for other businesses
                    // these DTO fields are not assigned here.
                    if(IsEatery)
                    {
                        FieldObservationServiceDTO.NoOfCylinders = CyclindersPerMonth;
                        FieldObservationServiceDTO.enumCylinderSize = (enumSizeOfCylinder)CyclinderIndex;
                        FieldObservationServiceDTO.CoalsPerDay = CoalsPerDay;
                    }
                    FieldObservationServiceDTO.enRegisterMaintenance = (enumRegisterMaintenance)DailyRegisterIndex;
                    FieldObservationServiceDTO.enumDigitalPayments = (enumDigPayments)DigitPaymentIndex;
                    FieldObservationServiceDTO.enOnlineDelivery = (enumOnlineDelivery)DeliveryIndex;

                    // These lists are the ones filled row by row by SaveInventoryCalculation and
                    // SaveIncomeEstimationData, and they are attached as they stand at save time,
                    // so rows added earlier go out with this request.
                    leaddetailcamvmdto.objLeadDetailCAMDataDTO.objCAMServiceDTO.lstAssessmentServiceDTO = this.lstAssessmentServiceDTO;
                    leaddetailcamvmdto.objLeadDetailCAMDataDTO.objCAMServiceDTO.lstIncomeEstimationServiceDTO = this.lstIncomeEstimationServiceDTO;

                    leaddetailcamvmdto.objLeadDetailCAMDataDTO.objCAMServiceDTO.objIncomeAssessmentSerivceDTO = new IncomeAssessmentSerivceDTO();
                    var objIncomeAssessmentSerivceDTO = leaddetailcamvmdto.objLeadDetailCAMDataDTO.objCAMServiceDTO.objIncomeAssessmentSerivceDTO;
                    // Income and expense figures have no required checks, so each empty entry
                    // becomes 0; for example, rent "" is sent as 0 and rent "1500" as 1500.
                    // Non-numeric text still throws.
                    objIncomeAssessmentSerivceDTO.Salary = !string.IsNullOrEmpty(salary) ? Convert.ToInt32(salary) : 0;
                    objIncomeAssessmentSerivceDTO.Rent = !string.IsNullOrEmpty(rent) ? Convert.ToInt32(rent) : 0;
                    objIncomeAssessmentSerivceDTO.Electricity = !string.IsNullOrEmpty(electricity) ? Convert.ToInt32(electricity) : 0;
                    objIncomeAssessmentSerivceDTO.Transportation = !string.IsNullOrEmpty(transportation) ? Convert.ToInt32(transportation) : 0;
                    objIncomeAssessmentSerivceDTO.Telephone = !string.IsNullOrEmpty(telephone) ? Convert.ToInt32(telephone) : 0;
                    objIncomeAssessmentSerivceDTO.OtherExpenses = !string.IsNullOrEmpty(otherExpenses) ? Convert.ToInt32(otherExpenses) : 0;
                    objIncomeAssessmentSerivceDTO.RelativesSalary = !string.IsNullOrEmpty(spOrSonSalary) ? Convert.ToInt32(spOrSonSalary) : 0;
                    objIncomeAssessmentSerivceDTO.RentalIncome = !string.IsNullOrEmpty(rentalIncome) ? Convert.ToInt32(rentalIncome) : 0;
                    objIncomeAssessmentSerivceDTO.FoodandClothing = !string.IsNullOrEmpty(foodandClothing) ? Convert.ToInt32(foodandClothing) : 0;
                    objIncomeAssessmentSerivceDTO.HouseRent = !string.IsNullOrEmpty(houseRent) ? Convert.ToInt32(houseRent) : 0;
                    objIncomeAssessmentSerivceDTO.HouseElectricity = !string.IsNullOrEmpty(houseElectricity) ? Convert.ToInt32(houseElectricity) : 0;
                    objIncomeAssessmentSerivceDTO.Education = !string.IsNullOrEmpty(education) ? Convert.ToInt32(education) : 0;
                    objIncomeAssessmentSerivceDTO.HouseTelephone = !string.IsNullOrEmpty(houseTelephone) ? Convert.ToInt32(houseTelephone) : 0;
                    objIncomeAssessmentSerivceDTO.HouseOtherExpenses = !string.IsNullOrEmpty(houseOtherExpenses) ? Convert.ToInt32(houseOtherExpenses) : 0;

                    leaddetailcamvmdto.objLeadDetailCAMDataDTO.objCAMServiceDTO.objAssetsServiceDTO = new AssetsServiceDTO();
                    var objAssetsServiceDTO = leaddetailcamvmdto.objLeadDetailCAMDataDTO.objCAMServiceDTO.objAssetsServiceDTO;
                    // Asset values follow the same rule as the income figures: optional, with
                    // empty text giving 0.
                    objAssetsServiceDTO.CashinHand = !string.IsNullOrEmpty(cashinHand) ? Convert.ToInt32(cashinHand) : 0;
                    objAssetsServiceDTO.CashatBank = !string.IsNullOrEmpty(cashatBank) ? Convert.ToInt32(cashatBank) : 0;
                    objAssetsServiceDTO.DepositsOrInsurance = !string.IsNullOrEmpty(depositsOrInsurance) ? Convert.ToInt32(depositsOrInsurance) : 0;
                    objAssetsServiceDTO.Chitfunddeposits = !string.IsNullOrEmpty(chitfunddeposits) ? Convert.ToInt32(chitfunddeposits) : 0;
                    objAssetsServiceDTO.LandOrBuildingOrHouse = !string.IsNullOrEmpty(landOrBuildingOrHouse) ? Convert.ToInt32(landOrBuildingOrHouse) : 0;
                    objAssetsServiceDTO.Machinery = !string.IsNullOrEmpty(machinery) ? Convert.ToInt32(machinery) : 0;
                    objAssetsServiceDTO.FurnitureandFixtures = !string.IsNullOrEmpty(furnitureandFixtures) ? Convert.ToInt32(furnitureandFixtures) : 0;
                    objAssetsServiceDTO.Vehicle = !string.IsNullOrEmpty(vehicle) ? Convert.ToInt32(vehicle) : 0;
                    objAssetsServiceDTO.Others = !string.IsNullOrEmpty(assestOthers) ? Convert.ToInt32(assestOthers) : 0;
                    objAssetsServiceDTO.OutstandingAmount = !string.IsNullOrEmpty(asstOutstandingAmount) ? Convert.ToInt32(asstOutstandingAmount) : 0;

                    // Saving details are always sent as the four fixed rows that
                    // GetSavingDetailsServiceDTO builds from the RD, FD, insurance and other
                    // inputs.
                    objAssetsServiceDTO.lstSavingDetailsServiceDTO = GetSavingDetailsServiceDTO(leaddetailcamvmdto);
                    leaddetailcamvmdto.objLeadDetailCAMDataDTO.objCAMServiceDTO.lstFixedObligationsServiceDTO = lstFixedObligationsServiceDTO;
                    // The whole request is sent as one JSON string, and the service replies with a
                    // string that is read as a boolean result.
                    var ServiceSegmentResponse = await CRMCalls.SaveServiceSegmentData(JsonConvert.SerializeObject(leaddetailcamvmdto));
                    // A null reply shows no alert; the flags are reset below and the user stays on
                    // the page.
                    if (ServiceSegmentResponse != null)
                    {
                        // Boolean.Parse accepts only "True" or "False" in any letter case; any
                        // other reply text throws FormatException, which the catch block reports.
                        if (Boolean.Parse(ServiceSegmentResponse))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("Information", "Service Segment details has been saved", "ok");
                            // On success the app goes to MainPage after the user dismisses the
                            // confirmation alert.
                            await _navigationService.NavigateAsync("MainPage");
                            IsServiceEnabled = true;
                        }
                        else
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("Information", "Oops!Something went wrong.Please try again later.", "ok");
                            IsServiceEnabled = true;
                        }
                    }
                    // Runs after the success, failure and null-reply paths alike, so the flags end
                    // up in the same state whichever path was taken.
                    IsServiceEnabled = true;
                    IsLoading = false;

                }
                catch (Exception ex)
                {
                    // The flags are reset before the error is reported, so the form stays usable
                    // after a conversion, parse or network failure.
                    IsServiceEnabled = true;
                    IsLoading = false;
                    var errorAttributes = new Dictionary<string, string> { { "ServiceSegmentPageViewModel", "SaveServiceSegmentData" } };
                    Crashes.TrackError(ex, errorAttributes);
                }
            }
            else
            {
                // A call made while IsLoading is already set does not run the save; it only clears
                // the flag.
                IsLoading = false;
            }
        }
        /// <summary>
        /// Wraps Servicedocs.Images in a single UploadDocument and returns it as a one-element
        /// list; the passed DTO is not read.
        /// </summary>
        private List<UploadDocument> GetUploadedFiles(LeadDetailCAMVMDTO objLeadDetailCAMVMDTO)
        {
            List<UploadDocument> lstuploadDocument = new List<UploadDocument>()
            {

               new UploadDocument()
               {
                    UploadFile = this.Servicedocs.Images
               }
            };
            return lstuploadDocument;
        }
        /// <summary>
        /// Always returns four rows in the order RD, FD, Insurance and Anyother, each built from
        /// its own text inputs with int.Parse, where empty text gives 0. A row is produced even
        /// when all of its inputs are empty, so the service always receives all four types.
        /// </summary>
        private List<SavingDetailsServiceDTO> GetSavingDetailsServiceDTO(LeadDetailCAMVMDTO objLeadDetailCAMVMDTO)
        {
            List<SavingDetailsServiceDTO> lstSavingDetailsServiceDTO=new List<SavingDetailsServiceDTO>()
            {

               new SavingDetailsServiceDTO()
                {
                    // The FD row sets only Amount; its EMI is not assigned here.
                    SavingDetailTypes = enumSavingDetailTypes.RD,
                    EMI = !string.IsNullOrEmpty(rdEMI) ? int.Parse(rdEMI) : 0,
                    Amount= !string.IsNullOrEmpty(rdAmount) ? int.Parse(rdAmount) : 0,
                },
               new SavingDetailsServiceDTO()
                {
                    SavingDetailTypes = enumSavingDetailTypes.FD,
                    Amount= !string.IsNullOrEmpty(fdAmount) ? int.Parse(fdAmount) : 0,
                },
               new SavingDetailsServiceDTO()
                {
                    SavingDetailTypes = enumSavingDetailTypes.Insurance,
                    Amount= !string.IsNullOrEmpty(InsuranceAmount) ? int.Parse(InsuranceAmount) : 0,
                    EMI = !string.IsNullOrEmpty(InsuranceEMI) ? int.Parse(InsuranceEMI) : 0,

                },

                 new SavingDetailsServiceDTO()
                 {
                    SavingDetailTypes = enumSavingDetailTypes.Anyother,
                    Amount= !string.IsNullOrEmpty(AnyotherAmount) ? int.Parse(AnyotherAmount) : 0,
                    EMI = !string.IsNullOrEmpty(AnyotherEMI) ? int.Parse(AnyotherEMI) : 0,
                 },
               
               
            };
            return lstSavingDetailsServiceDTO;
        }
        /// <summary>
        /// Adds one inventory row from the pop-up form. Validation errors appear through
        /// ServiceSegmentDisplayError as an inline message, not as an alert. On success the row is
        /// appended to lstAssessmentServiceDTO, the pop-up is closed and its inputs are cleared for
        /// the next entry.
        /// </summary>
        void SaveInventoryCalculation()
        {
            try
            {
                // Checks run in form order and stop at the first missing value; a unit index of -1
                // means no unit was picked.
                if (string.IsNullOrEmpty(ItemValue))
                {
                    ServiceSegmentDisplayError("Please enter Item Value.");
                    return;
                }
                if (string.IsNullOrEmpty(QuantityValue))
                {
                    ServiceSegmentDisplayError("Please enter Quantity.");
                    return;
                }
                if (string.IsNullOrEmpty(PurchasePriseValue))
                {
                    ServiceSegmentDisplayError("Please enter Purchase Prise.");
                    return;
                }
                if (UnitIndex == -1)
                {
                    ServiceSegmentDisplayError("Please Select Unit.");
                    return;
                }
                AssessmentServiceDTO objAssessservice = new AssessmentServiceDTO();
                // Each row gets a fresh Guid, so two rows with the same item, quantity and price
                // can still be told apart.
                objAssessservice.ServiceInventoryUniqueId = Guid.NewGuid();
                objAssessservice.Items = this.ItemValue;
                // Quantity "5" and purchase price "200" are stored as 5 and 200; text that is not
                // a whole number throws here, and the row is not added.
                objAssessservice.Quantity = !string.IsNullOrEmpty(QuantityValue) ? Convert.ToInt32(QuantityValue) : 0;
                objAssessservice.PurchasePrice = !string.IsNullOrEmpty(PurchasePriseValue) ? Convert.ToInt32(PurchasePriseValue) : 0;
                objAssessservice.Unit = (enumUnitTypes)UnitIndex;
                this.lstAssessmentServiceDTO.Add(objAssessservice);
                // Hiding the inventory, income estimation and error panels and the overlay flag
                // closes the pop-up and returns to the main form.
                this.IsInventoryVisible = false;
                this.ErrorServiceVisible = false;
                this.IsServiceSegment = false;
                this.IsIncomeEstimationVisible = false;

                // Inputs are reset after the row is stored, so the next opening of the pop-up
                // starts empty with no unit selected.
                ItemValue = "";
                QuantityValue = null;
                PurchasePriseValue = null;
                UnitIndex = -1;


            }
            catch (Exception ex)
            {
                // A conversion failure ends here with only IsLoading cleared: no row is added, and
                // the pop-up and its inputs stay as they were.
                IsLoading = false;
            }


        }
        /// <summary>
        /// Adds one income-estimation row the same way SaveInventoryCalculation adds an inventory
        /// row: checks the sub-form, shows the first error inline, appends to
        /// lstIncomeEstimationServiceDTO, closes the pop-up and clears its inputs.
        /// </summary>
        void SaveIncomeEstimationData()
        {
            try
            {
                if (string.IsNullOrEmpty(ItemsName))
                {
                    ServiceSegmentDisplayError("Please Enter Item Name.");
                    return;
                }
                if (string.IsNullOrEmpty(UnitSalePrice))
                {
                    ServiceSegmentDisplayError("Please Enter Unit Sale Price.");
                    return;
                }

                if (string.IsNullOrEmpty(RawMaterialCost))
                {
                    ServiceSegmentDisplayError("Please Enter Raw Material Cost.");
                    return;
                }
                if (string.IsNullOrEmpty(DirectLabourCost))
                {
                    ServiceSegmentDisplayError("Please Enter Direct Labour Cost.");
                    return;
                }
                if (string.IsNullOrEmpty(OtherDirectCost))
                {
                    ServiceSegmentDisplayError("Please Enter Other Direct Cost.");
                    return;
                }
                if (string.IsNullOrEmpty(NoOfUnitPerDay))
                {
                    ServiceSegmentDisplayError("Please Enter No. of Unit Produced Per Day.");
                    return;
                }
                if (IncomeUnitIndex == -1)
                {
                    ServiceSegmentDisplayError("Please Select Unit.");
                    return;
                }
                // Every cost and price field was checked as non-empty above, so the empty-to-0
                // branches are not reached here; for example, unit sale price "40" with raw
                // material cost "25" is stored as 40 and 25.
                IncomeEstimationServiceDTO objIncomeService = new IncomeEstimationServiceDTO();
                objIncomeService.IncomeEstimationServiceUniqId = Guid.NewGuid();
                objIncomeService.Items = this.ItemsName;
                objIncomeService.Unit = (enumUnitTypes)IncomeUnitIndex;
                objIncomeService.UnitSalePrice = !string.IsNullOrEmpty(UnitSalePrice) ? Convert.ToInt32(UnitSalePrice) : 0;
                objIncomeService.RawMaterialCost = !string.IsNullOrEmpty(RawMaterialCost) ? Convert.ToInt32(RawMaterialCost) : 0;
                objIncomeService.DirectLabourCost = !string.IsNullOrEmpty(DirectLabourCost) ? Convert.ToInt32(DirectLabourCost) : 0;
                objIncomeService.OtherDirectCost = !string.IsNullOrEmpty(OtherDirectCost) ? Convert.ToInt32(OtherDirectCost) : 0;
                objIncomeService.NoofUnitProducedPerDay = !string.IsNullOrEmpty(NoOfUnitPerDay) ? Convert.ToInt32(NoOfUnitPerDay) : 0;
                this.lstIncomeEstimationServiceDTO.Add(objIncomeService);
                this.IsInventoryVisible = false;
                this.ErrorServiceVisible = false;
                this.IsServiceSegment = false;
                this.IsIncomeEstimationVisible = false;

                // Clearing the fields and setting the unit index back to -1 readies the pop-up for
                // another item; a later save sends every row added so far.
                ItemsName = "";
                IncomeUnitIndex = -1;
                UnitSalePrice = null;
                RawMaterialCost = null;
                DirectLabourCost = null;
                OtherDirectCost = null;
                NoOfUnitPerDay = null;

            }
            catch (Exception ex)
            {
                // On a conversion failure only IsLoading is cleared; no row is added and the
                // entered values remain.
                IsLoading = false;
            }


        }
        /// <summary>
        /// Opens the pop-up with the inventory panel shown and the income-estimation panel hidden,
        /// over a dimmed background.
        /// </summary>
        void AddInventory()
        {

            IsServiceSegment = true;
            IsInventoryVisible = true;
            IsIncomeEstimationVisible = false;
            // Black at 0.5 alpha lets the main form show through behind the pop-up.
            ServiceSegmentBgColor = new Color(0, 0, 0, 0.5);
        }
        /// <summary>
        /// Shows a message in the pop-up's inline error area and clears IsLoading; the error stays
        /// visible until a successful add hides it again.
        /// </summary>
        void ServiceSegmentDisplayError(string msg)
        {
            ErrorServiceVisible = true;
            ErrorServiceMessage = msg;
            IsLoading = false;
        }

        /// <summary>
        /// Empty handlers satisfy INavigationAware; no navigation parameters are read on leaving or
        /// arriving at this page.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }
        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }
    }
}
