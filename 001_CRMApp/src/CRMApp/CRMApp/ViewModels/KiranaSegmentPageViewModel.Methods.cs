/*
 * Drives the popup editors of the kirana segment screen for loan types, sales bills, purchase
 * bills, income inventory, business inventory and seasonality. Add and Edit methods set
 * IsKiranaSegment with a flag for their section and dim the background. Edit methods also copy the
 * chosen entry's values and id into the bound inputs and switch to Update mode; the matching
 * Update method then finds the entry by that id, writes the inputs back onto it in place and
 * resets. Text inputs are parsed with Convert, with empty text counting as 0, and picker positions
 * become enum values by adding 1. lstBusinessInventoryParticular is shared: business inventory
 * update and delete rename or drop names in it, and the income inventory editor picks its item by
 * position in it.
 */
using CRMApp.Models.CRM;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Linq;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public partial class KiranaSegmentPageViewModel : BindableBase, INavigationAware, INavigatedAware,INavigatingAware
    {
        #region "Methods"

        #region "Save Loan Types Method"

        /// <summary>
        /// Builds a loan entry from the loan popup inputs, appends it to lstKiranaFixedDTO, then
        /// closes the popup and empties the inputs. No validation runs first, so empty fields are
        /// stored as 0 and the type is taken directly from LoanTypeIndex.
        /// </summary>
        private void SaveLoanType()
        {
            try
            {

              
                var objKiranaFixedDTO = new KiranaFixedDTO();
                // A fresh Guid gives every saved loan its own id, independent of its values.
                objKiranaFixedDTO.UniqueLoanTypeId = Guid.NewGuid();
                // The cast binds before the +1, so the stored value is the picker position plus
                // one. For example, position 0 gives enum value 1 and position 2 gives 3, while no
                // selection (-1) gives 0.
                objKiranaFixedDTO.LoanType = (enumLoanTypes)LoanTypeIndex+1;
                objKiranaFixedDTO.KiranaFixedOblTypesDTO = new KiranaFixedOblTypesDTO();
                // Convert.ToInt32 accepts only whole-number text. "1500" becomes 1500, but
                // "1500.50" or letters throw FormatException. Because all five conversions run
                // before the Add, a bad field leaves the list unchanged.
                objKiranaFixedDTO.KiranaFixedOblTypesDTO.EMI = !string.IsNullOrEmpty(kBusEMI) ? Convert.ToInt32(kBusEMI) : 0;
                objKiranaFixedDTO.KiranaFixedOblTypesDTO.LoanAmount = !string.IsNullOrEmpty(kBusLoanAmount) ? Convert.ToInt32(kBusLoanAmount) : 0;
                objKiranaFixedDTO.KiranaFixedOblTypesDTO.NoOfLeftEMI = !string.IsNullOrEmpty(kBusEMILeft) ? Convert.ToInt32(kBusEMILeft) : 0;
                objKiranaFixedDTO.KiranaFixedOblTypesDTO.OutstandingAmount = !string.IsNullOrEmpty(kBusOutstandingAmount) ? Convert.ToInt32(kBusOutstandingAmount) : 0;
                objKiranaFixedDTO.KiranaFixedOblTypesDTO.Tenure = !string.IsNullOrEmpty(kBusTenure) ? Convert.ToInt32(kBusTenure) : 0;

                lstKiranaFixedDTO.Add(objKiranaFixedDTO);


                // The reset returns the popup to Save mode with every section flag off, so the
                // next AddLoanTypesData starts from an empty form.
                IsLoanTypesVisible = false;
                IsKiranaSegment = false;
                IsErrorKiranaVisible = false;
                IsBusinessInventory = false;
                IsIncomeInventory = false;
                IsSales = false;
                IsPurchase = false;
                IsSave = true;
                IsUpdate = false;
                IsSeasonlaity = false;
                // -1 is the "nothing selected" position used by the pickers in this class.
                LoanTypeIndex = -1;
                kBusEMI = string.Empty;
                kBusLoanAmount = string.Empty;
                kBusEMILeft = string.Empty;
                kBusOutstandingAmount = string.Empty;
                kBusTenure = string.Empty;

            }
            catch (Exception ex)
            {
                // Any exception from the conversions lands here and only clears IsLoading, so the
                // popup stays open with the typed values.
                IsLoading = false;
            }
            

        }
        #endregion

        #region "Close Update Loan Type Method"

        /// <summary>
        /// Dismisses the loan popup without saving. It performs the same reset as
        /// CloseLoanTypeCommandData and the tail of SaveLoanType, so a new loan input has to be
        /// cleared in all three places.
        /// </summary>
        private void CloseUpdateLoanTypeCommandData()
        {


            IsLoanTypesVisible = false;
            IsKiranaSegment = false;
            IsErrorKiranaVisible = false;
            IsBusinessInventory = false;
            IsIncomeInventory = false;
            IsSales = false;
            IsPurchase = false;
            IsSave = true;
            IsUpdate = false;
            IsSeasonlaity = false;
            LoanTypeIndex = -1;
            kBusEMI = string.Empty;
            kBusLoanAmount = string.Empty;
            kBusEMILeft = string.Empty;
            kBusOutstandingAmount = string.Empty;
            kBusTenure = string.Empty;

        }
        #endregion
        
        #region "Close Loan Type Method"


        /// <summary>
        /// Cancels the loan popup, clears its picker and five text inputs, and returns to Save
        /// mode; nothing is added to lstKiranaFixedDTO.
        /// </summary>
        private void CloseLoanTypeCommandData()
        {


            IsLoanTypesVisible = false;
            IsKiranaSegment = false;
            IsErrorKiranaVisible = false;
            IsBusinessInventory = false;
            IsIncomeInventory = false;
            IsSales = false;
            IsPurchase = false;
            IsSave = true;
            IsUpdate = false;
            IsSeasonlaity = false;
            LoanTypeIndex = -1;
            kBusEMI = string.Empty;
            kBusLoanAmount = string.Empty;
            kBusEMILeft = string.Empty;
            kBusOutstandingAmount = string.Empty;
            kBusTenure = string.Empty;
        }
        #endregion

        #region "Add Loan Types Method"

        /// <summary>
        /// Opens the loan popup in Save mode. It does not clear the inputs, so it relies on the
        /// previous save or close having emptied them.
        /// </summary>
        private void AddLoanTypesData()
        {

            IsLoanTypesVisible = true;
            // Color(0, 0, 0, 0.5) is black at half alpha, the same backdrop value every Add and
            // Edit method in this class sets.
            KiranaSegmentBGColor = new Color(0, 0, 0, 0.5);
            IsKiranaSegment = true;
            IsErrorKiranaVisible = false;
            IsBusinessInventory = false;
            IsIncomeInventory = false;
            IsSales = false;
            IsPurchase = false;
            IsSave = true;
            IsUpdate = false;
            IsSeasonlaity = false;
            


        }
        #endregion

        #region Delete Purchase Segment
        /// <summary>
        /// Asks for confirmation on the application's main page and, only when "Yes" is tapped,
        /// removes the purchase bill passed in. Being async void, the caller does not wait for the
        /// answer.
        /// </summary>
        private async void DeletePurchaseSeg(BillsDTO objBillsDTO)
        {

            bool confirm = await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this item?", "Yes", "No");

            if (confirm)
            {
                // The bill is located by IndexOf on the object that was passed, then removed by
                // that position.
                int index = lstKPurchasesBillDTO.IndexOf(objBillsDTO);

                lstKPurchasesBillDTO.RemoveAt(index);
            }
        }
        #endregion

        #region ClosePurchases Segment Method

        /// <summary>
        /// Cancels the purchase popup from Update mode. It resets the date to now and clears the
        /// amount, then restores Save mode. PurchaseKiranaUniqueId is left as is, and the next
        /// EditPurchaseSeg overwrites it.
        /// </summary>
        private void CloseUpdatePurchaseData()
        {


            Date = DateTime.Now;
            SalesBillAmt = string.Empty;

            IsKiranaSegment = false;
            IsErrorKiranaVisible = false;
            IsBusinessInventory = false;
            IsIncomeInventory = false;
            IsSales = false;
            IsPurchase = false;
            IsSave = true;
            IsUpdate = false;
            IsSeasonlaity = false;

        }
        #endregion

        #region "Update Purchases Data Method"
        /// <summary>
        /// Applies the popup's date and amount to the purchase bill whose SalesUniqueId equals
        /// PurchaseKiranaUniqueId. That id is set by EditPurchaseSeg, so this method is meant to
        /// follow it.
        /// </summary>
        private void UpdatePurchaseData()
        {
            try
            {
                // SingleOrDefault returns null when no bill matches and throws when more than one
                // does. Ids created with Guid.NewGuid in SavePurchaseData keep matches to at most
                // one.
                var UpdatePurchaseData = lstKPurchasesBillDTO.SingleOrDefault(x => x.SalesUniqueId == PurchaseKiranaUniqueId);

                if (UpdatePurchaseData != null)
                {
                    // The bill object itself is modified, so the list already holds the new values
                    // before its slot is reassigned below.
                    UpdatePurchaseData.BillDate = Date;
                    // Convert.ToDecimal parses with the current culture. For example, "1250.75"
                    // becomes 1250.75m and empty text becomes 0.
                    UpdatePurchaseData.BillAmount = !string.IsNullOrEmpty(SalesBillAmt) ? Convert.ToDecimal(SalesBillAmt) : 0;

                }

                // The slot is written back with the same object found above.
                int index = lstKPurchasesBillDTO.IndexOf(UpdatePurchaseData);

                lstKPurchasesBillDTO[index] = UpdatePurchaseData;

                IsKiranaSegment = false;
                IsBusinessInventory = false;
                IsIncomeInventory = false;
                IsSales = false;
                IsPurchase = false;
                IsSeasonlaity = false;
                IsErrorKiranaVisible = false;
                IsSave = true;
                IsUpdate = false;
                // The date goes back to now and the amount to empty, so the next AddPurchasesData
                // starts fresh.
                Date = DateTime.Now;
                SalesBillAmt = string.Empty;

            }
            catch (Exception)
            {

                IsLoading = false;
            }

        }
        #endregion

        #region Edit Purchase Segment
        /// <summary>
        /// Copies a purchase bill into the shared inputs Date and SalesBillAmt and remembers its id
        /// in PurchaseKiranaUniqueId. It then opens the popup in Update mode with the purchase
        /// section shown. If the argument is null, the popup still opens, with whatever inputs and
        /// id are already set.
        /// </summary>
        private void EditPurchaseSeg(BillsDTO objBillsDTO)
        {
            try
            {
                if (objBillsDTO != null)
                {
                    PurchaseKiranaUniqueId = objBillsDTO.SalesUniqueId;
                    Date = objBillsDTO.BillDate;
                    var BillAmt = objBillsDTO.BillAmount;
                    // The decimal is turned back into text for the entry box. For example,
                    // 1250.50m becomes "1250.50", which UpdatePurchaseData parses back to the same
                    // amount.
                    SalesBillAmt = objBillsDTO.BillAmount.ToString();
                }

                IsKiranaSegment = true;
                IsBusinessInventory = false;
                IsIncomeInventory = false;
                IsSales = false;
                IsPurchase = true;
                IsSeasonlaity = false;
                IsErrorKiranaVisible = false;
                IsSave = false;
                IsUpdate = true;
                KiranaSegmentBGColor = new Color(0, 0, 0, 0.5);


            }
            catch (Exception)
            {

                // Unlike the Save and Update methods, this method rethrows unchanged to the
                // caller.
                throw;
            }
        }
        #endregion

        #region Delete Sales Segment
        /// <summary>
        /// Confirms with a Yes/No alert and removes the given bill from lstSalesBillsDTO by its
        /// position. It follows the same flow as DeletePurchaseSeg.
        /// </summary>
        private async void DeleteSalesSeg(BillsDTO objBillsDTO)
        {

            bool confirm = await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this item?", "Yes", "No");

            if (confirm)
            {
                int index = lstSalesBillsDTO.IndexOf(objBillsDTO);

                lstSalesBillsDTO.RemoveAt(index);
            }
        }
        #endregion

        #region CloseSales Segment Method

        /// <summary>
        /// Cancels the sales popup from Update mode. It resets the shared Date and SalesBillAmt
        /// inputs and restores Save mode with every section flag off.
        /// </summary>
        private void CloseUpdateSalesData()
        {


            Date = DateTime.Now;
            SalesBillAmt = string.Empty;

            IsKiranaSegment = false;
            IsErrorKiranaVisible = false;
            IsBusinessInventory = false;
            IsIncomeInventory = false;
            IsSales = false;
            IsPurchase = false;
            IsSave = true;
            IsUpdate = false;
            IsSeasonlaity = false;

        }
        #endregion

        #region "Update Sales Data Method"
        /// <summary>
        /// Applies the popup's date and amount to the sales bill whose SalesUniqueId equals
        /// SalesKiranaUniqueId. That id is set by EditSalesData, so this method is meant to follow
        /// it.
        /// </summary>
        private void UpdateSalesData()
        {
            try
            {
                // The lookup uses SalesKiranaUniqueId rather than PurchaseKiranaUniqueId, so the
                // sales and purchase edits each keep their own remembered id.
                var UpdateSalesData = lstSalesBillsDTO.SingleOrDefault(x => x.SalesUniqueId == SalesKiranaUniqueId);

                if (UpdateSalesData != null)
                {
                    UpdateSalesData.BillDate = Date;
                    // Empty text is stored as 0. Non-numeric text throws before any flag is reset,
                    // and the catch leaves the popup open.
                    UpdateSalesData.BillAmount = !string.IsNullOrEmpty(SalesBillAmt) ? Convert.ToDecimal(SalesBillAmt) : 0;

                }

                int index = lstSalesBillsDTO.IndexOf(UpdateSalesData);

                lstSalesBillsDTO[index] = UpdateSalesData;

                IsKiranaSegment = false;
                IsBusinessInventory = false;
                IsIncomeInventory = false;
                IsSales = false;
                IsPurchase = false;
                IsSeasonlaity = false;
                IsErrorKiranaVisible = false;
                IsSave = true;
                IsUpdate = false;
                Date = DateTime.Now;
                SalesBillAmt = string.Empty;

            }
            catch (Exception)
            {

                IsLoading = false;
            }

        }
        #endregion

        #region Edit Sales Segment
        /// <summary>
        /// Loads a sales bill into Date and SalesBillAmt, the same inputs the purchase popup uses,
        /// and remembers its id in SalesKiranaUniqueId. It then opens the popup in Update mode with
        /// IsSales set.
        /// </summary>
        private void EditSalesData(BillsDTO objBillsDTO)
        {
            try
            {
                if (objBillsDTO != null)
                {
                    SalesKiranaUniqueId = objBillsDTO.SalesUniqueId;
                    Date = objBillsDTO.BillDate;
                    var BillAmt = objBillsDTO.BillAmount;
                    SalesBillAmt = objBillsDTO.BillAmount.ToString();
                }

                IsKiranaSegment = true;
                IsBusinessInventory = false;
                IsIncomeInventory = false;
                IsSales = true;
                IsPurchase = false;
                IsSeasonlaity = false;
                IsErrorKiranaVisible = false;
                IsSave = false;
                IsUpdate = true;
                KiranaSegmentBGColor = new Color(0, 0, 0, 0.5);


            }
            catch (Exception)
            {

                // The exception is rethrown unchanged, as in EditPurchaseSeg.
                throw;
            }
        }
        #endregion

        #region Delete Income Inventory
        /// <summary>
        /// After a "Yes" answer, removes the given entry from lstMonthlySaleDTOData by its
        /// position. lstBusinessInventoryParticular is not touched.
        /// </summary>
        private async void DeleteIncomeInventory(MonthlySaleDTO objMonthlySaleDTO)
        {

            bool confirm = await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this item?", "Yes", "No");

            if (confirm)
            {
                var wPItem = objMonthlySaleDTO.ProductMonthlySaleType;

                int index = lstMonthlySaleDTOData.IndexOf(objMonthlySaleDTO);

                lstMonthlySaleDTOData.RemoveAt(index);
            }
        }
        #endregion

        #region Close Income Inventory Method

        /// <summary>
        /// Cancels the income inventory popup from Update mode. It puts both pickers back to -1,
        /// empties quantity and price, and restores Save mode.
        /// </summary>
        private void CloseUpdateIncomeInventoryData()
        {
            ItemIndex = -1;
            QuantityData = string.Empty;
            DateIndex = -1;
            UnitSalePrice = string.Empty;

            IsKiranaSegment = false;
            IsErrorKiranaVisible = false;
            IsBusinessInventory = false;
            IsIncomeInventory = false;
            IsSales = false;
            IsPurchase = false;
            IsSave = true;
            IsUpdate = false;
            IsSeasonlaity = false;

        }
        #endregion

        #region "Update Income Inventory Data Method"
        /// <summary>
        /// Writes the income inventory inputs onto the entry whose UniqueIncomeId equals
        /// IncomeInvenUniqueId, which EditIncomeInventory remembers.
        /// </summary>
        private void UpdateIncomeInventoryData()
        {
            try
            {
                var UpdateIncInvenData = lstMonthlySaleDTOData.SingleOrDefault(x => x.UniqueIncomeId == IncomeInvenUniqueId);

                if (UpdateIncInvenData != null)
                {
                    // The item is replaced only while the particular list has names. ItemIndex is
                    // a position in that list, so the chosen name is copied into the entry.
                    if (lstBusinessInventoryParticular.Count > 0)
                    {
                        UpdateIncInvenData.ProductMonthlySaleType = lstBusinessInventoryParticular[ItemIndex];
                    }

                    // A receives the parsed QuantityData and C the parsed UnitSalePrice, with
                    // empty text becoming 0.
                    UpdateIncInvenData.A = !string.IsNullOrEmpty(QuantityData) ? Convert.ToDecimal(QuantityData) : 0;
                    // The picker position maps to DayOrMonth by adding 1. Position 0 gives value 1
                    // and position 1 gives value 2, and EditIncomeInventory reverses this by
                    // subtracting 1.
                    UpdateIncInvenData.B = (DayOrMonth)(DateIndex + 1);
                    UpdateIncInvenData.C = !string.IsNullOrEmpty(UnitSalePrice) ? Convert.ToDecimal(UnitSalePrice) : 0;

                }

                int index = lstMonthlySaleDTOData.IndexOf(UpdateIncInvenData);

                lstMonthlySaleDTOData[index] = UpdateIncInvenData;

                ItemIndex = -1;
                QuantityData = string.Empty;
                DateIndex = -1;
                UnitSalePrice = string.Empty;

                IsKiranaSegment = false;
                IsErrorKiranaVisible = false;
                IsBusinessInventory = false;
                IsIncomeInventory = false;
                IsSales = false;
                IsPurchase = false;
                IsSave = true;
                IsUpdate = false;
                IsSeasonlaity = false;

            }
            catch (Exception)
            {

                IsLoading = false;
            }

        }
        #endregion

        #region Edit Income Inventory Method
        /// <summary>
        /// Loads an income inventory entry into the popup and remembers its id for
        /// UpdateIncomeInventoryData. The item name becomes a picker position, and B becomes a date
        /// picker position.
        /// </summary>
        private void EditIncomeInventory(MonthlySaleDTO objMonthlySaleDTO)
        {
            try
            {
                if (objMonthlySaleDTO != null)
                {
                    IncomeInvenUniqueId = objMonthlySaleDTO.UniqueIncomeId;
                    var PItem = objMonthlySaleDTO.ProductMonthlySaleType;
                    // IndexOf gives the position of the stored name in
                    // lstBusinessInventoryParticular. If that name has since been removed by
                    // DeleteBusinessInventory, the position is -1.
                    ItemIndex = lstBusinessInventoryParticular.IndexOf(PItem);
                    var Qty = objMonthlySaleDTO.A;
                    QuantityData = objMonthlySaleDTO.A.ToString();
                    // This reverses the +1 used when saving. For example, a stored value of 2
                    // selects picker position 1.
                    DateIndex = (int)objMonthlySaleDTO.B - 1;
                    var USP = objMonthlySaleDTO.C;
                    UnitSalePrice = objMonthlySaleDTO.C.ToString();
                }

                IsKiranaSegment = true;
                IsErrorKiranaVisible = false;
                IsBusinessInventory = false;
                IsIncomeInventory = true;
                IsSales = false;
                IsPurchase = false;
                IsSave = false;
                IsUpdate = true;
                IsSeasonlaity = false;
                KiranaSegmentBGColor = new Color(0, 0, 0, 0.5);


            }
            catch (Exception)
            {
                IsLoading = false;
            }
        }
        #endregion

        #region Close Business Inventory Method

        /// <summary>
        /// Cancels the business inventory popup from Update mode. It empties the item, quantity and
        /// price inputs and restores Save mode.
        /// </summary>
        private void CloseUpdateBusinessInventoryData()
        {

            BusItem = string.Empty;
            QuantityValue = string.Empty;
            BusPurchasePricePerUnit = string.Empty;

            IsKiranaSegment = false;
            IsErrorKiranaVisible = false;
            IsBusinessInventory = false;
            IsIncomeInventory = false;
            IsSales = false;
            IsPurchase = false;
            IsSave = true;
            IsUpdate = false;
            IsSeasonlaity = false;

        }
        #endregion

        #region Delete Business Inventory
        /// <summary>
        /// After a "Yes" answer, removes the business inventory entry and also removes its name
        /// from lstBusinessInventoryParticular. This way the income inventory item picker no longer
        /// offers it.
        /// </summary>
        private async void DeleteBusinessInventory(BusinessInventorysheetDTO objBusinessInventorysheetDTO)
        {

            bool confirm = await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this item?", "Yes", "No");

            if (confirm)
            {
                // The name is read before the entry is removed, so it can still be looked up in
                // the particular list afterwards.
                var wPItem = objBusinessInventorysheetDTO.Particulars;

                int index = lstBusinessInventorysheetDTOData.IndexOf(objBusinessInventorysheetDTO);

                lstBusinessInventorysheetDTOData.RemoveAt(index);
                if (lstBusinessInventoryParticular.Count > 0)
                {
                    // IndexOf finds the first equal name. For example, if two entries are both
                    // named "Rice", deleting one removes a single "Rice" and the other stays
                    // offered. A name that is absent (-1) is skipped.
                    var wIndex = lstBusinessInventoryParticular.IndexOf(wPItem);
                    if (wIndex >= 0)
                        lstBusinessInventoryParticular.RemoveAt(wIndex);
                }
            }
        }
        #endregion

        #region "Update Business Inventory Data Method"
        /// <summary>
        /// Writes the business inventory inputs onto the entry whose BusinessInvenUniqueId matches
        /// the id remembered by EditBusinessInventory. It also renames that entry's name in
        /// lstBusinessInventoryParticular.
        /// </summary>
        private void UpdateBusinessInventoryData()
        {
            try
            {
                var UpdateBusiLiabilities = lstBusinessInventorysheetDTOData.SingleOrDefault(x => x.BusinessInvenUniqueId == BusinessInvenUniqueId);

                if (UpdateBusiLiabilities != null)
                {
                    // The old name is captured before it is overwritten, because it is the key
                    // used below to find the slot in the particular list.
                    var Particulas = UpdateBusiLiabilities.Particulars;
                    UpdateBusiLiabilities.Particulars = BusItem;
                    // Quantity and Purchase use Convert.ToInt32, so only whole numbers parse. "12"
                    // is accepted, while "12.5" throws and is caught below.
                    UpdateBusiLiabilities.Quantity = !string.IsNullOrEmpty(QuantityValue) ? Convert.ToInt32(QuantityValue) : 0;
                    UpdateBusiLiabilities.Purchase = !string.IsNullOrEmpty(BusPurchasePricePerUnit) ? Convert.ToInt32(BusPurchasePricePerUnit) : 0;

                    if (lstBusinessInventoryParticular.Count > 0)
                    {
                        // For example, renaming "Rice" to "Basmati" with the list ["Sugar",
                        // "Rice"] finds position 1, and the list becomes ["Sugar", "Basmati"].
                        var BIPParticularsItemList = lstBusinessInventoryParticular.IndexOf(Particulas);
                        lstBusinessInventoryParticular[BIPParticularsItemList] = BusItem;


                    }
                }
                int index = lstBusinessInventorysheetDTOData.IndexOf(UpdateBusiLiabilities);

                lstBusinessInventorysheetDTOData[index] = UpdateBusiLiabilities;

                BusItem = string.Empty;
                QuantityValue = string.Empty;
                BusPurchasePricePerUnit = string.Empty;

                IsKiranaSegment = false;
                IsBusinessInventory = false;
                IsErrorKiranaVisible = false;
                IsIncomeInventory = false;
                IsSales = false;
                IsPurchase = false;
                IsSave = true;
                IsUpdate = false;
                IsSeasonlaity = false;
            }
            catch (Exception)
            {
                IsLoading = false;
            }


        }
        #endregion

        #region Edit Business Inventory Method
        /// <summary>
        /// Copies a business inventory entry's name, quantity and purchase price into the popup
        /// inputs and remembers its id. It then opens the business inventory section in Update
        /// mode.
        /// </summary>
        private void EditBusinessInventory(BusinessInventorysheetDTO objBusinessInventorysheetDTO)
        {
            try
            {
                if (objBusinessInventorysheetDTO != null)
                {
                    BusinessInvenUniqueId = objBusinessInventorysheetDTO.BusinessInvenUniqueId;
                    BusItem = objBusinessInventorysheetDTO.Particulars;
                    var Qty = objBusinessInventorysheetDTO.Quantity;
                    QuantityValue = objBusinessInventorysheetDTO.Quantity.ToString();
                    var Purchase = objBusinessInventorysheetDTO.Purchase;
                    BusPurchasePricePerUnit = objBusinessInventorysheetDTO.Purchase.ToString();
                }

                IsKiranaSegment = true;
                IsBusinessInventory = true;
                IsErrorKiranaVisible = false;
                IsIncomeInventory = false;
                IsSales = false;
                IsPurchase = false;
                IsSave = false;
                IsUpdate = true;
                IsSeasonlaity = false;
                KiranaSegmentBGColor = new Color(0, 0, 0, 0.5);


            }
            catch (Exception)
            {

                IsLoading = false;
            }
        }
        #endregion

        #region "Save Seasonality Data"
        /// <summary>
        /// Writes the twelve month checkboxes onto the existing seasonality entry whose UniqueId
        /// equals UniqueSeasonalityId, which EditSeasonalityData sets. No entry is created here.
        /// </summary>
        private void SaveSeasonalityData()
        {
            try
            {

               

                var UpdateSeasonality = lstSeasonilityDTOData.SingleOrDefault(x => x.UniqueId == UniqueSeasonalityId);

                if (UpdateSeasonality != null)
                {
                    // M1 through M12 take the checkboxes in calendar order, from January to
                    // December.
                    UpdateSeasonality.M1 = janCheckboxValue;
                    UpdateSeasonality.M2 = febCheckboxValue;
                    UpdateSeasonality.M3 = marCheckboxValue;
                    UpdateSeasonality.M4 = aprCheckboxValue;
                    UpdateSeasonality.M5 = mayCheckboxValue;
                    UpdateSeasonality.M6 = junCheckboxValue;
                    UpdateSeasonality.M7 = julyCheckboxValue;
                    UpdateSeasonality.M8 = augCheckboxValue;
                    UpdateSeasonality.M9 = sepCheckboxValue;
                    UpdateSeasonality.M10 = octCheckboxValue;
                    UpdateSeasonality.M11 = novCheckboxValue;
                    UpdateSeasonality.M12 = decCheckboxValue;
                }

                int index = lstSeasonilityDTOData.IndexOf(UpdateSeasonality);

                lstSeasonilityDTOData[index] = UpdateSeasonality;

                IsKiranaSegment = false;
                IsBusinessInventory = false;
                IsIncomeInventory = false;
                IsSales = false;
                IsPurchase = false;
                IsSeasonlaity = false;
                IsErrorKiranaVisible = false;

                // All twelve checkboxes are cleared after writing. IsSave and IsUpdate are left
                // unchanged here.
                janCheckboxValue = false;
                febCheckboxValue = false;
                marCheckboxValue = false;
                aprCheckboxValue = false;
                mayCheckboxValue = false;
                junCheckboxValue = false;
                julyCheckboxValue = false;
                augCheckboxValue = false;
                sepCheckboxValue = false;
                octCheckboxValue = false;
                novCheckboxValue = false;
                decCheckboxValue = false;
            }
            catch (Exception)
            {

                IsLoading = false;
            }
                

        }
        #endregion

        #region Close Seasonality Data

        /// <summary>
        /// Hides the seasonality popup without writing anything and leaves the checkbox values set.
        /// The next EditSeasonalityData overwrites all twelve, so leftover values do not carry into
        /// another entry.
        /// </summary>
        private void CloseSeasonalityData()
        {
            IsKiranaSegment = false;
            IsBusinessInventory = false;
            IsIncomeInventory = false;
            IsSales = false;
            IsPurchase = false;
            IsSeasonlaity = false;

        }
        #endregion

        #region Edit Seasonality Method
        /// <summary>
        /// Opens the seasonality section for one entry. It stores the integer value of its
        /// SeasonilityType in SeasonalityValue and its id for SaveSeasonalityData, then loads M1 to
        /// M12 into the month checkboxes. There is no null check, so a null argument throws.
        /// </summary>
        private void EditSeasonalityData(SeasonilityDTO objSeasonilityDTO)
        {
            SeasonalityValue = (int)objSeasonilityDTO.SeasonilityType;
            UniqueSeasonalityId = objSeasonilityDTO.UniqueId;

            IsKiranaSegment = true;
            IsBusinessInventory = false;
            IsIncomeInventory = false;
            IsSales = false;
            IsPurchase = false;
            IsSeasonlaity = true;
            KiranaSegmentBGColor = new Color(0, 0, 0, 0.5);
            janCheckboxValue = objSeasonilityDTO.M1;
            febCheckboxValue = objSeasonilityDTO.M2;
            marCheckboxValue = objSeasonilityDTO.M3;
            aprCheckboxValue = objSeasonilityDTO.M4;
            mayCheckboxValue = objSeasonilityDTO.M5;
            junCheckboxValue = objSeasonilityDTO.M6;
            julyCheckboxValue = objSeasonilityDTO.M7;
            augCheckboxValue = objSeasonilityDTO.M8;
            sepCheckboxValue = objSeasonilityDTO.M9;
            octCheckboxValue = objSeasonilityDTO.M10;
            novCheckboxValue = objSeasonilityDTO.M11;
            decCheckboxValue = objSeasonilityDTO.M12;
        }
        #endregion

        #region "Save Purchase Data"
        /// <summary>
        /// Validates the amount, appends a new purchase bill with a fresh id, then closes the popup
        /// and resets the date and amount.
        /// </summary>
        private void SavePurchaseData()
        {
            try
            {
                // Only empty text or the exact text "0" is refused. Text such as "0.0" passes and
                // is stored as 0.
                if (string.IsNullOrEmpty(SalesBillAmt) || SalesBillAmt == "0")
                {
                    KiranaSegmentDisplayError("Please enter Bill Amount.");
                    return;
                }


                var objBillsDTO = new BillsDTO();
                objBillsDTO.SalesUniqueId = Guid.NewGuid();
                objBillsDTO.BillDate = Date;
                // Past the check above the text is never empty, so the 0 branch here cannot be
                // taken.
                objBillsDTO.BillAmount = !string.IsNullOrEmpty(SalesBillAmt) ? Convert.ToDecimal(SalesBillAmt) : 0;

                lstKPurchasesBillDTO.Add(objBillsDTO);

                IsKiranaSegment = false;
                IsBusinessInventory = false;
                IsIncomeInventory = false;
                IsSales = false;
                IsPurchase = false;
                IsErrorKiranaVisible = false;
                IsSeasonlaity = false;
                Date = DateTime.Now;
                SalesBillAmt = string.Empty;
            }
            catch (Exception)
            {
                IsLoading = false;
            }
        }
        #endregion

        #region Close Purchases Method

        /// <summary>
        /// Cancels the purchase popup in Save mode, resetting the date to now and clearing the
        /// amount.
        /// </summary>
        private void ClosePurchaseData()
        {
            IsKiranaSegment = false;
            IsBusinessInventory = false;
            IsIncomeInventory = false;
            IsSales = false;
            IsPurchase = false;
            IsErrorKiranaVisible = false;
            Date = DateTime.Now;
            SalesBillAmt = string.Empty;
            IsSeasonlaity = false;

        }



        #endregion

        #region Add Purchases Data
        /// <summary>
        /// Opens the purchase section with the dimmed backdrop. It leaves IsSave and IsUpdate as
        /// they are, so those come from whichever method last reset them.
        /// </summary>
        private void AddPurchasesData()
        {

            IsKiranaSegment = true;
            IsBusinessInventory = false;
            IsIncomeInventory = false;
            IsSales = false;
            IsPurchase = true;
            IsSeasonlaity = false;
            KiranaSegmentBGColor = new Color(0, 0, 0, 0.5);


        }
        #endregion

        #region "Save Sales Data"
        /// <summary>
        /// Performs the same validate, append and reset steps as SavePurchaseData, but adds to
        /// lstSalesBillsDTO. Both methods read the shared Date and SalesBillAmt inputs.
        /// </summary>
        private void SaveSalesData()
        {
            try
            {
                // The same rule as for purchases applies: empty text or exactly "0" shows the
                // message and returns without adding.
                if (string.IsNullOrEmpty(SalesBillAmt) || SalesBillAmt == "0")
                {
                    KiranaSegmentDisplayError("Please enter Bill Amount.");
                    return;
                }


                var objBillsDTO = new BillsDTO();
                objBillsDTO.SalesUniqueId = Guid.NewGuid();
                objBillsDTO.BillDate = Date;
                objBillsDTO.BillAmount = !string.IsNullOrEmpty(SalesBillAmt) ? Convert.ToDecimal(SalesBillAmt) : 0;

                lstSalesBillsDTO.Add(objBillsDTO);

                IsKiranaSegment = false;
                IsBusinessInventory = false;
                IsIncomeInventory = false;
                IsSales = false;
                IsPurchase = false;
                IsSeasonlaity = false;
                IsErrorKiranaVisible = false;
                Date = DateTime.Now;
                SalesBillAmt = string.Empty;
            }
            catch (Exception)
            {
                IsLoading = false;
            }
        }
        #endregion

        #region Close Sales Segment

        /// <summary>
        /// Cancels the sales popup in Save mode, resetting the shared date and amount inputs.
        /// </summary>
        private void CloseSalesData()
        {
            IsKiranaSegment = false;
            IsBusinessInventory = false;
            IsIncomeInventory = false;
            IsSales = false;
            IsErrorKiranaVisible = false;
            IsPurchase = false;
            IsSeasonlaity = false;
            Date = DateTime.Now;
            SalesBillAmt = string.Empty;

        }

        #endregion

        #region Add Sales Data
        /// <summary>
        /// Opens the sales section with the dimmed backdrop, without changing Save/Update mode or
        /// the current input values.
        /// </summary>
        private void AddSalesData()
        {

            IsKiranaSegment = true;
            IsBusinessInventory = false;
            IsIncomeInventory = false;
            IsSales = true;
            IsPurchase = false;
            IsSeasonlaity = false;
            KiranaSegmentBGColor = new Color(0, 0, 0, 0.5);


        }
        #endregion

        #region "Save Income Inventory Method"
        /// <summary>
        /// Checks the four income inventory inputs in a fixed order and, when all pass, appends a
        /// new entry with a fresh UniqueIncomeId. It then resets the pickers and inputs and closes
        /// the popup.
        /// </summary>
        private void SaveIncomeInventoryData()
        {
            try
            {
                // Only the first failing check reports. For example, with an item chosen and
                // QuantityData empty, only "Please enter Quantity." is shown, even if the price is
                // also empty.
                if (ItemIndex == -1)
                {
                    KiranaSegmentDisplayError("Please Select Item.");
                    return;
                }
                else if (string.IsNullOrEmpty(QuantityData) || QuantityData == "0")
                {
                    KiranaSegmentDisplayError("Please enter Quantity.");
                    return;
                }
                else if (string.IsNullOrEmpty(UnitSalePrice) || UnitSalePrice == "0")
                {
                    KiranaSegmentDisplayError("Please enter Unit Sale Price.");
                    return;
                }
                else if (DateIndex == -1)
                {
                    KiranaSegmentDisplayError("Please enter No of Days.");
                    return;
                }



                var objMonthlySaleDTO = new MonthlySaleDTO();
                objMonthlySaleDTO.UniqueIncomeId = Guid.NewGuid();

                // ItemIndex is a position in lstBusinessInventoryParticular, so the entry stores
                // the name shown at that picker row.
                objMonthlySaleDTO.ProductMonthlySaleType = lstBusinessInventoryParticular[ItemIndex];
                objMonthlySaleDTO.A = !string.IsNullOrEmpty(QuantityData) ? Convert.ToDecimal(QuantityData) : 0;
                // The picker position is stored as DayOrMonth by adding 1. For example, position 0
                // is saved as value 1.
                objMonthlySaleDTO.B = (DayOrMonth)(DateIndex + 1);
                objMonthlySaleDTO.C = !string.IsNullOrEmpty(UnitSalePrice) ? Convert.ToDecimal(UnitSalePrice) : 0;

                lstMonthlySaleDTOData.Add(objMonthlySaleDTO);

                ItemIndex = -1;
                QuantityData = string.Empty;
                DateIndex = -1;
                UnitSalePrice = string.Empty;

                IsKiranaSegment = false;
                IsErrorKiranaVisible = false;
                IsBusinessInventory = false;
                IsIncomeInventory = false;
                IsSales = false;
                IsPurchase = false;
                IsSeasonlaity = false;

            }
            catch (Exception)
            {

                IsLoading = false;
            }
        }
        #endregion

        #region Close Income Inventory Method

        /// <summary>
        /// Cancels the income inventory popup in Save mode, returning both pickers to -1 and
        /// emptying quantity and price.
        /// </summary>
        private void CloseIncomeInventoryData()
        {


            IsKiranaSegment = false;
            IsBusinessInventory = false;
            IsIncomeInventory = false;
            IsSales = false;
            IsPurchase = false;
            IsErrorKiranaVisible = false;
            IsSeasonlaity = false;
            ItemIndex = -1;
            QuantityData = string.Empty;
            DateIndex = -1;
            UnitSalePrice = string.Empty;



        }
        #endregion

        #region Add Income Inventory Data
        /// <summary>
        /// Opens the income inventory section with the dimmed backdrop. Its item choices come from
        /// lstBusinessInventoryParticular.
        /// </summary>
        private void AddIncomeInventoryData()
        {

            IsKiranaSegment = true;
            IsBusinessInventory = false;
            IsIncomeInventory = true;
            IsSales = false;
            IsPurchase = false;
            IsSeasonlaity = false;
            KiranaSegmentBGColor = new Color(0, 0, 0, 0.5);


        }
        #endregion

        
        

        #region Sales Type Changed
        /// <summary>
        /// Turns SalesIndex into exactly one of four visibility flags. For example, 2 sets only
        /// IsMonthlySales. Any other value, such as -1, leaves all four flags as they were.
        /// </summary>
        private void SalesTypeChanged()
        {
            if (SalesIndex == 0)
            {
                IsPerDaySales = true;
                IsWeeklySales = false;
                IsMonthlySales = false;
                IsYearlysale = false;
            }
            else if (SalesIndex == 1)
            {
                IsPerDaySales = false;
                IsWeeklySales = true;
                IsMonthlySales = false;
                IsYearlysale = false;
            }
            else if (SalesIndex == 2)
            {
                IsPerDaySales = false;
                IsWeeklySales = false;
                IsMonthlySales = true;
                IsYearlysale = false;
            }
            else if (SalesIndex == 3)
            {
                IsPerDaySales = false;
                IsWeeklySales = false;
                IsMonthlySales = false;
                IsYearlysale = true;
            }
        } 
        #endregion


        #endregion
    }
}
