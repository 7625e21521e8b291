/*
 * Fills the service-segment page's bindable members from Prism navigation parameters when the page
 * is navigated to. It first reads two integer ids, then, if a "camdata" object of type
 * LeadDetailCAMVMDTO arrives with a non-null service section, copies field-observation,
 * income-assessment and asset values into view-model members. Nullable numbers become strings
 * (empty when absent), and option values become int indices (0 when absent). Savings amounts are
 * picked from a list by their entry type. When that savings list exists, the fixed-obligation list
 * is also loaded, and each item in the assessment, fixed-obligation and income-estimation lists
 * gets a new Guid.
 */
using CRMApp.Models.CRM;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Linq;

namespace CRMApp.ViewModels
{
    public partial class ServiceSegmentPageViewModel : BindableBase, INavigationAware
    {

        /// <summary>
        /// Prism calls this before the page appears, so everything loaded here is in place when the
        /// bindings are first read. Every assignment is guarded by null-conditional chains. As a
        /// result, a partly filled CAM object leaves fields empty or zero instead of throwing,
        /// except for the list handling near the end.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            // An empty parameter set leaves every member untouched. If any parameter is passed,
            // the code assumes both "TaskModel" and "EntityId" are present.
            if (parameters.Count > 0)
            {
                // Both reads are unboxing casts, so each value must be stored as a boxed int. A
                // value of another type, such as a long or a string, makes the cast throw
                // InvalidCastException.
                TaskDataId = (int)parameters["TaskModel"];
                EntityId = (int)parameters["EntityId"];
                // "camdata" is optional. Without it, only the two ids are set.
                if (parameters.ContainsKey("camdata"))
                {

                    // The "as" cast yields null when the value is not a LeadDetailCAMVMDTO. The
                    // null check below then skips the whole block instead of throwing.
                    objLeadDetailCAMVMDTO = parameters["camdata"] as LeadDetailCAMVMDTO;
                    // This check covers the whole chain down to objCAMServiceDTO. The later "?."
                    // operators up to that point can no longer short-circuit, so only the deeper
                    // members (objFieldObservationServiceDTO, objIncomeAssessmentSerivceDTO,
                    // objAssetsServiceDTO, the lists) can still be null inside the block.
                    if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO != null)
                    {
                        // If objFieldObservationServiceDTO or TypeOfBusiness is null, the
                        // parenthesised nullable is empty, so GetValueOrDefault gives the type's
                        // default and the cast produces index 0. A missing value and a value of 0
                        // therefore look the same to the page.
                        BusinessIndex = (int)(objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.TypeOfBusiness).GetValueOrDefault();
                        // Each string field uses the same pattern: null becomes string.Empty, and
                        // any other value becomes its ToString() text. For example, a
                        // SizeofBusinessPremise of 250 becomes "250", so an unset number shows as
                        // a blank entry rather than "0".
                        BusPremiseSize = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.SizeofBusinessPremise == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.SizeofBusinessPremise.ToString();
                        // Unlike the string fields around it, WorkingHours is assigned directly
                        // with no empty-string substitution. It stays null when
                        // objFieldObservationServiceDTO is null.
                        WorkingHours = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.WorkingHours;
                        WorkingDays = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.WorkingDaysperWeek == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.WorkingDaysperWeek.ToString();
                        // WeeklyOffDay, PaymentIndex, MaxCustVisit and BusTradingIndex follow the
                        // same nullable-to-int pattern as BusinessIndex, each falling back to 0.
                        WeeklyOffDay = (int)(objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.WeeklyOffDay).GetValueOrDefault();
                        NoOfEmployees = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.Employees == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.Employees.ToString();
                        NoOfOwnerFamilyMem = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.NoOfOwnerFamily == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.NoOfOwnerFamily.ToString();
                        PaymentIndex = (int)(objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.EmployeePaid).GetValueOrDefault();
                        NoOfChairs = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.NoOfchairs == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.NoOfchairs.ToString();
                        NoOfTables = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.NoOfTables == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.NoOfTables.ToString();
                        NoOfMachines = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.NoOfMachines == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.NoOfMachines.ToString();
                        AvgCustPerDay = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.NoOfCustPerDay == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.NoOfCustPerDay.ToString();
                        CustSpendAmt = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.AmtSpendByCust == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.AmtSpendByCust.ToString();
                        // MaxCustVisit is stored as an int, while the neighbouring customer counts
                        // are stored as strings. A missing value therefore shows as 0 here but as
                        // blank for those fields.
                        MaxCustVisit = (int)(objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.MaxNoOfCustDay).GetValueOrDefault();
                        CustPerDay = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.NoOfCust == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.NoOfCust.ToString();
                        BusTradingIndex = (int)(objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.enTradingBusiness).GetValueOrDefault();
                        // The relatives' salary comes from objIncomeAssessmentSerivceDTO, not the
                        // field-observation object, so it can be present even when the observation
                        // values are not.
                        spOrSonSalary = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.RelativesSalary == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.RelativesSalary.ToString();

                        // IsEatery is read at this point, after BusinessIndex has been assigned.
                        // When it is false, the three members below are not touched and keep
                        // whatever values they already had.
                        if (IsEatery)
                        {
                            // CyclindersPerMonth and CoalsPerDay keep the numeric value rather
                            // than a string, so a missing value becomes the numeric default (0).
                            // CyclinderIndex is cast to int the same way as the other indices.
                            CyclindersPerMonth = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.NoOfCylinders).GetValueOrDefault();
                            CyclinderIndex = (int)(objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.enumCylinderSize).GetValueOrDefault();
                            CoalsPerDay = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.CoalsPerDay).GetValueOrDefault();
                        }

