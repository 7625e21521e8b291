/*
 * Handles the button actions of a manufacturing appraisal screen built from overlay pop-ups, each
 * shown through IsBusinessInventorypageVisible plus a flag for that pop-up. Show methods dim the
 * background, raise one pop-up and put the buttons in add mode. Save methods parse the pop-up's
 * text fields into a new DTO with a fresh Guid, append it to one of the view model's collections,
 * hide the pop-up and clear the fields. Back methods only hide the pop-up.
 * SaveManufacturpageClicked then checks those collections, groups raw materials under their
 * products, builds one nested LeadDetailCAMVMDTO from every collected list and entered amount,
 * serializes it to JSON and sends it. A parse error in any Save method is caught and reported to
 * App Center Crashes with the method name, and the pop-up stays open.
 */
using System.Linq;

namespace CRMApp.ViewModels {
    public partial class ManufacturingViewModel : Prism.Mvvm.BindableBase, Prism.Navigation.INavigationAware, Prism.Navigation.INavigatedAware, Prism.Navigation.INavigatingAware {
        /// <summary>
        /// Adds one existing-loan record to lstManufacturingFixedDTO. That list is only sent when
        /// SaveManufacturpageClicked builds the final payload.
        /// </summary>
        private void SaveTypeofLoanPageClicked(object obj) {
            try {
                // The picker index is shifted by one to reach the enum, so index 0 becomes
                // enumLoanTypes value 1 and index 2 becomes 3. Each amount falls back to 0 when
                // null or empty. Text such as "12.5" or "abc" makes Convert.ToInt32 throw
                // FormatException, so nothing is added and the catch block runs.
                var objManufacturingFixedDTO = new CRMApp.Models.CRM.ManufacturingFixedDTO()
                {
                    UniqueId = System.Guid.NewGuid(),
                    LoanType = (CRMApp.Models.CRM.enumLoanTypes)(this.TypeOfLoanIndex + 1),
                    objManufacturingFixedTypesDTO = new CRMApp.Models.CRM.ManufacturingFixedTypesDTO()
                    {
                        EMI = !string.IsNullOrEmpty(this.LibEMI) ? System.Convert.ToInt32(this.LibEMI) : 0,
                        LoanAmount = !string.IsNullOrEmpty(this.LibLoanAmt) ? System.Convert.ToInt32(this.LibLoanAmt) : 0,
                        Tenure = !string.IsNullOrEmpty(this.LibTenure) ? System.Convert.ToInt32(this.LibTenure) : 0,
                        NoOfLeftEMI = !string.IsNullOrEmpty(this.LibNoofEMILeft) ? System.Convert.ToInt32(this.LibNoofEMILeft) : 0,
                        OutstandingAmount = !string.IsNullOrEmpty(this.LibOutStdAmt) ? System.Convert.ToInt32(this.LibOutStdAmt) : 0
                    }
                };
                this.lstManufacturingFixedDTO.Add(objManufacturingFixedDTO);
                // Fields are cleared only after the Add has succeeded, so on a parse error the
                // user keeps the typed values. Setting the index to -1 leaves the picker with no
                // selection for the next entry.
                this.TypeOfLoanIndex = -1;
                this.LibEMI = null;
                this.LibLoanAmt = null;
                this.LibTenure = null;
                this.LibNoofEMILeft = null;
                this.LibOutStdAmt = null;
                // Hides the shared overlay together with the loan pop-up and returns the buttons
                // to add/save mode.
                this.IsBusinessInventorypageVisible = false;
                this.ViewTypeOfLoanPage = false;
                this.IsAdd = true;
                this.IsEdit = false;
                this.IsSave = true;
                this.IsUpdate = false;
            }
            catch (System.Exception ex) {
                // Only the view model and method names go with the report, so it shows where the
                // failure happened but not which field held the bad text.
                System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>()
                {
                    {
                        "ManufacturingViewModel",
                        "SaveTypeofLoanPageClicked"
                    }
                };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, dictionary);
                this.IsLoading = false;
            }
        }

        /// <summary>
        /// Closes the loan pop-up without touching its fields. AddTypeofLoanPageClicked does not
        /// clear them either, so the typed values reappear the next time the pop-up opens.
        /// </summary>
        private void BackFrmTypeofLoanPageClicked(object obj) {
            this.ViewTypeOfLoanPage = false;
            this.IsBusinessInventorypageVisible = false;
        }

        /// <summary>
        /// Opens the loan pop-up over a black background at half opacity. It sets IsAdd and IsSave
        /// and turns off IsEdit and IsUpdate.
        /// </summary>
        private void AddTypeofLoanPageClicked(object obj) {
            this.BusinessInventoryBgColor = new Xamarin.Forms.Color(0D, 0D, 0D, 0.5D);
            this.ViewTypeOfLoanPage = true;
            this.IsBusinessInventorypageVisible = true;
            this.IsSavebtnVisible = true;
            this.IsUpdate = false;
            this.IsAdd = true;
            this.IsEdit = false;
            this.IsSave = true;
            this.IsUpdate = false;
        }

