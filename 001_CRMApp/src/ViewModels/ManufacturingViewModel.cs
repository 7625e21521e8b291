/*
 * Before the manufacturing page is shown, copies a loan appraisal record received as navigation
 * parameters into the view model's bindable fields and lists. Prism calls OnNavigatingTo with a
 * parameter dictionary, and the method reads up to three keys from it: a task id, an entity id and
 * the appraisal object. From the appraisal object it takes the manufacturing section. Money and
 * count values become strings for entry fields, and collections are assigned by reference. Each
 * row in those collections then gets a new Guid in one of its identifier fields. Those ids are
 * written into the same objects the incoming appraisal object holds.
 */
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using CRMApp.Models.CRM;

namespace CRMApp.ViewModels
{
    public partial class ManufacturingViewModel : BindableBase, INavigationAware, INavigatedAware, INavigatingAware
    {
        /// <summary>
        /// Prism's INavigatingAware hook, invoked before the page is displayed, so fields set here
        /// are in place when bindings first read them. It returns nothing and raises no events
        /// itself, so any change notification depends on how the assigned members are declared.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            // An empty parameter dictionary leaves every field at its current value; each key
            // below is also optional on its own.
            if (parameters.Count > 0)
            {
                // The cast below unboxes, so the value stored under "TaskModel" must be a boxed
                // int; any other numeric type throws InvalidCastException.
                if (parameters.ContainsKey("TaskModel"))
                {
                    //** Set the current Task Object for binding
                    TaskDataId = (int)parameters["TaskModel"];
                }
                // Same rule as the task id: "EntityId" must hold a boxed int.
                if (parameters.ContainsKey("EntityId"))
                {
                    EntityId = (int)parameters["EntityId"];
                }
                // Everything from here to the end of the method depends on the "camdata"
                // parameter; without it only the two ids are set.
                if (parameters.ContainsKey("camdata"))
                {
                    // The as cast yields null for a missing or differently typed object, and the
                    // following check then skips all mapping.
                    objLeadDetailCAMVMDTO = parameters["camdata"] as LeadDetailCAMVMDTO;

                    if (objLeadDetailCAMVMDTO != null)
                    {
                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO != null)
                        {
                            #region Financial Condition
                            // The three inventory lists are taken by reference whenever they
                            // exist. Because the chain ends in null when any link is missing, the
                            // field becomes null in that case. The null checks before the Guid
                            // loops below rely on that.
                            lstRawMaterialDataDTO = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingInventoryDTO?.lstRawMaterialDataDTO ?? null;
                            lstSemiFinishedDataDTO = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingInventoryDTO?.lstSemiFinishedDataDTO ?? null;
                            lstFinishedDataDTO = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingInventoryDTO?.lstFinishedDataDTO ?? null;
                            // The networth object gates the whole financial block. That includes
                            // the income-assessment fields further down, which come from a
                            // different object. If networth is absent, none of those fields are
                            // touched, even when income data exists.
                            if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingNetworthDTO != null)
                            {
                                // Each value is turned into text for an entry field. If the
                                // networth object were missing the chain would give null and the
                                // field would fall back to an empty string.
                                cashatBank = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingNetworthDTO?.CashatBank.ToString() ?? string.Empty;
                                cashinHand = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingNetworthDTO?.CashinHand.ToString() ?? string.Empty;
                                Chitfunddeposits = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingNetworthDTO?.Chitfunddeposits.ToString() ?? string.Empty;
                                depositsOrInsurance = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingNetworthDTO?.DepositsOrInsurance.ToString() ?? string.Empty;
                                furnitureandFixtures = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingNetworthDTO?.FurnitureandFixtures.ToString() ?? string.Empty;
                                vehicle = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingNetworthDTO?.Vehicle.ToString() ?? string.Empty;
                                assestOthers = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingNetworthDTO?.Others.ToString() ?? string.Empty;
                                landOrBuildingOrHouse = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingNetworthDTO?.LandOrBuildingOrHouse.ToString() ?? string.Empty;
                                machinery = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingNetworthDTO?.Machinery.ToString() ?? string.Empty;
                                // The liabilities outstanding amount comes from the same networth
                                // object as the assets above.
                                LibOutStdAmt = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingNetworthDTO?.OutstandingAmount.ToString() ?? string.Empty;

                                // Savings rows are picked by type with SingleOrDefault. No row of
                                // a type yields null and so an empty string. Two rows of the same
                                // type make SingleOrDefault throw. For example, a savings list
                                // holding one FD row of 50000 sets fdAmount to "50000", and every
                                // RD, Insurance and Anyother field becomes empty.
                                fdAmount = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.
                                    objManufacturingNetworthDTO?.lstManufacturingSavingsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.FD)?.Amount.ToString() ?? string.Empty;

                                // The RD row supplies two fields: its EMI here and its Amount in
                                // the next statement. Each does its own lookup.
                                rdEMI = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.
                                    objManufacturingNetworthDTO?.lstManufacturingSavingsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.RD)?.EMI.ToString() ?? string.Empty;

                                RdAmount = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.
                                    objManufacturingNetworthDTO?.lstManufacturingSavingsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.RD)?.Amount.ToString() ?? string.Empty;

