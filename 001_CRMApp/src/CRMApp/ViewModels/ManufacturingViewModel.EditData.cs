/*
 * Backs the edit, update and delete actions of a manufacturing data-entry screen: seasonality
 * months, raw materials, semi-finished and finished items, wage, purchase and sales bills, and
 * loan liabilities. Each Edit method copies one list item into the bound form properties,
 * remembers that item's id, opens the shared overlay and sets the mode flags to update. The
 * matching Update method finds the item again by the remembered id, parses the form strings back
 * into it, closes the overlay and clears the form. Delete methods ask for confirmation and then
 * remove the item from its list. Every Edit/Update pair therefore shares state through those id
 * and form properties, so an Update is only meaningful after its Edit has run.
 */
using CRMApp.Models.CRM;
using Microcharts;
using Microsoft.AppCenter.Crashes;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.XamarinForms.Common;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
	public partial class ManufacturingViewModel : BindableBase, INavigationAware
	{
        #region SeasonilityType
        /// <summary>
        /// Loads a seasonality record into the form and opens the seasonality panel; unlike the
        /// other edit methods, it does not store anything to search for later, only the record's
        /// UniqueId.
        /// </summary>
        private void EditSeasonalityData(MSeasonilityDTO objMSeasonilityDTO)
        {
            try
            {
                // The enum is stored as its numeric value, so a bound selector works on the
                // integer rather than the enum type.
                this.SeasonalityValue = (int)objMSeasonilityDTO.SeasonilityType;
                this.UniqueSeasonalityId = objMSeasonilityDTO.UniqueId;

                // Month flags map in calendar order: M1 is January, M2 February, through M12 for
                // December.
                this.janCheckboxValue = objMSeasonilityDTO.M1;
               
                this.febCheckboxValue = objMSeasonilityDTO.M2;
                
                this.marCheckboxValue = objMSeasonilityDTO.M3;
                
                this.aprCheckboxValue = objMSeasonilityDTO.M4;
               
                this.mayCheckboxValue = objMSeasonilityDTO.M5;
                
                this.junCheckboxValue = objMSeasonilityDTO.M6;
                
                this.julyCheckboxValue = objMSeasonilityDTO.M7;
                
                this.augCheckboxValue = objMSeasonilityDTO.M8;
               
                this.sepCheckboxValue = objMSeasonilityDTO.M9;
                
                this.octCheckboxValue = objMSeasonilityDTO.M10;
                
                this.novCheckboxValue = objMSeasonilityDTO.M11;
                
                this.decCheckboxValue = objMSeasonilityDTO.M12;

                // Here all four mode flags end up false and the save button is shown, while the
                // other edit methods switch to update mode instead.
                this.ViewSeasonalitypage = true;
                this.IsBusinessInventorypageVisible = true;
                this.IsSavebtnVisible = true;
                this.IsAdd = false;
                this.IsEdit = false;
                this.IsSave = false;
                this.IsUpdate = false;

                // Clearing the bill kinds and the other panels below leaves the seasonality panel
                // as the only section shown in the overlay.
                this.IsSales = false;
                this.IsWages = false;
                this.IsPurchase = false;

                ViewProductCreatePage = false;
                ViewFinishedpage = false;
                ViewSemiFinishedpage = false;
                ViewFinishedpage = false;
                ViewRowMaterialpage = false;
            }
            catch (Exception ex)
            {
                // Every catch block in this file follows the same pattern: it sends the exception
                // to App Center with one property naming the class and method, and clears
                // IsLoading; the form and overlay stay as they were when the exception was thrown.
                Dictionary<String, String> properties = new Dictionary<String, String> { { "ManufacturingViewModel", "EditSeasonalityData" } };
                Crashes.TrackError(ex, properties);
                this.IsLoading = false;
            }
        }
        #endregion

        #region RawMaterailPageData
        /// <summary>
        /// Refuses to delete a raw material that a product still uses, and otherwise deletes it
        /// after a Yes/No prompt; this method has no try/catch of its own.
        /// </summary>
        private async void DeleteRawMaterailsData(RawMaterialDataDTO objRawMaterialDataDTO)
        {
            var RawParticular = objRawMaterialDataDTO.ParticularType;
            // A product references the material when its rawMaterial equals this ParticularType;
            // for example, two products using "Steel" give a count of 2, so the delete is blocked
            // until both are removed.
            var TempListManufacturingList = lstRawMaterialDTO.Where(i => i.rawMaterial == RawParticular).Count();

            if (TempListManufacturingList > 0)
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Please First Delete Product from Product Details list", "Ok");
            }
            else
            {
                // DisplayAlert returns true only for the "Yes" button; the removal then expects
                // the argument to be an element of lstRawMaterialDataDTO, since its position comes
                // from IndexOf.
                var answer = await Application.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this item?", "Yes", "No");
                if (answer == true)
                {
                    var index = this.lstRawMaterialDataDTO.IndexOf(objRawMaterialDataDTO);
                    this.lstRawMaterialDataDTO.RemoveAt(index);
                }
            }
        }
        /// <summary>
        /// Loads a raw material into the form, but opens the overlay only if no product uses that
        /// material; otherwise it shows the same alert that blocks deletion.
        /// </summary>
        private async void EditRawMaterailsData(RawMaterialDataDTO objRawMaterialDataDTO)
        {
            try
            {
                if (objRawMaterialDataDTO != null)
                {
                    this.RawMaterialGuidId = objRawMaterialDataDTO.RawMaterialGuidId;
                    this.RawParticular = objRawMaterialDataDTO.ParticularType;
                    this.RawPurchase = objRawMaterialDataDTO.Purchase.ToString();
                    this.RawQuantity = objRawMaterialDataDTO.Quantity.ToString();
                }

                // The check reads the RawParticular property rather than the argument, so with a
                // null argument it tests whatever material was last loaded into the form.
                var TempListManufacturingList = lstRawMaterialDTO.Where(i => i.rawMaterial == RawParticular).Count();

                if (TempListManufacturingList > 0)
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Please First Delete Product from Product Details list", "Ok");
                }
                else
                {
                    // Xamarin.Forms Color takes red, green, blue and alpha as 0 to 1 values, so
                    // this is black at half opacity behind the overlay.
                    this.BusinessInventoryBgColor = new Color(0, 0, 0, 0.5);
                    this.ViewRowMaterialpage = true;
                    this.ViewSemiFinishedpage = false;
                    this.IsBusinessInventorypageVisible = true;
                    this.IsUpdate = true;
                    this.IsEdit = true;
                    this.IsSave = false;
                    this.IsAdd = false;

                    ViewFinishedpage = false;
                }
            }
            catch (Exception ex)
            {
                Dictionary<String, String> properties = new Dictionary<String, String> { { "ManufacturingViewModel", "EditRawMaterailsData" } };
                Crashes.TrackError(ex, properties);
                this.IsLoading = false;
            }
        }
        /// <summary>
        /// Writes the form values back into the raw material whose RawMaterialGuidId was stored by
        /// EditRawMaterailsData, then closes the overlay and empties the form.
        /// </summary>
        private void UpdateRawMaterailsData(object obj)
        {
            try
            {
                string ProductKey = string.Empty;

                // SingleOrDefault returns null when no item has the id and throws when more than
                // one does; the throw lands in the catch below.
                var lst = this.lstRawMaterialDataDTO.SingleOrDefault(i => i.RawMaterialGuidId == RawMaterialGuidId);
                if (lst != null)
                {
                    var particular = lst.ParticularType;
                    lst.ParticularType = RawParticular;
                    // Empty or null text becomes 0; "12" becomes 12, while "12.5" or "abc" makes
                    // Convert.ToInt32 throw, so the overlay stays open with the typed text.
                    lst.Purchase = !string.IsNullOrEmpty(RawPurchase) ? Convert.ToInt32(RawPurchase) : 0;
                    lst.Quantity = !string.IsNullOrEmpty(RawQuantity) ? Convert.ToInt32(RawQuantity) : 0;
                }

                // With no match, lst is null and IndexOf gives -1, so the indexer throws and the
                // catch runs before the overlay is closed; otherwise the same object is stored
                // back at its own index.
                int index = this.lstRawMaterialDataDTO.IndexOf(lst);
                this.lstRawMaterialDataDTO[index] = lst;
                this.IsBusinessInventorypageVisible = false;
                this.ViewRowMaterialpage = false;
                this.IsAdd = false;
                this.IsEdit = true;
                this.IsUpdate = true;
                this.IsSave = false;

                // Clearing the form strings means the next Edit or add starts from empty fields.
                RawParticular = null;
                RawPurchase = null;
                RawQuantity = null;

                ViewFinishedpage = false;
            }
            catch (Exception ex)
            {
                Dictionary<String, String> properties = new Dictionary<String, String> { { "ManufacturingViewModel", "UpdateRawMaterailsData" } };
                Crashes.TrackError(ex, properties);
                this.IsLoading = false;
            }
        }
        #endregion

        #region SemiFinishedMaterailPage
        /// <summary>
        /// Deletes a semi-finished item after a Yes/No prompt, with no dependency check; the
        /// argument must be in lstSemiFinishedDataDTO.
        /// </summary>
        private async void DeleteSemiFinishedProductData(SemiFinishedDataDTO objSemiFinishedDataDTO)
        {
            var answer = await Application.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this item?", "Yes", "No");
            if (answer == true)
            {
                var index = this.lstSemiFinishedDataDTO.IndexOf(objSemiFinishedDataDTO);
                this.lstSemiFinishedDataDTO.RemoveAt(index);
            }
        }

        /// <summary>
        /// Writes the form back into the semi-finished item whose SemiFinishedGuidId was stored by
        /// EditSemiFinishedPageData, using the same lookup, parsing and failure rules as
        /// UpdateRawMaterailsData.
        /// </summary>
        private void UpdateSemiFinishedMaterailData(object obj)
        {
            try
            {
                var lst = this.lstSemiFinishedDataDTO.SingleOrDefault(x => x.SemiFinishedGuidId == SemiFinishedGuidId);
                if (lst != null)
                {
                    lst.ParticularType = SemiParticular;
                    // Purchase and quantity parse as whole numbers; an empty field stores 0.
                    lst.Purchase = !string.IsNullOrEmpty(SemiPurchase) ? Convert.ToInt32(SemiPurchase) : 0;
                    lst.Quantity = !string.IsNullOrEmpty(SemiQuantity) ? Convert.ToInt32(SemiQuantity) : 0;

                }
                int index = this.lstSemiFinishedDataDTO.IndexOf(lst);
                this.lstSemiFinishedDataDTO[index] = lst;
                this.IsBusinessInventorypageVisible = false;

                // All three material panels are hidden, so the overlay closes whichever of them
                // was open.
                ViewSemiFinishedpage = false;
                ViewFinishedpage = false;
                ViewRowMaterialpage = false;

                IsAdd = false;
                IsEdit = true;
                IsUpdate = true;
                IsSave = false;
                //Label
                SemiParticular = null;
                SemiPurchase = null;
                SemiQuantity = null;
            }
            catch (Exception ex)
            {
                Dictionary<String, String> properties = new Dictionary<String, String> { { "ManufacturingViewModel", "UpdateSemiFinishedMaterailData" } };
                Crashes.TrackError(ex, properties);
                this.IsLoading = false;
            }
        }

        /// <summary>
        /// Loads a semi-finished item into the form and opens its panel in update mode; with a null
        /// argument it opens the panel with whatever values the form already held.
        /// </summary>
        private void EditSemiFinishedPageData(SemiFinishedDataDTO objSemiFinishedDataDTO)
        {
            try
            {
                if (objSemiFinishedDataDTO != null)
                {
                    this.SemiFinishedGuidId = objSemiFinishedDataDTO.SemiFinishedGuidId;
                    this.SemiParticular = objSemiFinishedDataDTO.ParticularType;
                    var quantity = objSemiFinishedDataDTO.Quantity;
                    this.SemiQuantity = objSemiFinishedDataDTO.Quantity.ToString();
                    var purchase = objSemiFinishedDataDTO.Purchase;
                    this.SemiPurchase = objSemiFinishedDataDTO.Purchase.ToString();
                }
                // Unlike the raw material edit, no product dependency is checked before the panel
                // opens.
                this.BusinessInventoryBgColor = new Color(0, 0, 0, 0.5);
                this.IsBusinessInventorypageVisible = true;
                this.ViewSemiFinishedpage = true;
                this.IsAdd = false;
                this.IsEdit = true;
                this.IsUpdate = true;
                this.IsSave = false;
            }
            catch (Exception ex)
            {
                Dictionary<String, String> properties = new Dictionary<String, String> { { "ManufacturingViewModel", "EditSemiFinishedPageData" } };
                Crashes.TrackError(ex, properties);
                this.IsLoading = false;
            }
        }
        #endregion

        #region FinishedMaterailPage
        /// <summary>
        /// Deletes a finished item after a Yes/No prompt; the argument must be in
        /// lstFinishedDataDTO.
        /// </summary>
        private async void DeleteFinishedProductData(FinishedDataDTO objFinishedDataDTO)
        {
            var answer = await Application.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this item?", "Yes", "No");

            if (answer == true)
            {
                var index = this.lstFinishedDataDTO.IndexOf(objFinishedDataDTO);
                lstFinishedDataDTO.RemoveAt(index);
            }

        }

        /// <summary>
        /// Writes the form back into the finished item whose FinishedGuidId was stored by
        /// EditFinishedPageDate, with the same lookup and parsing rules as the other material
        /// updates.
        /// </summary>
        private void UpdateFinishedMaterailData()
        {
            try
            {
                var lst = this.lstFinishedDataDTO.SingleOrDefault(x => x.FinishedGuidId == FinishedGuidId);
                if (lst != null)
                {
                    lst.ParticularType = FinishedParticular;
                    // Quantity is parsed before Purchase, so a bad quantity throws before the
                    // purchase value is touched.
                    lst.Quantity = !string.IsNullOrEmpty(FinishedQuantity) ? Convert.ToInt32(FinishedQuantity) : 0;
                    lst.Purchase = !string.IsNullOrEmpty(FinishedPurchase) ? Convert.ToInt32(FinishedPurchase) : 0;
                }
                int index = this.lstFinishedDataDTO.IndexOf(lst);
                this.lstFinishedDataDTO[index] = lst;
                this.IsBusinessInventorypageVisible = false;

                // After these assignments the flags stand at IsUpdate and IsEdit true, IsAdd and
                // IsSave false.
                ViewFinishedpage = false;
                this.IsEdit = false;
                this.IsAdd = false;
                this.IsSave = false;
                this.IsUpdate = true;
                IsAdd = false;
                IsEdit = true;
                //Label
                FinishedParticular = null;
                FinishedQuantity = null;
                PurchasesBillAmt = null;
            }
            catch (Exception ex)
            {
                Dictionary<String, String> properties = new Dictionary<String, String> { { "ManufacturingViewModel", "UpdateFinishedMaterailData" } };
                Crashes.TrackError(ex, properties);
                this.IsLoading = false;
            }
        }

        /// <summary>
        /// Loads a finished item into the form and opens the finished panel; the flags end with
        /// IsEdit and IsUpdate true.
        /// </summary>
        private void EditFinishedPageDate(FinishedDataDTO objFinishedDataDTO)
        {
            try
            {
                if (objFinishedDataDTO != null)
                {
                    this.FinishedGuidId = objFinishedDataDTO.FinishedGuidId;

                    this.FinishedParticular = objFinishedDataDTO.ParticularType;
                    var quantity = objFinishedDataDTO.Quantity;
                    this.FinishedQuantity = objFinishedDataDTO.Quantity.ToString();
                    var purchase = objFinishedDataDTO.Purchase;
                    this.FinishedPurchase = objFinishedDataDTO.Purchase.ToString();
                }
                this.BusinessInventoryBgColor = new Color(0, 0, 0, 0.5);
                this.IsBusinessInventorypageVisible = true;
                this.ViewFinishedpage = true;

                this.IsEdit = false;
                this.IsAdd = false;
                this.IsSave = false;
                this.IsUpdate = true;
                IsAdd = false;
                IsEdit = true;
            }
            catch (Exception ex)
            {
                Dictionary<String, String> properties = new Dictionary<String, String> { { "ManufacturingViewModel", "EditFinishedPageDate" } };
                Crashes.TrackError(ex, properties);
                this.IsLoading = false;
            }
        }
        #endregion

        #region WagePageData 
        /// <summary>
        /// Deletes a wage bill after a Yes/No prompt; the argument must be in lstMwageDTO.
        /// </summary>
        private async void DeleteWagesData(MBillsDTO objMBillsDTO)
        {
            var answer = await Application.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this item?", "Yes", "No");
            if (answer == true)
            {
                var index = this.lstMwageDTO.IndexOf(objMBillsDTO);
                lstMwageDTO.RemoveAt(index);
            }
        }

        /// <summary>
        /// Writes the amount and date back into the wage bill whose WageUniqueId was stored by
        /// EditWagesData, then closes the overlay.
        /// </summary>
        private void UpdateWagesClicked()
        {
            try
            {
                var lst = this.lstMwageDTO.SingleOrDefault(x => x.WageUniqueId == WageUniqueId);
                if (lst != null)
                {
                    // The amount is parsed as a whole number, so "1500" stores 1500 and "1500.50"
                    // throws into the catch; the date comes from the shared Date property that the
                    // edit loaded.
                    lst.BillAmount = !string.IsNullOrEmpty(WageBillAmt) ? Convert.ToInt32(WageBillAmt) : 0;
                    lst.BillDate = Date;
                }
                int index = this.lstMwageDTO.IndexOf(lst);
                this.lstMwageDTO[index] = lst;
                this.IsBusinessInventorypageVisible = false;

                IsSales = false;
                IsPurchase = false;
                IsWages = false;

                IsSave = false;
                IsUpdate = true;
                IsAdd = false;
                IsEdit = true;

                //Clear Label
                SalesBillAmt = null;
                // Date is reset to today, so the next bill form opens on the current date.
                Date = DateTime.Today;
            }
            catch (Exception ex)
            {
                Dictionary<String, String> properties = new Dictionary<String, String> { { "ManufacturingViewModel", "UpdateWagesClicked" } };
                Crashes.TrackError(ex, properties);
                this.IsLoading = false;
            }
        }

        /// <summary>
        /// Loads a wage bill into the form and shows only the wage section of the overlay in update
        /// mode.
        /// </summary>
        void EditWagesData(MBillsDTO objMBillsDTO)
        {
            try
            {
                if (objMBillsDTO != null)
                {
                    WageUniqueId = objMBillsDTO.WageUniqueId;
                    var billAmount = objMBillsDTO.BillAmount;
                    WageBillAmt = objMBillsDTO.BillAmount.ToString();
                    Date = objMBillsDTO.BillDate;
                }
                this.BusinessInventoryBgColor = new Color(0, 0, 0, 0.5);
                this.IsBusinessInventorypageVisible = true;
                IsSales = false;
                IsPurchase = false;
                // IsWages is the only bill kind set true, which selects the wage form over the
                // sales and purchase forms.
                IsWages = true;
                IsSave = false;
                IsUpdate = true;
                IsAdd = false;
                IsEdit = true;

                // Clearing every material and product panel keeps them from showing alongside the
                // bill form.
                ViewProductCreatePage = false;
                ViewFinishedpage = false;
                ViewSemiFinishedpage = false;
                ViewFinishedpage = false;
                ViewRowMaterialpage = false;
            }
            catch (Exception ex)
            {
                Dictionary<String, String> properties = new Dictionary<String, String> { { "ManufacturingViewModel", "EditWagesData" } };
                Crashes.TrackError(ex, properties);
                this.IsLoading = false;
            }
        }
        #endregion

        #region PurchasePageData 
        /// <summary>
        /// Writes the amount and date back into the purchase bill whose PurchaseUniqueId was stored
        /// by EditPurchaseDate, then closes the overlay.
        /// </summary>
        private void UpdatePurchaseClicked()
        {
            try
            {
                var lst = this.lstMPurchasesBillDTO.SingleOrDefault(x => x.PurchaseUniqueId == PurchaseUniqueId);
                if (lst != null)
                {
                    // The purchase amount parses as a whole number; an empty field stores 0 and
                    // text such as "99.9" throws into the catch.
                    lst.BillAmount = !string.IsNullOrEmpty(PurchasesBillAmt) ? Convert.ToInt32(PurchasesBillAmt) : 0;
                    lst.BillDate = Date;
                }
                int index = this.lstMPurchasesBillDTO.IndexOf(lst);
                this.lstMPurchasesBillDTO[index] = lst;
                this.IsBusinessInventorypageVisible = false;

                IsSales = false;
                IsPurchase = false;
                IsSave = false;
                IsUpdate = true;
                IsAdd = false;
                IsEdit = true;

                //Clear Label
                SalesBillAmt = null;
                // Date returns to today for the next bill entry.
                Date = DateTime.Today;
            }
            catch (Exception ex)
            {
                Dictionary<String, String> properties = new Dictionary<String, String> { { "ManufacturingViewModel", "UpdatePurchaseClicked" } };
                Crashes.TrackError(ex, properties);
                this.IsLoading = false;
            }
        }

        /// <summary>
        /// Deletes a purchase bill after a Yes/No prompt; the argument must be in
        /// lstMPurchasesBillDTO.
        /// </summary>
        private async void DeletePurchaseDate(MBillsDTO objMBillsDTO)
        {
            var answer = await Application.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this item?", "Yes", "No");
            if (answer == true)
            {
                var index = this.lstMPurchasesBillDTO.IndexOf(objMBillsDTO);
                this.lstMPurchasesBillDTO.RemoveAt(index);
            }
        }

        /// <summary>
        /// Loads a purchase bill into the form and opens the purchase section of the overlay in
        /// update mode.
        /// </summary>
        private void EditPurchaseDate(MBillsDTO objMBillsDTO)
        {
            try
            {
                if (objMBillsDTO != null)
                {
                    PurchaseUniqueId = objMBillsDTO.PurchaseUniqueId;
                    var billAmount = objMBillsDTO.BillAmount;
                    PurchasesBillAmt = objMBillsDTO.BillAmount.ToString();
                    Date = objMBillsDTO.BillDate;
                }
                this.BusinessInventoryBgColor = new Color(0, 0, 0, 0.5);
                this.IsBusinessInventorypageVisible = true;

                IsSales = false;
                // IsPurchase is the only bill kind set true here, which picks the purchase form.
                IsPurchase = true;
                IsSave = false;
                IsUpdate = true;
                IsAdd = false;
                IsEdit = true;

                ViewProductCreatePage = false;
                ViewFinishedpage = false;
                ViewSemiFinishedpage = false;
                ViewFinishedpage = false;
                ViewRowMaterialpage = false;
            }
            catch (Exception ex)
            {
                Dictionary<String, String> properties = new Dictionary<String, String> { { "ManufacturingViewModel", "EditPurchaseDate" } };
                Crashes.TrackError(ex, properties);
                this.IsLoading = false;
            }
        }
        #endregion

        #region SalesPageData 
        /// <summary>
        /// Writes the amount and date back into the sales bill whose SalesUniqueId was stored by
        /// EditSalesPageClicked, then closes the overlay and hides every panel.
        /// </summary>
        private void UpdateSalesPageDate()
        {
            try
            {
                var lst = this.lstSalesBillsDTO.SingleOrDefault(x => x.SalesUniqueId == SalesUniqueId);
                if (lst != null)
                {
                    // Sales amounts go through Convert.ToDecimal using the current culture, so
                    // "1250.75" keeps its fraction as 1250.75, unlike the whole-number parsing
                    // used for wages and purchases.
                    lst.BillAmount = !string.IsNullOrEmpty(SalesBillAmt) ? ((Convert.ToDecimal(SalesBillAmt))) : 0;
                    lst.BillDate = Date;
                }
                // A missing id leaves lst null, IndexOf returns -1 and the indexer throws, sending
                // control to the catch with the overlay still open.
                int index = this.lstSalesBillsDTO.IndexOf(lst);
                this.lstSalesBillsDTO[index] = lst;
                this.IsBusinessInventorypageVisible = false;



                IsSales = false;
                IsPurchase = false;
                IsSave = false;
                IsUpdate = true;
                IsAdd = false;
                IsEdit = true;

                //Clear Label
                SalesBillAmt = null;
                // Clearing the amount and resetting Date to today prepares the form for the next
                // sales entry.
                Date = DateTime.Today;

                ViewProductCreatePage = false;
                ViewFinishedpage = false;
                ViewSemiFinishedpage = false;
                ViewFinishedpage = false;
                ViewRowMaterialpage = false;

            }
            catch (Exception ex)
            {
                Dictionary<String, String> properties = new Dictionary<String, String> { { "ManufacturingViewModel", "UpdateSalesPageDate" } };
                Crashes.TrackError(ex, properties);
                this.IsLoading = false;
            }
        }
        /// <summary>
        /// Deletes a sales bill after a Yes/No prompt; the argument must be in lstSalesBillsDTO.
        /// </summary>
        private async void DeleteSalesClicked(MBillsDTO objMBillsDTO)
        {
            var answer = await Application.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this item?", "Yes", "No");
            if (answer == true)
            {
                var index = this.lstSalesBillsDTO.IndexOf(objMBillsDTO);
                lstSalesBillsDTO.RemoveAt(index);
            }
        }

        /// <summary>
        /// Loads a sales bill into the form and opens the sales section of the overlay in update
        /// mode.
        /// </summary>
        private void EditSalesPageClicked(MBillsDTO objMBillsDTO)
        {
            try
            {
                if (objMBillsDTO != null)
                {
                    this.SalesUniqueId = objMBillsDTO.SalesUniqueId;
                    var billAmount = objMBillsDTO.BillAmount;
                    this.SalesBillAmt = objMBillsDTO.BillAmount.ToString();
                    this.Date = objMBillsDTO.BillDate;
                }
                this.BusinessInventoryBgColor = new Color(0, 0, 0, 0.5);
                this.IsBusinessInventorypageVisible = true;
                // IsSales is the only bill kind set true, which selects the sales form.
                IsSales = true;
                IsPurchase = false;
                IsSave = false;
                IsUpdate = true;
                IsAdd = false;
                IsEdit = true;
            }
            catch (Exception ex)
            {
                Dictionary<String, String> properties = new Dictionary<String, String> { { "ManufacturingViewModel", "EditSalesPageClicked" } };
                Crashes.TrackError(ex, properties);
                this.IsLoading = false;
            }
        }
        #endregion

        #region ManuFacturingFixedLiabiltiesPageData
        /// <summary>
        /// Deletes a loan liability after a Yes/No prompt; the argument must be in
        /// lstManufacturingFixedDTO.
        /// </summary>
        async void DeleteLiveStockLiabilitieActionClicked(ManufacturingFixedDTO objManufacturingFixedDTO)
        {
            var answer = await Application.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this item?", "Yes", "No");
            if (answer == true)
            {
                var index = this.lstManufacturingFixedDTO.IndexOf(objManufacturingFixedDTO);
                this.lstManufacturingFixedDTO.RemoveAt(index);
            }
        }

        /// <summary>
        /// Writes the loan form back into the liability whose UniqueId was stored by
        /// ManuFacturingLiabilitieActionClicked, then closes the loan panel and resets the form.
        /// </summary>
        private void UpdateLiabilitiePageClicked(object obj)
        {
            try
            {
                var lst = this.lstManufacturingFixedDTO.SingleOrDefault(x => x.UniqueId == ManufacturingLoanTypeUniqueId);
                if (lst != null)
                {
                    // The selected index is one less than the enum value: index 0 stores value 1,
                    // index 2 stores value 3, mirroring the subtraction done when the item was
                    // loaded.
                    lst.LoanType = (enumLoanTypes)(TypeOfLoanIndex + 1);
                    // All five loan figures parse as whole numbers; an empty field stores 0, and
                    // any unparsable one throws before the panel closes.
                    lst.objManufacturingFixedTypesDTO.LoanAmount = !string.IsNullOrEmpty(LibLoanAmt) ? Convert.ToInt32(LibLoanAmt) : 0;
                    lst.objManufacturingFixedTypesDTO.Tenure = !string.IsNullOrEmpty(LibTenure) ? Convert.ToInt32(LibTenure) : 0;
                    lst.objManufacturingFixedTypesDTO.NoOfLeftEMI = !string.IsNullOrEmpty(LibNoofEMILeft) ? Convert.ToInt32(LibNoofEMILeft) : 0;
                    lst.objManufacturingFixedTypesDTO.OutstandingAmount = !string.IsNullOrEmpty(LibOutStdAmt) ? Convert.ToInt32(LibOutStdAmt) : 0;
                    lst.objManufacturingFixedTypesDTO.EMI = !string.IsNullOrEmpty(LibEMI) ? Convert.ToInt32(LibEMI) : 0;
                }
                // A missing id gives null and then -1 here, so the indexer throws and the catch
                // leaves the panel open.
                int index = lstManufacturingFixedDTO.IndexOf(lst);
                this.lstManufacturingFixedDTO[index] = lst;
                ViewTypeOfLoanPage = false;
                IsSavebtnVisible = false;
                IsEdit = true;
                IsSave = false;
                IsAdd = false;
                IsUpdate = true;
                IsBusinessInventorypageVisible = false;

                //Clear Label
                TypeOfLoanIndex = -1;
                LibLoanAmt = null;
                LibTenure = null;
                LibNoofEMILeft = null;
                LibOutStdAmt = null;
                LibEMI = null;
            }
            catch (Exception ex)
            {
                Dictionary<String, String> properties = new Dictionary<String, String> { { "ManufacturingViewModel", "UpdateLiabilitiePageClicked" } };
                Crashes.TrackError(ex, properties);
                this.IsLoading = false;
            }
        }

        /// <summary>
        /// Loads a loan liability into the loan form, storing its UniqueId for the later update,
        /// and opens the loan panel in update mode.
        /// </summary>
        void ManuFacturingLiabilitieActionClicked(ManufacturingFixedDTO objManufacturingFixedDTO)
        {
            try
            {
                // The argument is not null-checked, so a null item or a null
                // objManufacturingFixedTypesDTO throws here and is caught below.
                ManufacturingLoanTypeUniqueId = objManufacturingFixedDTO.UniqueId;
                // An enum value of 1 gives index 0 and a value of 3 gives index 2, the inverse of
                // the +1 used when updating.
                TypeOfLoanIndex = (int)(objManufacturingFixedDTO.LoanType) - 1;
                var emi = objManufacturingFixedDTO.objManufacturingFixedTypesDTO.EMI;
                LibEMI = objManufacturingFixedDTO.objManufacturingFixedTypesDTO.EMI.ToString();
                var loanAmt = objManufacturingFixedDTO.objManufacturingFixedTypesDTO.LoanAmount;
                LibLoanAmt = objManufacturingFixedDTO.objManufacturingFixedTypesDTO.LoanAmount.ToString();
                var period = objManufacturingFixedDTO.objManufacturingFixedTypesDTO.NoOfLeftEMI;
                LibNoofEMILeft = objManufacturingFixedDTO.objManufacturingFixedTypesDTO.NoOfLeftEMI.ToString();
                var outStanAmt = objManufacturingFixedDTO.objManufacturingFixedTypesDTO.OutstandingAmount;
                LibOutStdAmt = objManufacturingFixedDTO.objManufacturingFixedTypesDTO.OutstandingAmount.ToString();
                var tenure = objManufacturingFixedDTO.objManufacturingFixedTypesDTO.Tenure;
                LibTenure = objManufacturingFixedDTO.objManufacturingFixedTypesDTO.Tenure.ToString();
                ViewTypeOfLoanPage = true;
                IsBusinessInventorypageVisible = true;
                // The save button stays hidden because the loan panel is in update mode.
                IsSavebtnVisible = false;
                IsEdit = true;
                IsSave = false;
                IsAdd = false;
                IsUpdate = true;
                LibEMI = LibEMI == null ? default : LibEMI;
                LibLoanAmt = LibLoanAmt == null ? default : LibLoanAmt;
                LibNoofEMILeft = LibNoofEMILeft == null ? default : LibNoofEMILeft;
                LibOutStdAmt = LibOutStdAmt == null ? default : LibOutStdAmt;
                LibTenure = LibTenure == null ? default : LibTenure;
            }
            catch (Exception ex)
            {
                Dictionary<String, String> properties = new Dictionary<String, String> { { "ManufacturingViewModel", "ManuFacturingLiabilitieActionClicked" } };
                Crashes.TrackError(ex, properties);
                this.IsLoading = false;
            }
        }
        #endregion
    }
}