        /// <summary>
        /// Adds one raw-material row tied to the product chosen in ProdNameIndex.
        /// SaveManufacturpageClicked later attaches rows to products by comparing each row's
        /// ProdName with the product's ProductType.
        /// </summary>
        private void SaveProductNamePageClicked(object obj) {
            try {
                // ProdNameIndex holds the value stored as ProdName, not a position. When it is
                // null, DisplayError shows the message and the pop-up stays open with the other
                // fields intact.
                if (this.ProdNameIndex == null) {
                    this.DisplayError("Please select Product");
                    return;
                }

                // UnitsRequired and CostPerUnit go through Convert.ToInt32, so a cost such as
                // "7.50" throws and is reported instead of saved. Empty fields become 0.
                var objRawMaterialProdDTO = new CRMApp.Models.CRM.RawMaterialProdDTO()
                {
                    RawMaterialId = System.Guid.NewGuid(),
                    ProdName = this.ProdNameIndex,
                    rawMaterial = this.RawMaterial,
                    UnitsRequired = !string.IsNullOrEmpty(this.NoofUnitsReqd) ? System.Convert.ToInt32(this.NoofUnitsReqd) : 0,
                    CostPerUnit = !string.IsNullOrEmpty(this.CostPerUnit) ? System.Convert.ToInt32(this.CostPerUnit) : 0
                };
                this.lstRawMaterialDTO.Add(objRawMaterialProdDTO);
                this.ViewProductNamePage = false;
                this.IsBusinessInventorypageVisible = false;
                // RawMtrlDataDTOPtrIndex is cleared with the entry fields, so the next product
                // pop-up starts with nothing selected.
                this.RawMtrlDataDTOPtrIndex = null;
                this.ProdNameIndex = null;
                this.NoofUnitsReqd = null;
                this.CostPerUnit = null;
                this.RawMaterial = null;
            }
            catch (System.Exception ex) {
                System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>()
                {
                    {
                        "ManufacturingViewModel",
                        "SaveProductNamePageClicked"
                    }
                };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, dictionary);
                this.IsLoading = false;
            }
        }

        /// <summary>
        /// Hides the product-name pop-up and the overlay. The entry fields keep their values.
        /// </summary>
        private void BackFrmProductNamePageClicked(object obj) {
            this.ViewProductNamePage = false;
            this.IsBusinessInventorypageVisible = false;
        }

        /// <summary>
        /// Shows the per-product raw-material pop-up and hides the product, finished, semi-finished
        /// and raw-material pop-ups, so only this one is raised on the shared overlay.
        /// </summary>
        private void showProductNamePageClicked(object obj) {
            this.BusinessInventoryBgColor = new Xamarin.Forms.Color(0D, 0D, 0D, 0.5D);
            this.IsBusinessInventorypageVisible = true;
            this.ViewProductNamePage = true;
            this.ViewProductCreatePage = false;
            this.ViewFinishedpage = false;
            this.ViewSemiFinishedpage = false;
            this.ViewRowMaterialpage = false;
        }

        /// <summary>
        /// Validates the collected lists, builds the full manufacturing payload and posts it.
        /// IsLoading works as a re-entry guard, so a second tap while a save is running returns at
        /// once.
        /// </summary>
        private async void SaveManufacturpageClicked() {
            if (this.IsLoading)
                return;
            this.IsLoading = true;
            try {
                // At least one product raw-material row is required. Every early return clears
                // IsLoading first, so the guard does not block the next attempt.
                if (this.lstRawMaterialDTO.Count == 0) {
                    this.IsLoading = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Alert", "Please enter Product Details.", "ok");
                    return;
                }

                // Passes when either list has three or more bills. For example, 3 sales with 0
                // purchases passes, while 2 sales with 2 purchases is rejected.
                if (this.lstSalesBillsDTO.Count < 3 && this.lstMPurchasesBillDTO.Count < 3) {
                    this.IsLoading = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Alert", "Minimum 3 Bills required in Sales or Purchase.", "ok");
                    return;
                }

                // Each product gets a new collection holding the raw-material rows whose ProdName
                // equals its ProductType. This replaces the list reference set in
                // SaveProductCreateClicked. A row whose ProdName matches no product is attached to
                // none.
                if (this.LstManufacturingProductDTO != null) {
                    foreach (var itemParent in this.LstManufacturingProductDTO) {
                        itemParent.lstRawMaterialDTO = new System.Collections.ObjectModel.ObservableCollection<CRMApp.Models.CRM.RawMaterialProdDTO>();
                        foreach (var item in this.lstRawMaterialDTO.Where(i => i.ProdName == itemParent.ProductType)) {
                            itemParent.lstRawMaterialDTO.Add(item);
                        }
                    }
                }
                // Inventory lists, products, business scale with its bill lists, net worth, income
                // and expenses, and fixed loans all sit under objCAMManufacturingDTO. The
                // collections are assigned by reference, not copied. int.Parse and Convert.ToInt32
                // both give 0 here for empty text, but throw on non-numeric text, which sends
                // control to the catch block.
                var objLeadDetailServiceDTO = new CRMApp.Models.CRM.LeadDetailCAMVMDTO()
                {
                    LeadDetailId = this.EntityId,
                    TaskDataId = this.TaskDataId,
                    objLeadDetailCAMDataDTO = new CRMApp.Models.CRM.LeadDetailCAMDataDTO()
                    {
                        objCAMManufacturingDTO = new CRMApp.Models.CRM.CAMManufacturingDTO()
                        {
                            objManufacturingInventoryDTO = new CRMApp.Models.CRM.ManufacturingInventoryDTO()
                            {
                                lstRawMaterialDataDTO = this.lstRawMaterialDataDTO,
                                lstSemiFinishedDataDTO = this.lstSemiFinishedDataDTO,
                                lstFinishedDataDTO = this.lstFinishedDataDTO
                            },
                            lstManufacturingProductDTO = this.LstManufacturingProductDTO,
                            objMaBusinessScaleDTO = new CRMApp.Models.CRM.MaBusinessScaleDTO()
                            {
                                YrsInCurrentBiz = !string.IsNullOrEmpty(this.YrsInCurrentBiz) ? int.Parse(this.YrsInCurrentBiz) : 0,
                                SizeOfBiz = !string.IsNullOrEmpty(this.SizeOfBiz) ? int.Parse(this.SizeOfBiz) : 0,
                                lstMSeasonilityDTO = this.lstSeasonilityDTOData,
                                lstMSalesDTO = this.lstSalesBillsDTO,
                                lstMPurchasesDTO = this.lstMPurchasesBillDTO,
                                lstMWagesDTO = this.lstMwageDTO
                            },
                            objManufacturingNetworthDTO = new CRMApp.Models.CRM.ManufacturingNetworthDTO()
                            {
                                CashinHand = !string.IsNullOrEmpty(this.cashinHand) ? System.Convert.ToInt32(this.cashinHand) : 0,
                                CashatBank = !string.IsNullOrEmpty(this.cashatBank) ? System.Convert.ToInt32(this.cashatBank) : 0,
                                DepositsOrInsurance = !string.IsNullOrEmpty(this.depositsOrInsurance) ? System.Convert.ToInt32(this.depositsOrInsurance) : 0,
                                Chitfunddeposits = !string.IsNullOrEmpty(this.Chitfunddeposits) ? System.Convert.ToInt32(this.Chitfunddeposits) : 0,
                                LandOrBuildingOrHouse = !string.IsNullOrEmpty(this.landOrBuildingOrHouse) ? int.Parse(this.landOrBuildingOrHouse) : 0,
                                Machinery = !string.IsNullOrEmpty(this.machinery) ? int.Parse(this.machinery) : 0,
                                FurnitureandFixtures = !string.IsNullOrEmpty(this.furnitureandFixtures) ? int.Parse(this.furnitureandFixtures) : 0,
                                Vehicle = !string.IsNullOrEmpty(this.vehicle) ? int.Parse(this.vehicle) : 0,
                                Others = !string.IsNullOrEmpty(this.assestOthers) ? System.Convert.ToInt32(this.assestOthers) : 0
                            },
                            objManufacturingIncomeAssDTO = new CRMApp.Models.CRM.ManufacturingIncomeAssDTO()
                            {
                                Salary = !string.IsNullOrEmpty(this.Operatingsalary) ? System.Convert.ToInt32(this.Operatingsalary) : 0,
                                Rent = !string.IsNullOrEmpty(this.OperatingRent) ? System.Convert.ToInt32(this.OperatingRent) : 0,
                                Electricity = !string.IsNullOrEmpty(this.OperatingElectricity) ? System.Convert.ToInt32(this.OperatingElectricity) : 0,
                                Transportation = !string.IsNullOrEmpty(this.OperatingTransportation) ? System.Convert.ToInt32(this.OperatingTransportation) : 0,
                                Telephone = !string.IsNullOrEmpty(this.OperatingTelephone) ? System.Convert.ToInt32(this.OperatingTelephone) : 0,
                                OtherExpenses = !string.IsNullOrEmpty(this.OperatingOtherExp) ? System.Convert.ToInt32(this.OperatingOtherExp) : 0,
                                FoodandClothing = !string.IsNullOrEmpty(this.FoodAndClothing) ? System.Convert.ToInt32(this.FoodAndClothing) : 0,
                                HouseRent = !string.IsNullOrEmpty(this.rent) ? System.Convert.ToInt32(this.rent) : 0,
                                HouseElectricity = !string.IsNullOrEmpty(this.electricity) ? System.Convert.ToInt32(this.electricity) : 0,
                                Education = !string.IsNullOrEmpty(this.Education) ? System.Convert.ToInt32(this.Education) : 0,
                                HouseTelephone = !string.IsNullOrEmpty(this.telephone) ? System.Convert.ToInt32(this.telephone) : 0,
                                HouseOtherExpenses = !string.IsNullOrEmpty(this.otherExpenses) ? System.Convert.ToInt32(this.otherExpenses) : 0,
                                RelativesSalary = !string.IsNullOrEmpty(this.spOrSonSalary) ? System.Convert.ToInt32(this.spOrSonSalary) : 0,
                                RentalIncome = !string.IsNullOrEmpty(this.rentalIncome) ? System.Convert.ToInt32(this.rentalIncome) : 0
                            },
                            lstManufacturingFixedDTO = this.lstManufacturingFixedDTO
                        }
                    }
                };
                // Savings are added after construction because GetSavingDetailsServiceDTO is given
                // the finished object. It returns four rows, one for each saving type.
                objLeadDetailServiceDTO.objLeadDetailCAMDataDTO.objCAMManufacturingDTO.objManufacturingNetworthDTO.lstManufacturingSavingsDTO = this.GetSavingDetailsServiceDTO(objLeadDetailServiceDTO);
                // The whole object graph is serialized with Json.NET and handed to the service
                // call as one string.
                var result = await CRMApp.ServiceCalls.CRMCalls.SaveServiceSegmentData(Newtonsoft.Json.JsonConvert.SerializeObject(objLeadDetailServiceDTO));
                // A null result only clears IsLoading and shows nothing. Any other result goes
                // through Convert.ToBoolean: true shows a confirmation and navigates to MainPage,
                // false shows the generic retry message.
                if (result != null) {
                    this.IsLoading = false;
                    if (System.Convert.ToBoolean(result)) {
                        this.IsLoading = false;
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Information", "Manufacturing Segment details has been saved", "ok");
                        await this._navigationService.NavigateAsync("MainPage");
                        return;
                    }
                    else {
                        this.IsLoading = false;
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Information", "Oops!Something went wrong.Please try again later.", "ok");
                        return;
                    }
                }
                else
                    this.IsLoading = false;
            }
            catch (System.Exception ex) {
                // A parse failure in any payload field, or an exception from the service call,
                // ends up here. It is reported, the guard is cleared, and the user sees the same
                // retry message as for a false result.
                System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>()
                {
                    {
                        "ManufacturingViewModel",
                        "SaveManufacturpageClicked"
                    }
                };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, dictionary);
                this.IsLoading = false;
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Information", "Oops!Something went wrong.Please try again later.", "ok");
            }
        }

        /// <summary>
        /// Opens the wages pop-up with an empty amount and the current date. It clears IsSales so
        /// that pop-up is not raised alongside.
        /// </summary>
        private void showWagesPageClicked() {
            this.BusinessInventoryBgColor = new Xamarin.Forms.Color(0D, 0D, 0D, 0.5D);
            this.IsWages = true;
            this.IsBusinessInventorypageVisible = true;
            this.IsAdd = true;
            this.IsEdit = false;
            this.IsUpdate = false;
            this.IsSales = false;
            this.IsSave = true;
            this.WageBillAmt = null;
            this.Date = System.DateTime.Now;
        }

        /// <summary>
        /// Hides the wages pop-up and the overlay. The typed amount is cleared on the next open
        /// anyway.
        /// </summary>
        private void BackFrmWagesPageclicked(object obj) {
            this.IsWages = false;
            this.IsBusinessInventorypageVisible = false;
        }

        /// <summary>
        /// Stores the wage bill as an MBillsDTO with its id in WageUniqueId. The amount must be a
        /// whole number here, while sales and purchase amounts accept decimals.
        /// </summary>
        private void SaveWagesPageClicked() {
            try {
                var objMWagesDTO = new CRMApp.Models.CRM.MBillsDTO()
                {
                    WageUniqueId = System.Guid.NewGuid(),
                    BillDate = this.Date,
                    BillAmount = !string.IsNullOrEmpty(this.WageBillAmt) ? System.Convert.ToInt32(this.WageBillAmt) : 0
                };
                // Date is not reset after a wage save, unlike after sales and purchase saves.
                // showWagesPageClicked sets it to the current time on the next open.
                this.lstMwageDTO.Add(objMWagesDTO);
                this.IsBusinessInventorypageVisible = false;
                this.IsWages = false;
                this.WageBillAmt = null;
            }
            catch (System.Exception ex) {
                System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>()
                {
                    {
                        "ManufacturingViewModel",
                        "SaveWagesPageClicked"
                    }
                };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, dictionary);
                this.IsLoading = false;
            }
        }

        /// <summary>
        /// Hides the purchase pop-up and the overlay without clearing the amount.
        /// </summary>
        private void BackFrmPurchaseClicked(object obj) {
            this.IsPurchase = false;
            this.IsBusinessInventorypageVisible = false;
        }

        /// <summary>
        /// Purchase bills use the same MBillsDTO type as wages and sales and carry their id in
        /// PurchaseUniqueId. Convert.ToDecimal accepts "1250.50", and an empty field stores 0.
        /// </summary>
        private void SavePurchasesPageClicked() {
            try {
                var objMPurchasesBill = new CRMApp.Models.CRM.MBillsDTO()
                {
                    PurchaseUniqueId = System.Guid.NewGuid(),
                    BillDate = this.Date,
                    BillAmount = !string.IsNullOrEmpty(this.PurchasesBillAmt) ? System.Convert.ToDecimal(this.PurchasesBillAmt) : 0
                };
                // Each purchase bill counts toward the three-bill minimum checked in
                // SaveManufacturpageClicked. Date is set back to now so the next bill starts from
                // the current time.
                this.lstMPurchasesBillDTO.Add(objMPurchasesBill);
                this.ErrorMsgVisibleForManu = false;
                this.IsPurchase = false;
                this.IsBusinessInventorypageVisible = false;
                this.Date = System.DateTime.Now;
                this.PurchasesBillAmt = null;
            }
            catch (System.Exception ex) {
                System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>()
                {
                    {
                        "ManufacturingViewModel",
                        "SavePurchasesPageClicked"
                    }
                };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, dictionary);
                this.IsLoading = false;
            }
        }

        /// <summary>
        /// Opens the purchase pop-up with an empty amount and the current date. It turns off the
        /// sales and wages flags so only this entry is raised.
        /// </summary>
        private void ShowPurchasesPageClicked() {
            this.BusinessInventoryBgColor = new Xamarin.Forms.Color(0D, 0D, 0D, 0.5D);
            this.IsPurchase = true;
            this.IsAdd = true;
            this.IsEdit = false;
            this.IsSave = true;
            this.IsUpdate = false;
            this.IsSales = false;
            this.IsWages = false;
            this.IsBusinessInventorypageVisible = true;
            this.PurchasesBillAmt = null;
            this.Date = System.DateTime.Now;
        }

        /// <summary>
        /// Closes the sales pop-up. It also hides the seasonality pop-up, since both can be raised
        /// over the same overlay.
        /// </summary>
        private void BackFrmSalepageClicked() {
            this.ViewSeasonalitypage = false;
            this.IsBusinessInventorypageVisible = false;
            this.IsSales = false;
        }

        /// <summary>
        /// Adds a sales bill with its id in SalesUniqueId. The amount accepts decimals, and empty
        /// text stores 0.
        /// </summary>
        private void SaveSalesPageclicked() {
            try {
                var objSalesBills = new CRMApp.Models.CRM.MBillsDTO()
                {
                    SalesUniqueId = System.Guid.NewGuid(),
                    BillDate = this.Date,
                    BillAmount = !string.IsNullOrEmpty(this.SalesBillAmt) ? System.Convert.ToDecimal(this.SalesBillAmt) : 0
                };
                // Each sales bill counts toward the three-bill minimum. For example, the third
                // sales bill lets the final save go ahead even with no purchases.
                this.lstSalesBillsDTO.Add(objSalesBills);
                this.ErrorMsgVisibleForManu = false;
                this.IsBusinessInventorypageVisible = false;
                this.IsSales = false;
                this.Date = System.DateTime.Now;
                this.IsSave = true;
                this.IsAdd = true;
                this.IsEdit = false;
                this.IsUpdate = false;
                this.SalesBillAmt = null;
            }
            catch (System.Exception ex) {
                System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>()
                {
                    {
                        "ManufacturingViewModel",
                        "SaveSalesPageclicked"
                    }
                };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, dictionary);
                this.IsLoading = false;
            }
        }

        /// <summary>
        /// Opens the sales pop-up with an empty amount and the current date, and turns off the
        /// purchase and wages flags.
        /// </summary>
        private void ShowSalesDetailsPageClicked() {
            this.BusinessInventoryBgColor = new Xamarin.Forms.Color(0D, 0D, 0D, 0.5D);
            this.IsSales = true;
            this.IsAdd = true;
            this.IsEdit = false;
            this.IsSave = true;
            this.IsUpdate = false;
            this.IsPurchase = false;
            this.IsWages = false;
            this.IsBusinessInventorypageVisible = true;
            this.SalesBillAmt = null;
            this.Date = System.DateTime.Now;
        }

        /// <summary>
        /// Remembers the tapped seasonality row by its UniqueId, which SaveSeasonalityclicked uses
        /// to find the row again. The month checkboxes are not loaded from the row here.
        /// </summary>
        private void SeasonalityActionClicked(CRMApp.Models.CRM.MSeasonilityDTO objMSeasonilityDTO) {
            this.UniqueSeasonalityId = objMSeasonilityDTO.UniqueId;
            this.ViewSeasonalitypage = true;
            this.IsBusinessInventorypageVisible = true;
        }

        private void BackFrmSeasonalityClicked() {
            this.ViewSeasonalitypage = false;
            this.IsBusinessInventorypageVisible = false;
        }

        /// <summary>
        /// Copies the twelve month checkboxes onto the matching row, M1 for January through M12 for
        /// December, then resets every checkbox to false.
        /// </summary>
        private void SaveSeasonalityclicked() {
            try {
                // SingleOrDefault throws if two rows share the id. Control then goes to the catch
                // block and nothing is written to either row.
                var objSeason = this.lstSeasonilityDTOData.SingleOrDefault(x => x.UniqueId == this.UniqueSeasonalityId);
                if (objSeason != null) {
                    objSeason.M1 = this.janCheckboxValue;
                    objSeason.M2 = this.febCheckboxValue;
                    objSeason.M3 = this.marCheckboxValue;
                    objSeason.M4 = this.aprCheckboxValue;
                    objSeason.M5 = this.mayCheckboxValue;
                    objSeason.M6 = this.junCheckboxValue;
                    objSeason.M7 = this.julyCheckboxValue;
                    objSeason.M8 = this.augCheckboxValue;
                    objSeason.M9 = this.sepCheckboxValue;
                    objSeason.M10 = this.octCheckboxValue;
                    objSeason.M11 = this.novCheckboxValue;
                    objSeason.M12 = this.decCheckboxValue;
                }

                int Indx = this.lstSeasonilityDTOData.IndexOf(objSeason);
                this.lstSeasonilityDTOData[Indx] = objSeason;
                this.ViewSeasonalitypage = false;
                this.ErrorMsgVisibleForManu = false;
                this.IsBusinessInventorypageVisible = false;
                this.janCheckboxValue = false;
                this.febCheckboxValue = false;
                this.marCheckboxValue = false;
                this.aprCheckboxValue = false;
                this.mayCheckboxValue = false;
                this.junCheckboxValue = false;
                this.julyCheckboxValue = false;
                this.augCheckboxValue = false;
                this.sepCheckboxValue = false;
                this.octCheckboxValue = false;
                this.novCheckboxValue = false;
                this.decCheckboxValue = false;
            }
            catch (System.Exception ex) {
                System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>()
                {
                    {
                        "ManufacturingViewModel",
                        "SaveSeasonalityclicked"
                    }
                };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, dictionary);
                this.IsLoading = false;
            }
        }

        /// <summary>
        /// Shows a validation message and clears IsLoading. It closes no pop-up, so the user can
        /// correct the input in place.
        /// </summary>
        private void DisplayError(string msg) {
            this.ErrorVisible = true;
            this.ErrorMessage = msg;
            this.IsLoading = false;
        }

        /// <summary>
        /// Only a null ProductName is rejected, so an empty string passes. The name goes into
        /// LstProdName and, inside a new ManufacturingProductDTO, into LstManufacturingProductDTO.
        /// </summary>
        private void SaveProductCreateClicked() {
            try {
                if (this.ProductName == null) {
                    this.DisplayError("Please enter Product Name");
                    return;
                }

                // ProdQunt must be a whole number, while SalePricePerUnt accepts decimals, for
                // example "10" and "99.5". The lstRawMaterialDTO set here is the shared list
                // itself, and it is replaced for each product during the final save.
                var objManufacturingProdDTO = new CRMApp.Models.CRM.ManufacturingProductDTO()
                {
                    ManufacturingProductId = System.Guid.NewGuid(),
                    ProductType = this.ProductName,
                    ProdQunt = !string.IsNullOrEmpty(this.ProdQuantity) ? System.Convert.ToInt32(this.ProdQuantity) : 0,
                    SalePricePerUnt = !string.IsNullOrEmpty(this.SalePricePerUnt) ? System.Convert.ToDecimal(this.SalePricePerUnt) : 0,
                    lstRawMaterialDTO = this.lstRawMaterialDTO
                };
                // Product names are not checked for duplicates. Two products with the same name
                // would both receive the same raw-material rows when the final save groups them.
                this.LstProdName.Add(this.ProductName);
                this.LstManufacturingProductDTO.Add(objManufacturingProdDTO);
                this.ViewProductCreatePage = false;
                this.ErrorVisible = false;
                this.IsBusinessInventorypageVisible = false;
                this.ProductName = null;
                this.ProdQuantity = null;
                this.SalePricePerUnt = null;
            }
            catch (System.Exception ex) {
                System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>()
                {
                    {
                        "ManufacturingViewModel",
                        "SaveProductCreateClicked"
                    }
                };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, dictionary);
                this.IsLoading = false;
            }
        }

        /// <summary>
        /// Hides the product pop-up and the overlay. CreateProductClicked clears the fields on the
        /// next open.
        /// </summary>
        private void BackFrmProductClicked() {
            this.ViewProductCreatePage = false;
            this.IsBusinessInventorypageVisible = false;
        }

        /// <summary>
        /// Opens the product pop-up with cleared fields and hides the raw, semi-finished and
        /// finished pop-ups that share the overlay.
        /// </summary>
        private void CreateProductClicked() {
            this.BusinessInventoryBgColor = new Xamarin.Forms.Color(0D, 0D, 0D, 0.5D);
            this.ViewProductCreatePage = true;
            this.ViewRowMaterialpage = false;
            this.ViewSemiFinishedpage = false;
            this.ViewFinishedpage = false;
            this.IsBusinessInventorypageVisible = true;
            this.IsAdd = true;
            this.IsEdit = false;
            this.IsSave = true;
            this.IsUpdate = false;
            this.ProductName = null;
            this.ProdQuantity = null;
            this.SalePricePerUnt = null;
        }

        /// <summary>
        /// Only a null FinishedParticular is rejected. Quantity and Purchase go through
        /// Convert.ToInt32, so decimal text throws and is reported.
        /// </summary>
        private void SaveFinishedMaterailsClicked() {
            try {
                if (this.FinishedParticular == null) {
                    this.DisplayError("Please Enter Particular Type");
                    return;
                }

                var objFinishedDTO = new CRMApp.Models.CRM.FinishedDataDTO()
                {
                    FinishedGuidId = System.Guid.NewGuid(),
                    ParticularType = this.FinishedParticular,
                    Quantity = !string.IsNullOrEmpty(this.FinishedQuantity) ? System.Convert.ToInt32(this.FinishedQuantity) : 0,
                    Purchase = !string.IsNullOrEmpty(this.FinishedPurchase) ? System.Convert.ToInt32(this.FinishedPurchase) : 0
                };
                // Entries collect in lstFinishedDataDTO, which is sent under
                // objManufacturingInventoryDTO in the final save.
                this.lstFinishedDataDTO.Add(objFinishedDTO);
                this.ViewFinishedpage = false;
                this.ErrorMsgVisibleForManu = false;
                this.IsBusinessInventorypageVisible = false;
                this.FinishedParticular = null;
                this.FinishedQuantity = null;
                this.FinishedPurchase = null;
            }
            catch (System.Exception ex) {
                System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>()
                {
                    {
                        "ManufacturingViewModel",
                        "SaveFinishedMaterailsClicked"
                    }
                };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, dictionary);
                this.IsLoading = false;
            }
        }

        /// <summary>
        /// Hides the finished-goods pop-up and the overlay, keeping whatever was typed.
        /// </summary>
        private void BackfrmFinishedMaterailsClicked() {
            this.ViewFinishedpage = false;
            this.IsBusinessInventorypageVisible = false;
        }

        /// <summary>
        /// Unlike ShowRawMaterailsClicked, this neither clears the entry fields nor hides the other
        /// inventory pop-ups.
        /// </summary>
        private void ShowFinishedMaterailsClicked() {
            this.BusinessInventoryBgColor = new Xamarin.Forms.Color(0D, 0D, 0D, 0.5D);
            this.ViewFinishedpage = true;
            this.IsBusinessInventorypageVisible = true;
            this.IsAdd = true;
            this.IsSave = true;
            this.IsEdit = false;
            this.IsUpdate = false;
        }

        /// <summary>
        /// Works like the finished-goods save, except the new Guid is also kept in the
        /// SemiFinishedGuidId property. That property holds the most recently added id after the
        /// method returns.
        /// </summary>
        private void SaveSemiMaterailsClicked() {
            try {
                if (this.SemiParticular == null) {
                    this.DisplayError("Please Enter Particular");
                    return;
                }

                var objSemiFinishedDTO = new CRMApp.Models.CRM.SemiFinishedDataDTO();
                this.SemiFinishedGuidId = System.Guid.NewGuid();
                objSemiFinishedDTO.SemiFinishedGuidId = this.SemiFinishedGuidId;
                objSemiFinishedDTO.ParticularType = this.SemiParticular;
                objSemiFinishedDTO.Quantity = !string.IsNullOrEmpty(this.SemiQuantity) ? System.Convert.ToInt32(this.SemiQuantity) : 0;
                objSemiFinishedDTO.Purchase = !string.IsNullOrEmpty(this.SemiPurchase) ? System.Convert.ToInt32(this.SemiPurchase) : 0;
                this.lstSemiFinishedDataDTO.Add(objSemiFinishedDTO);
                this.ViewSemiFinishedpage = false;
                this.ErrorMsgVisibleForManu = false;
                this.IsBusinessInventorypageVisible = false;
                this.SemiParticular = null;
                this.SemiPurchase = null;
                this.SemiQuantity = null;
            }
            catch (System.Exception ex) {
                System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>()
                {
                    {
                        "ManufacturingViewModel",
                        "SaveSemiMaterailsClicked"
                    }
                };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, dictionary);
                this.IsLoading = false;
            }
        }

        /// <summary>
        /// Raises the semi-finished pop-up in add mode without clearing its fields or hiding the
        /// other inventory pop-ups.
        /// </summary>
        private void ShowSemiMaterailsClicked() {
            this.BusinessInventoryBgColor = new Xamarin.Forms.Color(0D, 0D, 0D, 0.5D);
            this.ViewSemiFinishedpage = true;
            this.IsBusinessInventorypageVisible = true;
            this.IsAdd = true;
            this.IsEdit = false;
            this.IsSave = true;
            this.IsUpdate = false;
        }

        /// <summary>
        /// Hides the semi-finished pop-up and the overlay.
        /// </summary>
        private void BackfrmSemiMaterailsClicked() {
            this.ViewSemiFinishedpage = false;
            this.IsBusinessInventorypageVisible = false;
        }

        /// <summary>
        /// Of the inventory saves, this is the only one that rejects an empty string as well as
        /// null for the particular.
        /// </summary>
        private void SaveRawMaterailsClicked() {
            try {
                if (string.IsNullOrEmpty(this.RawParticular)) {
                    this.DisplayError("Please Enter Particular");
                    return;
                }

                var objRawMaterialDTO = new CRMApp.Models.CRM.RawMaterialDataDTO();
                objRawMaterialDTO.RawMaterialGuidId = System.Guid.NewGuid();
                objRawMaterialDTO.ParticularType = this.RawParticular;
                objRawMaterialDTO.Quantity = !string.IsNullOrEmpty(this.RawQuantity) ? System.Convert.ToInt32(this.RawQuantity) : 0;
                objRawMaterialDTO.Purchase = !string.IsNullOrEmpty(this.RawPurchase) ? System.Convert.ToInt32(this.RawPurchase) : 0;
                this.lstRawMaterialDataDTO.Add(objRawMaterialDTO);
                // Clears both error flags and hides all three inventory pop-ups, not just the
                // raw-material one.
                this.ErrorMsgVisibleForManu = false;
                this.ViewRowMaterialpage = false;
                this.ViewFinishedpage = false;
                this.ViewSemiFinishedpage = false;
                this.ErrorVisible = false;
                this.IsBusinessInventorypageVisible = false;
                this.RawParticular = null;
                this.RawQuantity = null;
                this.RawPurchase = null;
            }
            catch (System.Exception ex) {
                System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>()
                {
                    {
                        "ManufacturingViewModel",
                        "SaveRawMaterailsClicked"
                    }
                };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, dictionary);
                this.IsLoading = false;
            }
        }

        /// <summary>
        /// Hides all three inventory pop-ups together, matching how the raw-material save closes
        /// them.
        /// </summary>
        private void BackfrmRawMaterailsClicked() {
            this.ViewFinishedpage = false;
            this.ViewRowMaterialpage = false;
            this.ViewSemiFinishedpage = false;
            this.IsBusinessInventorypageVisible = false;
        }

        /// <summary>
        /// Opens the raw-material pop-up with cleared fields and hides the finished and
        /// semi-finished pop-ups.
        /// </summary>
        private void ShowRawMaterailsClicked() {
            this.BusinessInventoryBgColor = new Xamarin.Forms.Color(0D, 0D, 0D, 0.5D);
            this.ViewRowMaterialpage = true;
            this.ViewFinishedpage = false;
            this.ViewSemiFinishedpage = false;
            this.IsBusinessInventorypageVisible = true;
            this.IsAdd = true;
            this.IsEdit = false;
            this.IsSave = true;
            this.IsUpdate = false;
            this.RawParticular = null;
            this.RawQuantity = null;
            this.RawPurchase = null;
        }

        /// <summary>
        /// Builds the four saving rows, RD, FD, Insurance and Anyother, in that order, with empty
        /// fields becoming 0. FD sets only Amount, so its EMI keeps the DTO's default. Non-numeric
        /// text makes int.Parse throw, and the caller's catch block handles it.
        /// </summary>
        private System.Collections.Generic.List<CRMApp.Models.CRM.ManufacturingSavingsDTO> GetSavingDetailsServiceDTO(CRMApp.Models.CRM.LeadDetailCAMVMDTO objLeadDetailCAMVMDTO) {
            return new System.Collections.Generic.List<CRMApp.Models.CRM.ManufacturingSavingsDTO>() {
                new CRMApp.Models.CRM.ManufacturingSavingsDTO() {
                    SavingDetailTypes = CRMApp.Models.CRM.enumSavingDetailTypes.RD,
                    EMI = !string.IsNullOrEmpty(this.rdEMI) ? int.Parse(this.rdEMI) : 0,
                    Amount = !string.IsNullOrEmpty(this.RdAmount) ? int.Parse(this.RdAmount) : 0
                },
                new CRMApp.Models.CRM.ManufacturingSavingsDTO() {
                    SavingDetailTypes = CRMApp.Models.CRM.enumSavingDetailTypes.FD,
                    Amount = !string.IsNullOrEmpty(this.fdAmount) ? int.Parse(this.fdAmount) : 0
                },
                new CRMApp.Models.CRM.ManufacturingSavingsDTO() {
                    SavingDetailTypes = CRMApp.Models.CRM.enumSavingDetailTypes.Insurance,
                    Amount = !string.IsNullOrEmpty(this.InsuranceAmount) ? int.Parse(this.InsuranceAmount) : 0,
                    EMI = !string.IsNullOrEmpty(this.InsuranceEMI) ? int.Parse(this.InsuranceEMI) : 0
                },
                new CRMApp.Models.CRM.ManufacturingSavingsDTO() {
                    SavingDetailTypes = CRMApp.Models.CRM.enumSavingDetailTypes.Anyother,
                    Amount = !string.IsNullOrEmpty(this.AnyotherAmount) ? int.Parse(this.AnyotherAmount) : 0,
                    EMI = !string.IsNullOrEmpty(this.AnyotherEMI) ? int.Parse(this.AnyotherEMI) : 0
                }
            };
        }

        /// <summary>
        /// Prism navigation hooks. Both are empty, so leaving or reaching the page changes no state
        /// in this part of the class.
        /// </summary>
        public void OnNavigatedFrom(Prism.Navigation.INavigationParameters parameters) {}

        public void OnNavigatedTo(Prism.Navigation.INavigationParameters parameters) {}
    }
}