                                // Insurance and Anyother follow the same two-field pattern as RD,
                                // each with an Amount and an EMI.
                                InsuranceAmount = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.
                                    objManufacturingNetworthDTO?.lstManufacturingSavingsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Insurance)?.Amount.ToString() ?? string.Empty;

                                InsuranceEMI = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.
                                    objManufacturingNetworthDTO?.lstManufacturingSavingsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Insurance)?.EMI.ToString() ?? string.Empty;

                                AnyotherAmount = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.
                                    objManufacturingNetworthDTO?.lstManufacturingSavingsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Anyother)?.Amount.ToString() ?? string.Empty;

                                AnyotherEMI = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.
                                    objManufacturingNetworthDTO?.lstManufacturingSavingsDTO?.SingleOrDefault(i => i.SavingDetailTypes == enumSavingDetailTypes.Anyother)?.EMI.ToString() ?? string.Empty;

                                // The Operating fields map business running costs from the
                                // income-assessment object. Here the null-conditional chain
                                // matters: a missing income object leaves these fields as empty
                                // strings even though networth was present.
                                Operatingsalary = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingIncomeAssDTO?.Salary.ToString() ?? string.Empty;
                                OperatingRent = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingIncomeAssDTO?.Rent.ToString() ?? string.Empty;
                                OperatingElectricity = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingIncomeAssDTO?.Electricity.ToString() ?? string.Empty;
                                OperatingTransportation = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingIncomeAssDTO?.Transportation.ToString() ?? string.Empty;
                                OperatingTelephone = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingIncomeAssDTO?.Telephone.ToString() ?? string.Empty;
                                OperatingOtherExp = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingIncomeAssDTO?.OtherExpenses.ToString() ?? string.Empty;

                                // These household fields map from the House-prefixed properties
                                // and differ in name from the source. rent takes HouseRent,
                                // otherExpenses takes HouseOtherExpenses, and spOrSonSalary takes
                                // RelativesSalary.
                                otherExpenses = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingIncomeAssDTO?.HouseOtherExpenses.ToString() ?? string.Empty;
                                FoodAndClothing = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingIncomeAssDTO?.FoodandClothing.ToString() ?? string.Empty;
                                rent = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingIncomeAssDTO?.HouseRent.ToString() ?? string.Empty;
                                electricity = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingIncomeAssDTO?.HouseElectricity.ToString() ?? string.Empty;
                                Education = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingIncomeAssDTO?.Education.ToString() ?? string.Empty;
                                telephone = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingIncomeAssDTO?.HouseTelephone.ToString() ?? string.Empty;
                                spOrSonSalary = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingIncomeAssDTO?.RelativesSalary.ToString() ?? string.Empty;
                                // Rental income is the last value read from the income-assessment
                                // object.
                                rentalIncome = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objManufacturingIncomeAssDTO?.RentalIncome.ToString() ?? string.Empty;
                            }
                            #endregion Financial Condition
                            #region Bussiness Parameters
                            // The business-scale object supplies four lists and two scalar values.
                            // If it is absent, those fields keep whatever values they had before
                            // this call.
                            if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objMaBusinessScaleDTO != null)
                            {
                                // The access after objMaBusinessScaleDTO has no null-conditional
                                // operator; it relies on the check just above. A list that is
                                // itself null is assigned as null.
                                lstSeasonilityDTOData = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objMaBusinessScaleDTO.lstMSeasonilityDTO;

                                // Sales, purchases and wages all come back as lists of the same
                                // bill type and are stored in three separate fields.
                                lstSalesBillsDTO = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objMaBusinessScaleDTO.lstMSalesDTO;

                                lstMPurchasesBillDTO = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objMaBusinessScaleDTO.lstMPurchasesDTO;

                                lstMwageDTO = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objMaBusinessScaleDTO.lstMWagesDTO;

                                // The years and size values become strings, just as the financial
                                // fields above do.
                                YrsInCurrentBiz = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objMaBusinessScaleDTO?.YrsInCurrentBiz.ToString() ?? string.Empty;
                                SizeOfBiz = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.objMaBusinessScaleDTO?.SizeOfBiz.ToString() ?? string.Empty;
                            }
                            // When the product list is absent, LstManufacturingProductDTO keeps
                            // its earlier value. The Guid loop below reads it either way.
                            if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.lstManufacturingProductDTO != null)
                            {
                                LstManufacturingProductDTO = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.lstManufacturingProductDTO;
                                // Only the ProductType of each product is projected here, which
                                // gives the names added to LstProdName.
                                IEnumerable<string> lstProdNames = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.lstManufacturingProductDTO?.Select(i => i.ProductType);
                                // Names are appended without clearing LstProdName first, so
                                // entries already present stay ahead of them.
                                foreach (string prod in lstProdNames)
                                {
                                    LstProdName.Add(prod);
                                }
                                // Flattens the raw materials of all products into one list by
                                // copying four fields into new objects. For example, products with
                                // 3 and 2 raw materials add 5 entries in product order. Edits to
                                // the copies do not reach the product's own lists.
                                for (int i = 0; i < objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.lstManufacturingProductDTO.Count; i++)
                                {
                                    // Each product's lstRawMaterialDTO is enumerated directly, so
                                    // every product reaching this loop must carry a non-null
                                    // raw-material list.
                                    foreach (RawMaterialProdDTO itemModel1 in objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.lstManufacturingProductDTO[i].lstRawMaterialDTO)
                                    {
                                        // A new RawMaterialProdDTO is built for each item. Only
                                        // rawMaterial, CostPerUnit, UnitsRequired and ProdName are
                                        // carried over; any other properties start with their
                                        // defaults.
                                        lstRawMaterialDTO.Add(new RawMaterialProdDTO
                                        {
                                            rawMaterial = itemModel1.rawMaterial,
                                            CostPerUnit = itemModel1.CostPerUnit,
                                            UnitsRequired = itemModel1.UnitsRequired,
                                            ProdName = itemModel1.ProdName,
                                        });
                                    }
                                }
                            }
                            // As with the products, the fixed-cost list is replaced only when the
                            // source has one.
                            if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.lstManufacturingFixedDTO != null)
                            {
                                lstManufacturingFixedDTO = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO?.lstManufacturingFixedDTO;
                            }

                            // From here on each row gets a new Guid, replacing any id it arrived
                            // with. The lists share their row objects with the incoming appraisal
                            // object, so these ids can be seen through that object too. The
                            // element types are classes; foreach would not allow property
                            // assignment on struct items.
                            if (lstRawMaterialDataDTO != null && lstRawMaterialDataDTO.Count > 0)
                            {
                                foreach (RawMaterialDataDTO itemModel1 in lstRawMaterialDataDTO)
                                {
                                    // The raw-material inventory uses the RawMaterialGuidId field.
                                    itemModel1.RawMaterialGuidId = Guid.NewGuid();
                                }
                            }
                            // The semi-finished and finished inventory lists each get ids in their
                            // own field, SemiFinishedGuidId and FinishedGuidId.
                            if (lstSemiFinishedDataDTO != null && lstSemiFinishedDataDTO.Count > 0)
                            {
                                foreach (SemiFinishedDataDTO itemModel1 in lstSemiFinishedDataDTO)
                                {
                                    itemModel1.SemiFinishedGuidId = Guid.NewGuid();
                                }
                            }
                            if (lstFinishedDataDTO != null && lstFinishedDataDTO.Count > 0)
                            {
                                foreach (FinishedDataDTO itemModel1 in lstFinishedDataDTO)
                                {
                                    itemModel1.FinishedGuidId = Guid.NewGuid();
                                }
                            }
                            // From here the checks test Count without a null test, so each of
                            // these lists must be non-null when this point is reached.
                            if (LstManufacturingProductDTO.Count > 0)
                            {
                                foreach (ManufacturingProductDTO itemModel1 in LstManufacturingProductDTO)
                                {
                                    // Products are identified by ManufacturingProductId.
                                    // Fixed-cost rows and seasonality rows both use UniqueId.
                                    itemModel1.ManufacturingProductId = Guid.NewGuid();
                                }
                            }
                            if (lstManufacturingFixedDTO.Count > 0)
                            {
                                foreach (ManufacturingFixedDTO itemModel1 in lstManufacturingFixedDTO)
                                {
                                    itemModel1.UniqueId = Guid.NewGuid();
                                }
                            }
                            if (lstSeasonilityDTOData.Count > 0)
                            {
                                foreach (MSeasonilityDTO itemModel1 in lstSeasonilityDTOData)
                                {
                                    itemModel1.UniqueId = Guid.NewGuid();
                                }
                            }
                            // Sales, purchase and wage rows share the MBillsDTO type, but each
                            // list writes a different id field. A row keeps only the id for the
                            // list it was processed in.
                            if (lstSalesBillsDTO.Count > 0)
                            {
                                foreach (MBillsDTO itemModel1 in lstSalesBillsDTO)
                                {
                                    itemModel1.SalesUniqueId = Guid.NewGuid();
                                }
                            }
                            if (lstMPurchasesBillDTO.Count > 0)
                            {
                                foreach (MBillsDTO itemModel1 in lstMPurchasesBillDTO)
                                {
                                    itemModel1.PurchaseUniqueId = Guid.NewGuid();
                                }
                            }
                            // Wage rows are the last list processed, and they get WageUniqueId.
                            if (lstMwageDTO.Count > 0)
                            {
                                foreach (MBillsDTO itemModel1 in lstMwageDTO)
                                {
                                    itemModel1.WageUniqueId = Guid.NewGuid();
                                }
                            }
                            #endregion Bussiness Parameters
                        }
                    }
                }
            }
        }
    }
}