                        // These three indices are read whether or not IsEatery is true. Each falls
                        // back to 0 when the value or the observation object is missing.
                        DailyRegisterIndex = (int)(objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.enRegisterMaintenance).GetValueOrDefault();
                        DigitPaymentIndex = (int)(objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.enumDigitalPayments).GetValueOrDefault();
                        DeliveryIndex = (int)(objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objFieldObservationServiceDTO?.enOnlineDelivery).GetValueOrDefault();
                        // Both lists may be null after these two assignments if the service object
                        // lacks them. The Count checks further down read them without a null
                        // check, so they must be non-null whenever the savings-list block runs.
                        lstAssessmentServiceDTO = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.lstAssessmentServiceDTO;
                        lstIncomeEstimationServiceDTO = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.lstIncomeEstimationServiceDTO;
                        // The business expense fields (salary through otherExpenses),
                        // rentalIncome, and the household fields (foodandClothing through
                        // houseOtherExpenses) all come from objIncomeAssessmentSerivceDTO. Each
                        // becomes string.Empty when it or that object is null.
                        salary = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.Salary == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.Salary.ToString();
                        rent = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.Rent == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.Rent.ToString();
                        electricity = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.Electricity == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.Electricity.ToString();
                        transportation = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.Transportation == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.Transportation.ToString();
                        telephone = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.Telephone == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.Telephone.ToString();
                        otherExpenses = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.OtherExpenses == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.OtherExpenses.ToString();
                        rentalIncome = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.RentalIncome == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.RentalIncome.ToString();
                        foodandClothing = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.FoodandClothing == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.FoodandClothing.ToString();
                        houseRent = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.HouseRent == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.HouseRent.ToString();
                        houseElectricity = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.HouseElectricity == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.HouseElectricity.ToString();
                        education = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.Education == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.Education.ToString();
                        houseTelephone = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.HouseTelephone == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.HouseTelephone.ToString();
                        houseOtherExpenses = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.HouseOtherExpenses == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objIncomeAssessmentSerivceDTO?.HouseOtherExpenses.ToString();
                        // The asset fields below read objAssetsServiceDTO with the same
                        // null-to-empty rule. A null objAssetsServiceDTO blanks all of them and
                        // also skips the savings block that follows.
                        cashinHand = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.CashinHand == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.CashinHand.ToString();
                        cashatBank = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.CashatBank == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.CashatBank.ToString();
                        depositsOrInsurance = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.DepositsOrInsurance == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.DepositsOrInsurance.ToString();
                        chitfunddeposits = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.Chitfunddeposits == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.Chitfunddeposits.ToString();
                        landOrBuildingOrHouse = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.LandOrBuildingOrHouse == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.LandOrBuildingOrHouse.ToString();
                        machinery = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.Machinery == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.Machinery.ToString();
                        furnitureandFixtures = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.FurnitureandFixtures == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.FurnitureandFixtures.ToString();
                        vehicle = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.Vehicle == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.Vehicle.ToString();
                        assestOthers = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.Others == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.Others.ToString();
                        asstOutstandingAmount = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.OutstandingAmount == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.OutstandingAmount.ToString();
                        // The savings amounts, the fixed-obligation list and all three Guid loops
                        // run only when this savings list is non-null. With no savings list,
                        // lstFixedObligationsServiceDTO is not reassigned and no item receives a
                        // new id.
                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.lstSavingDetailsServiceDTO != null)
                        {
                            // SingleOrDefault returns null when no entry has the FD type, which
                            // gives an empty string here. If the list holds two or more FD
                            // entries, it throws InvalidOperationException, so each saving type
                            // may appear at most once. The query runs twice, once for the test and
                            // once for the value.
                            fdAmount = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.lstSavingDetailsServiceDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.FD) == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.lstSavingDetailsServiceDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.FD)?.Amount.ToString();                  
                            rdAmount = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.lstSavingDetailsServiceDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.RD) == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.lstSavingDetailsServiceDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.RD) ?.Amount.ToString();
                            // For the RD EMI, the test checks EMI itself, so an RD entry whose EMI
                            // is null still gives string.Empty.
                            rdEMI = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.lstSavingDetailsServiceDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.RD)?.EMI == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.lstSavingDetailsServiceDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.RD)?.EMI.ToString();
                            InsuranceAmount = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.lstSavingDetailsServiceDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Insurance) == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.lstSavingDetailsServiceDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Insurance)?.Amount.ToString();
                            // The Insurance EMI and the Anyother EMI on the line below only check
                            // that the entry exists before calling EMI.ToString(). They rely on
                            // that call producing text even when EMI has no value.
                            InsuranceEMI = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.lstSavingDetailsServiceDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Insurance) == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.lstSavingDetailsServiceDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Insurance)?.EMI.ToString();
                            AnyotherAmount = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.lstSavingDetailsServiceDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Anyother) == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.lstSavingDetailsServiceDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Anyother)?.Amount.ToString();
                            AnyotherEMI = (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.lstSavingDetailsServiceDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Anyother) == null) ? string.Empty : objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.objAssetsServiceDTO?.lstSavingDetailsServiceDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Anyother)?.EMI.ToString();

                            // The obligation list is taken straight from the service object. It
                            // must be non-null for the Count read below.
                            lstFixedObligationsServiceDTO = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO?.lstFixedObligationsServiceDTO;

                            // Each list is read with .Count directly, so a null list here throws
                            // NullReferenceException. The Count > 0 guard only skips the loop for
                            // an empty list.
                            if (lstAssessmentServiceDTO.Count > 0)
                            {
                                foreach (var i in lstAssessmentServiceDTO)
                                {
                                    // Every arrival on the page gives each assessment item a
                                    // brand-new Guid, replacing any id it already carried. These
                                    // ids are therefore not stable across navigations and cannot
                                    // be used to match items between visits.
                                    i.ServiceInventoryUniqueId = Guid.NewGuid();
                                }
                            }
                            // Fixed-obligation items get a fresh UniqueLoanTypeId in the same way.
                            // Any earlier id on an item is replaced.
                            if (lstFixedObligationsServiceDTO.Count > 0)
                            {
                                foreach (var i in lstFixedObligationsServiceDTO)
                                {
                                    i.UniqueLoanTypeId = Guid.NewGuid();
                                }
                            }

                            // The income-estimation list is handled last, with the same fresh-Guid
                            // rule. Like the other two lists, it is only processed when the
                            // savings list above is non-null.
                            if (lstIncomeEstimationServiceDTO.Count > 0)
                            {
                                foreach (var i in lstIncomeEstimationServiceDTO)
                                {
                                    i.IncomeEstimationServiceUniqId = Guid.NewGuid();
                                }
                            }
                        }
                    }
                }
            }
        }

    }
}
