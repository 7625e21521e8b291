/*
 * Handles the add, edit, update, delete and close actions of the trading-segment popup for five
 * kinds of rows: loan types, purchase bills, sales bills, monthly sale entries and business
 * inventory rows. An Edit method copies a row into the bound input properties, stores the row's
 * unique id and opens the popup in update mode (IsTUpdate true, IsTSave false). The matching
 * Update method then finds the row by that stored id, writes the parsed inputs back and puts the
 * row into its list slot again. Delete methods ask for confirmation first, and Close methods reset
 * the flags and inputs without touching any list.
 */
using CRMApp.Models.CRM;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Linq;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public partial class TradingSegmentPageViewModel : BindableBase, INavigationAware
    {
        #region LoanType CommandData

        /// <summary>
        /// Builds a new loan-type row from the text inputs and appends it to lstTradingFixedDTO,
        /// then hides the popup and clears the inputs. If any parse throws, the row is never added
        /// and the inputs keep their text; the catch only sets IsLoading to false.
        /// </summary>
        private void SaveLoanType()
        {
            try
            {
                TradingFixedDTO objTradingFixedGridDTO = new TradingFixedDTO();
                objTradingFixedGridDTO.UniqueLoanTypeId = Guid.NewGuid();
                // The selection index is shifted by one to form the enum value, so index 0 gives
                // value 1; a cleared index of -1 gives 0.
                objTradingFixedGridDTO.LoanType = (enumLoanTypes)(LoanTypeIndex + 1);
                objTradingFixedGridDTO.TradingFixedOblTypesDTO = new TradingFixedOblTypesDTO();

                var TradingFixedOblTypesDTO = objTradingFixedGridDTO.TradingFixedOblTypesDTO;

                // Null or empty text becomes 0. Any other text must parse as an int, so "12.5" or
                // "abc" throws FormatException and the catch runs. The same rule holds for the
                // four fields below.
                TradingFixedOblTypesDTO.EMI = !string.IsNullOrEmpty(TBusEMI)
                    ? int.Parse(TBusEMI)
                    : 0;

                TradingFixedOblTypesDTO.LoanAmount = !string.IsNullOrEmpty(TBusLoanAmount)
                    ? int.Parse(TBusLoanAmount)
                    : 0;

                TradingFixedOblTypesDTO.NoOfLeftEMI = !string.IsNullOrEmpty(TBusEMILeft)
                    ? int.Parse(TBusEMILeft)
                    : 0;

                TradingFixedOblTypesDTO.OutstandingAmount = !string.IsNullOrEmpty(TBusOutstandingAmount)
                    ? int.Parse(TBusOutstandingAmount)
                    : 0;

                TradingFixedOblTypesDTO.Tenure = !string.IsNullOrEmpty(TBusTenure)
                    ? int.Parse(TBusTenure)
                    : 0;

                // Reached only after all five parses succeed, so a row is never half-filled.
                lstTradingFixedDTO.Add(objTradingFixedGridDTO);

                // Hides every popup section and sets save mode back as the default for the next
                // open.
                IsTradingSegment = false;
                IsTBusinessInventory = false;
                IsTIncomeInventory = false;
                IsTSales = false;
                IsTPurchase = false;
                IsTSeasonlaity = false;
                IsTSave = true;
                IsTUpdate = false;
                IsLoanTypesVisible = false;

                // Setting -1 clears the loan-type selection, so the next AddLoanTypesData starts
                // blank, since that method does not clear the inputs itself.
                LoanTypeIndex = -1;
                TBusEMI = string.Empty;
                TBusLoanAmount = string.Empty;
                TBusEMILeft = string.Empty;
                TBusOutstandingAmount = string.Empty;
                TBusTenure = string.Empty;
            }
            catch (Exception)
            {
                IsLoading = false;
            }
        }
        /// <summary>
        /// Resets exactly as the end of SaveLoanType does, but without adding a row, so the
        /// loan-type entry is dropped.
        /// </summary>
        private void CloseUpdateLoanTypeCommandData()
        {
            IsTradingSegment = false;
            IsTBusinessInventory = false;
            IsTIncomeInventory = false;
            IsTSales = false;
            IsTPurchase = false;
            IsTSeasonlaity = false;
            IsTSave = true;
            IsTUpdate = false;
            IsLoanTypesVisible = false;

            LoanTypeIndex = -1;
            TBusEMI = string.Empty;
            TBusLoanAmount = string.Empty;
            TBusEMILeft = string.Empty;
            TBusOutstandingAmount = string.Empty;
            TBusTenure = string.Empty;
        }
        /// <summary>
        /// Identical to CloseUpdateLoanTypeCommandData.
        /// </summary>
        private void CloseLoanTypeCommandData()
        {
            IsTradingSegment = false;
            IsTBusinessInventory = false;
            IsTIncomeInventory = false;
            IsTSales = false;
            IsTPurchase = false;
            IsTSeasonlaity = false;
            IsTSave = true;
            IsTUpdate = false;
            IsLoanTypesVisible = false;

            LoanTypeIndex = -1;
            TBusEMI = string.Empty;
            TBusLoanAmount = string.Empty;
            TBusEMILeft = string.Empty;
            TBusOutstandingAmount = string.Empty;
            TBusTenure = string.Empty;
        }
        /// <summary>
        /// Opens the popup for a new loan type in save mode, with only the loan-types section
        /// visible, over a half-transparent black background (alpha 0.5). It relies on the earlier
        /// save or close having cleared the inputs.
        /// </summary>
        private void AddLoanTypesData()
        {
            IsTradingSegment = true;
            IsTBusinessInventory = false;
            IsTIncomeInventory = false;
            IsTSales = false;
            IsTPurchase = false;
            IsTSeasonlaity = false;
            IsTSave = true;
            IsTUpdate = false;
            IsLoanTypesVisible = true;
            TradingSegmentBGColor = Color.FromRgba(0, 0, 0, 0.5);
        }
        #endregion LoanType CommandData
        #region Purchase CmmandData
        /// <summary>
        /// Waits for the user's answer and removes the bill only on "Yes". The bill passed in is
        /// expected to be in lstTPurchasesBillDTO; if IndexOf returned -1, RemoveAt would throw.
        /// </summary>
        private async void DeleteTradingPurchaseData(TradingBillsDTO objTradingBillsDTO)
        {
            var result = await Application.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this item?", "Yes", "No");
            if (result == true)
            {
                int indexPurchase = lstTPurchasesBillDTO.IndexOf(objTradingBillsDTO);
                lstTPurchasesBillDTO.RemoveAt(indexPurchase);
            }
        }
        private void UpdateTPurchaseData()
        {
            try
            {
                // Looks up the bill by the id that EditTradingPurchaseData stored. Purchase bills
                // keep their id in the SalesUniqueId property too. SingleOrDefault throws if two
                // bills share an id, and that exception ends in the catch.
                TradingBillsDTO objTradingBillsDTOUpdate = lstTPurchasesBillDTO.SingleOrDefault(x => x.SalesUniqueId == PurchaseUniqueId);
                if (objTradingBillsDTOUpdate != null)
                {
                    objTradingBillsDTOUpdate.BillDate = TDate;
                    // Parsed as decimal, so an amount such as "1250.50" is accepted, unlike the
                    // int fields of loan types.
                    objTradingBillsDTOUpdate.BillAmount = !string.IsNullOrEmpty(TSalesBillAmt)
                        ? decimal.Parse(TSalesBillAmt)
                        : 0;
                }

                // If no bill matched, IndexOf(null) gives -1, the indexer throws and the catch
                // leaves the popup open in update mode.
                int indexUpdate = lstTPurchasesBillDTO.IndexOf(objTradingBillsDTOUpdate);
                lstTPurchasesBillDTO[indexUpdate] = objTradingBillsDTOUpdate;

                IsTradingSegment = false;
                IsTBusinessInventory = false;
                IsTIncomeInventory = false;
                IsTSales = false;
                IsTPurchase = false;
                IsTSeasonlaity = false;
                IsTSave = true;
                IsTUpdate = false;
                // The date input resets to the current time, not to a blank value.
                TDate = DateTime.Now;
                TSalesBillAmt = string.Empty;
            }
            catch (Exception)
            {
                IsLoading = false;
            }
        }
        /// <summary>
        /// Leaves the list untouched, so anything typed since EditTradingPurchaseData is dropped.
        /// </summary>
        private void CloseTUpdatePurchaseData()
        {
            IsTradingSegment = false;
            IsTBusinessInventory = false;
            IsTIncomeInventory = false;
            IsTSales = false;
            IsTPurchase = false;
            IsTSeasonlaity = false;
            IsTSave = true;
            IsTUpdate = false;
            TDate = DateTime.Now;
            TSalesBillAmt = string.Empty;
        }
        /// <summary>
        /// Purchase and sales editing share the TDate and TSalesBillAmt inputs; only the stored id
        /// property and the section flag differ. This call must come before UpdateTPurchaseData,
        /// which finds the bill through PurchaseUniqueId.
        /// </summary>
        private void EditTradingPurchaseData(TradingBillsDTO objTradingBillsDTO)
        {
            PurchaseUniqueId = objTradingBillsDTO.SalesUniqueId;
            TDate = objTradingBillsDTO.BillDate;
            // ToString and the later decimal.Parse both use the current culture, so the amount
            // converts back to the same value.
            TSalesBillAmt = objTradingBillsDTO.BillAmount.ToString();

            IsTradingSegment = true;
            IsTBusinessInventory = false;
            IsTIncomeInventory = false;
            IsTSales = false;
            IsTPurchase = true;
            IsTSeasonlaity = false;
            TradingSegmentBGColor = Color.FromRgba(0, 0, 0, 0.5);
            IsTSave = false;
            IsTUpdate = true;
        }
        #endregion
        #region Sales CommandData
        /// <summary>
        /// Same confirm-then-remove flow as DeleteTradingPurchaseData, applied to
        /// lstTSalesBillsDTO.
        /// </summary>
        private async void DeleteIncomeSalesData(TradingBillsDTO objTradingBillsDTO)
        {
            var result = await Application.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this item?", "Yes", "No");
            if (result == true)
            {
                int indexSales = lstTSalesBillsDTO.IndexOf(objTradingBillsDTO);
                lstTSalesBillsDTO.RemoveAt(indexSales);
            }
        }
        private void UpdateTSalesData()
        {
            try
            {
                // Matches on SalesUniqueId, which EditIncomeSalesData sets. The rest follows
                // UpdateTPurchaseData: an unparsable amount or no match throws into the catch
                // before the popup closes.
                TradingBillsDTO objTradingBillsDTOUpdate = lstTSalesBillsDTO.SingleOrDefault(x => x.SalesUniqueId == SalesUniqueId);
                if (objTradingBillsDTOUpdate != null)
                {
                    objTradingBillsDTOUpdate.BillDate = TDate;
                    objTradingBillsDTOUpdate.BillAmount = !string.IsNullOrEmpty(TSalesBillAmt)
                        ? decimal.Parse(TSalesBillAmt)
                        : 0;
                }

                int indexUpdate = lstTSalesBillsDTO.IndexOf(objTradingBillsDTOUpdate);
                lstTSalesBillsDTO[indexUpdate] = objTradingBillsDTOUpdate;

                IsTradingSegment = false;
                IsTBusinessInventory = false;
                IsTIncomeInventory = false;
                IsTSales = false;
                IsTPurchase = false;
                IsTSeasonlaity = false;
                IsTSave = true;
                IsTUpdate = false;
                TDate = DateTime.Now;
                TSalesBillAmt = string.Empty;
            }
            catch (Exception)
            {
                IsLoading = false;
            }
        }
        /// <summary>
        /// Same reset as CloseTUpdatePurchaseData; the inputs it clears are shared by both bill
        /// kinds.
        /// </summary>
        private void CloseTUpdateSalesData()
        {
            IsTradingSegment = false;
            IsTBusinessInventory = false;
            IsTIncomeInventory = false;
            IsTSales = false;
            IsTPurchase = false;
            IsTSeasonlaity = false;
            IsTSave = true;
            IsTUpdate = false;
            TDate = DateTime.Now;
            TSalesBillAmt = string.Empty;
        }
        /// <summary>
        /// Opens the popup with the sales section in update mode and stores the id that
        /// UpdateTSalesData will look up.
        /// </summary>
        private void EditIncomeSalesData(TradingBillsDTO objTradingBillsDTO)
        {
            SalesUniqueId = objTradingBillsDTO.SalesUniqueId;
            TDate = objTradingBillsDTO.BillDate;
            TSalesBillAmt = objTradingBillsDTO.BillAmount.ToString();

            IsTradingSegment = true;
            IsTBusinessInventory = false;
            IsTIncomeInventory = false;
            IsTSales = true;
            IsTPurchase = false;
            IsTSeasonlaity = false;
            TradingSegmentBGColor = Color.FromRgba(0, 0, 0, 0.5);
            IsTSave = false;
            IsTUpdate = true;
        }
        #endregion
        #region IncomeInventory CommandData
        /// <summary>
        /// Removes a monthly sale entry only after the user confirms with "Yes".
        /// </summary>
        private async void DeleteIncomeInventoryData(TradingMonthlySaleDTO objTradingMonthlySaleDTO)
        {
            var result = await Application.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this item?", "Yes", "No");
            if (result == true)
            {
                int indexInventory = lstTMonthlySaleDTOData.IndexOf(objTradingMonthlySaleDTO);
                lstTMonthlySaleDTOData.RemoveAt(indexInventory);
            }
        }
        private void UpdateTIncomeInventoryData()
        {
            try
            {
                // Finds the entry by the id EditIncomeInventoryData stored; any failure below ends
                // in the catch with the popup still open.
                TradingMonthlySaleDTO objTradingMonthlySaleDTOUpdate = lstTMonthlySaleDTOData.SingleOrDefault(x => x.UniqueInventoryId == UniqueIncomeInventoryId);
                if (objTradingMonthlySaleDTOUpdate != null)
                {
                    // The product name comes from lstTBusinessInventoryParticular at the selected
                    // index. An index of -1 or one past the end throws inside ElementAt.
                    objTradingMonthlySaleDTOUpdate.ProductMonthlySaleType = lstTBusinessInventoryParticular.ElementAt(ItemIndex);
                    objTradingMonthlySaleDTOUpdate.A = !string.IsNullOrEmpty(TQuantityData)
                        ? decimal.Parse(TQuantityData)
                        : 0;
                    // This is the inverse of the shift in EditIncomeInventoryData: a stored value
                    // 2 becomes index 1 on edit and 1 + 1 = 2 here.
                    objTradingMonthlySaleDTOUpdate.B = (DayOrMonth)(TDateIndex + 1);
                    objTradingMonthlySaleDTOUpdate.C = !string.IsNullOrEmpty(TUnitSalePrice)
                        ? decimal.Parse(TUnitSalePrice)
                        : 0;
                }

                int indexUpdate = lstTMonthlySaleDTOData.IndexOf(objTradingMonthlySaleDTOUpdate);
                lstTMonthlySaleDTOData[indexUpdate] = objTradingMonthlySaleDTOUpdate;

                IsTradingSegment = false;
                IsTBusinessInventory = false;
                // Unlike the other update methods, this one and the business inventory update also
                // clear the error flag.
                IsErrorTradingVisible = false;
                IsTIncomeInventory = false;
                IsTSales = false;
                IsTPurchase = false;
                IsTSeasonlaity = false;
                IsTSave = true;
                IsTUpdate = false;
                // -1 clears both selections, so the form opens blank next time.
                ItemIndex = -1;
                TQuantityData = string.Empty;
                TDateIndex = -1;
                TUnitSalePrice = string.Empty;
            }
            catch (Exception)
            {
                IsLoading = false;
            }
        }
        private void CloseTUpdateIncomeInventoryData()
        {
            IsTradingSegment = false;
            IsTBusinessInventory = false;
            IsTIncomeInventory = false;
            IsTSales = false;
            IsTPurchase = false;
            IsTSeasonlaity = false;
            IsTSave = true;
            IsTUpdate = false;
            ItemIndex = -1;
            TQuantityData = string.Empty;
            TDateIndex = -1;
            TUnitSalePrice = string.Empty;
        }
        private void EditIncomeInventoryData(TradingMonthlySaleDTO objTradingMonthlySaleDTO)
        {
            UniqueIncomeInventoryId = objTradingMonthlySaleDTO.UniqueInventoryId;

            // Selects the product by finding its name in the particulars list. If that name is no
            // longer in the list, IndexOf gives -1 and the selection shows empty.
            int index = lstTBusinessInventoryParticular.IndexOf(objTradingMonthlySaleDTO.ProductMonthlySaleType);
            ItemIndex = index;

            TQuantityData = objTradingMonthlySaleDTO.A.ToString();

            int monthIndex = (int)objTradingMonthlySaleDTO.B;
            // Enum values are one above the selection index, so value 1 maps to index 0.
            TDateIndex = monthIndex - 1;

            TUnitSalePrice = objTradingMonthlySaleDTO.C.ToString();

            IsTradingSegment = true;
            IsTBusinessInventory = false;
            IsTIncomeInventory = true;
            IsTSales = false;
            IsTPurchase = false;
            IsTSeasonlaity = false;
            TradingSegmentBGColor = Color.FromRgba(0, 0, 0, 0.5);
            IsTSave = false;
            IsTUpdate = true;
        }
        #endregion
        #region BusinessInventory CommandData
        /// <summary>
        /// Clears the item name, quantity and price inputs without changing either inventory list.
        /// </summary>
        private void CloseTUpdateBusinessInventoryData()
        {
            IsTradingSegment = false;
            IsTBusinessInventory = false;
            IsTIncomeInventory = false;
            IsTSales = false;
            IsTPurchase = false;
            IsTSeasonlaity = false;
            IsTSave = true;
            IsTUpdate = false;

            TBusItem = string.Empty;
            TQuantityValue = string.Empty;
            TBusPurchasePricePerUnit = string.Empty;
        }
        /// <summary>
        /// Removes the row and its name from lstTBusinessInventoryParticular, which keeps the two
        /// lists in step. The particulars list supplies the product choices used at ElementAt and
        /// IndexOf in the monthly sale methods. If two rows share a name, IndexOf removes the first
        /// match.
        /// </summary>
        private async void DeleteBusinessInventoryData(TradingInventoryDTO objTradingInventoryDTO)
        {
            var result = await Application.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this item?", "Yes", "No");
            if (result == true)
            {
                string removeProdPart = objTradingInventoryDTO.Particulars;
                int index = lstTBusinessInventorysheetDTOData.IndexOf(objTradingInventoryDTO);
                lstTBusinessInventorysheetDTOData.RemoveAt(index);
                int indexPart = lstTBusinessInventoryParticular.IndexOf(removeProdPart);
                lstTBusinessInventoryParticular.RemoveAt(indexPart);
            }
        }
        private void UpdateTBusinessInventoryData()
        {
            try
            {
                // The row is found by the id that EditBusinessInventoryData stored.
                TradingInventoryDTO objTradingInventoryDTOUpdate = lstTBusinessInventorysheetDTOData.SingleOrDefault(x => x.UniqueTradingInventoryId == BusinessInventoryUniqueId);
                if (objTradingInventoryDTOUpdate != null)
                {
                    // The old name is kept so its entry in the particulars list can still be found
                    // after Particulars is overwritten.
                    string removeItem = objTradingInventoryDTOUpdate.Particulars;
                    objTradingInventoryDTOUpdate.Particulars = TBusItem;
                    objTradingInventoryDTOUpdate.Quantity = !string.IsNullOrEmpty(TQuantityValue)
                        ? int.Parse(TQuantityValue)
                        : 0;
                    // Parsed as int, so a price typed with decimals throws and the catch leaves
                    // the edit open.
                    objTradingInventoryDTOUpdate.Purchase = !string.IsNullOrEmpty(TBusPurchasePricePerUnit)
                        ? int.Parse(TBusPurchasePricePerUnit)
                        : 0;

                    // Writes the new name into the old name's slot, so the product keeps its
                    // position in the particulars list. If the old name were missing, the index
                    // would be -1 and the assignment would throw.
                    int newPart = lstTBusinessInventoryParticular.IndexOf(removeItem);
                    lstTBusinessInventoryParticular[newPart] = TBusItem;
                }

                int indexUpdate = lstTBusinessInventorysheetDTOData.IndexOf(objTradingInventoryDTOUpdate);
                lstTBusinessInventorysheetDTOData[indexUpdate] = objTradingInventoryDTOUpdate;

                IsTradingSegment = false;
                IsTBusinessInventory = false;
                IsErrorTradingVisible = false;
                IsTIncomeInventory = false;
                IsTSales = false;
                IsTPurchase = false;
                IsTSeasonlaity = false;
                IsTSave = true;
                IsTUpdate = false;
                TBusItem = string.Empty;
                TQuantityValue = string.Empty;
                TBusPurchasePricePerUnit = string.Empty;
            }
            catch (Exception)
            {
                IsLoading = false;
            }
        }
        /// <summary>
        /// Loads the row into the item, quantity and price inputs and opens the business inventory
        /// section in update mode. UpdateTBusinessInventoryData depends on the id stored here.
        /// </summary>
        private void EditBusinessInventoryData(TradingInventoryDTO objTradingInventoryDTO)
        {
            BusinessInventoryUniqueId = objTradingInventoryDTO.UniqueTradingInventoryId;

            TBusItem = objTradingInventoryDTO.Particulars;

            TQuantityValue = objTradingInventoryDTO.Quantity.ToString();

            TBusPurchasePricePerUnit = objTradingInventoryDTO.Purchase.ToString();

            IsTradingSegment = true;
            IsTIncomeInventory = false;
            IsTSales = false;
            IsTPurchase = false;
            IsTSeasonlaity = false;
            IsTBusinessInventory = true;
            TradingSegmentBGColor = Color.FromRgba(0, 0, 0, 0.5);
            IsTSave = false;
            IsTUpdate = true;
        }
        #endregion
    }
}
