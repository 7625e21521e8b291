/*
 * Runs the trading-segment popups of a page view model. Add methods open a shared overlay with one
 * section flag set, Save methods validate the text fields, build DTOs and append them to lists,
 * and Close methods hide the overlay and clear the inputs. All popups share IsTradingSegment and
 * the section flags IsTBusinessInventory, IsTIncomeInventory, IsTSales, IsTPurchase and
 * IsTSeasonlaity, so each entry point rewrites them. Item names saved by
 * SaveTBusinessInventoryData join lstTBusinessInventoryParticular, which SaveTIncomeInventoryData
 * reads by picker index. Seasonality works as edit-then-save: EditTSeasonalityData records a row's
 * id and month flags, and SaveSeasonalityData writes the checkboxes back to that row.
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
        /// <summary>
        /// Appends one sales bill and closes the popup, with no validation. A blank amount is
        /// stored as zero, and each call gets a new Guid, so repeated saves add separate entries.
        /// If decimal.Parse throws on non-numeric text, the catch only clears IsLoading, so the
        /// popup and its inputs stay as they were.
        /// </summary>
        void SaveTSalesData()
        {
            try
            {
                TradingBillsDTO objTradingBillsDTO = new TradingBillsDTO();
                objTradingBillsDTO.SalesUniqueId = Guid.NewGuid();
                objTradingBillsDTO.BillDate = TDate;
                objTradingBillsDTO.BillAmount = !string.IsNullOrEmpty(TSalesBillAmt) ? decimal.Parse(TSalesBillAmt) : decimal.Zero;
                lstTSalesBillsDTO.Add(objTradingBillsDTO);
                IsTradingSegment = false;
                IsTBusinessInventory = false;
                IsTIncomeInventory = false;
                IsTSales = false;
                IsTPurchase = false;
                IsTSeasonlaity = false;
                IsErrorTradingVisible = false;
                // Resets the fields so the next AddTSalesData opens on today's date with an empty
                // amount.
                TDate = DateTime.Now;
                TSalesBillAmt = string.Empty;
            }
            catch (Exception ex)
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Hides the popup without adding a bill and discards the entered date and amount.
        /// </summary>
        void CloseTSalesData()
        {
            IsTradingSegment = false;
            IsTBusinessInventory = false;
            IsTIncomeInventory = false;
            IsTSales = false;
            IsTPurchase = false;
            IsTSeasonlaity = false;
            TDate = DateTime.Now;
            TSalesBillAmt = string.Empty;
        }

        /// <summary>
        /// Opens the overlay on the sales section. The color has alpha 0.5, a half-transparent
        /// black backdrop.
        /// </summary>
        void AddTSalesData()
        {
            IsTradingSegment = true;
            IsTBusinessInventory = false;
            IsTIncomeInventory = false;
            IsTSales = true;
            IsTPurchase = false;
            IsTSeasonlaity = false;
            TradingSegmentBGColor = new Color(0, 0, 0, 0.5);
        }

        /// <summary>
        /// Checks the inputs in a fixed order and stops at the first failure, which leaves the
        /// popup open with the inputs intact. The zero checks compare against the exact text "0"
        /// and do not parse the value first.
        /// </summary>
        void SaveTIncomeInventoryData()
        {
            try
            {
                if (ItemIndex == -1)
                {
                    TradingSegmentDisplayError("Please Select Item.");
                    return;
                }

                if (string.IsNullOrEmpty(TQuantityData) || TQuantityData == "0")
                {
                    TradingSegmentDisplayError("Please enter Quantity.");
                    return;
                }


                if (string.IsNullOrEmpty(TUnitSalePrice) || TUnitSalePrice == "0")
                {
                    TradingSegmentDisplayError("Please enter Unit Sale Price.");
                    return;
                }

                if (TDateIndex == -1)
                {
                    TradingSegmentDisplayError("Please enter No of Days.");
                    return;
                }


                TradingMonthlySaleDTO objTradingMonthlySaleDTO = new TradingMonthlySaleDTO();
                objTradingMonthlySaleDTO.UniqueInventoryId = Guid.NewGuid();
                // ItemIndex is a position in lstTBusinessInventoryParticular, so it must match the
                // order in which names were added there. It has already been checked against -1.
                objTradingMonthlySaleDTO.ProductMonthlySaleType = lstTBusinessInventoryParticular.ElementAt(ItemIndex);
                objTradingMonthlySaleDTO.A = !string.IsNullOrEmpty(TQuantityData) ? decimal.Parse(TQuantityData) : decimal.Zero;
                // Shifts the zero-based picker index by one. For example, index 0 becomes
                // (DayOrMonth)1 and index 1 becomes (DayOrMonth)2.
                objTradingMonthlySaleDTO.B = (DayOrMonth)(TDateIndex + 1);
                objTradingMonthlySaleDTO.C = !string.IsNullOrEmpty(TUnitSalePrice) ? decimal.Parse(TUnitSalePrice) : decimal.Zero;
                lstTMonthlySaleDTOData.Add(objTradingMonthlySaleDTO);
                // Resetting both indexes to -1 makes the next save fail validation until the user
                // picks an item and a day/month option again.
                ItemIndex = -1;
                TQuantityData = string.Empty;
                TDateIndex = -1;
                TUnitSalePrice = string.Empty;
                IsTradingSegment = false;
                IsErrorTradingVisible = false;
                IsTBusinessInventory = false;
                IsTIncomeInventory = false;
                IsTSales = false;
                IsTPurchase = false;
                IsTSeasonlaity = false;
            }
            catch (Exception ex)
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Hides the popup without saving. It resets the pickers to -1 and clears the quantity and
        /// price text.
        /// </summary>
        void CloseTIncomeInventoryData()
        {
            IsTradingSegment = false;
            IsTBusinessInventory = false;
            IsTIncomeInventory = false;
            IsTSales = false;
            IsTPurchase = false;
            IsTSeasonlaity = false;
            ItemIndex = -1;
            TQuantityData = string.Empty;
            TDateIndex = -1;
            TUnitSalePrice = string.Empty;
        }

        /// <summary>
        /// Opens the overlay on the income-inventory section, using the same half-transparent
        /// backdrop as the other Add methods.
        /// </summary>
        void AddTIncomeInventoryData()
        {
            IsTradingSegment = true;
            IsTBusinessInventory = false;
            IsTIncomeInventory = true;
            IsTSales = false;
            IsTPurchase = false;
            IsTSeasonlaity = false;
            TradingSegmentBGColor = new Color(0, 0, 0, 0.5);
        }

        /// <summary>
        /// Writes the twelve month checkboxes back to the row chosen in EditTSeasonalityData,
        /// matched by UniqueSeasonalityId. SingleOrDefault throws if two rows share that id, and
        /// the catch then only clears IsLoading.
        /// </summary>
        void SaveSeasonalityData()
        {
            try
            {
                TradingSeasonilityDTO objTSDTO = lstTSeasonilityDTOData.SingleOrDefault(x => x.UniqueId == UniqueSeasonalityId);
                if (objTSDTO != null)
                {
                    objTSDTO.M1 = TjanCheckboxValue;
                    objTSDTO.M2 = TfebCheckboxValue;
                    objTSDTO.M3 = TmarCheckboxValue;
                    objTSDTO.M4 = TaprCheckboxValue;
                    objTSDTO.M5 = TmayCheckboxValue;
                    objTSDTO.M6 = TjunCheckboxValue;
                    objTSDTO.M7 = TjulyCheckboxValue;
                    objTSDTO.M8 = TaugCheckboxValue;
                    objTSDTO.M9 = TsepCheckboxValue;
                    objTSDTO.M10 = ToctCheckboxValue;
                    objTSDTO.M11 = TnovCheckboxValue;
                    objTSDTO.M12 = TdecCheckboxValue;
                }

                // Puts the same object back at its own index. This goes through the list's indexer
                // instead of only changing the object's fields.
                var objVal = lstTSeasonilityDTOData.IndexOf(objTSDTO);
                lstTSeasonilityDTOData[objVal] = objTSDTO;

                IsTradingSegment = false;
                IsTBusinessInventory = false;
                IsTIncomeInventory = false;
                IsTSales = false;
                IsTPurchase = false;
                IsTSeasonlaity = false;

                // Changes the edit/update mode flags after the save.
                IsTradingEdit = false;
                IsTradingUpdate = true;
                IsErrorTradingVisible = false;
                // Clears the checkboxes so stale month values are not shown. EditTSeasonalityData
                // reloads them from the row anyway.
                TjanCheckboxValue = false;
                TfebCheckboxValue = false;
                TmarCheckboxValue = false;
                TaprCheckboxValue = false;
                TmayCheckboxValue = false;
                TjunCheckboxValue = false;
                TjulyCheckboxValue = false;
                TaugCheckboxValue = false;
                TsepCheckboxValue = false;
                ToctCheckboxValue = false;
                TnovCheckboxValue = false;
                TdecCheckboxValue = false;
            }
            catch (Exception ex)
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Hides the popup but leaves the checkboxes and UniqueSeasonalityId as they are. The next
        /// EditTSeasonalityData overwrites them.
        /// </summary>
        void CloseSeasonalityData()
        {
            IsTradingSegment = false;
            IsTBusinessInventory = false;
            IsTIncomeInventory = false;
            IsTSales = false;
            IsTPurchase = false;
            IsTSeasonlaity = false;
        }

        /// <summary>
        /// Loads a row into the popup. UniqueSeasonalityId must be set here, because it is the only
        /// key SaveSeasonalityData uses to find the row. M1 through M12 map in order to the January
        /// through December checkboxes.
        /// </summary>
        void EditTSeasonalityData(TradingSeasonilityDTO objTradingSeasonilityDTO)
        {
            SeasonalityValue = (int)objTradingSeasonilityDTO.SeasonilityType;
            UniqueSeasonalityId = objTradingSeasonilityDTO.UniqueId;
            IsTradingSegment = true;
            IsTBusinessInventory = false;
            IsTIncomeInventory = false;
            IsTSales = false;
            IsTPurchase = false;
            IsTSeasonlaity = true;
            TradingSegmentBGColor = new Color(0, 0, 0, 0.5);
            TjanCheckboxValue = objTradingSeasonilityDTO.M1;
            TfebCheckboxValue = objTradingSeasonilityDTO.M2;
            TmarCheckboxValue = objTradingSeasonilityDTO.M3;
            TaprCheckboxValue = objTradingSeasonilityDTO.M4;
            TmayCheckboxValue = objTradingSeasonilityDTO.M5;
            TjunCheckboxValue = objTradingSeasonilityDTO.M6;
            TjulyCheckboxValue = objTradingSeasonilityDTO.M7;
            TaugCheckboxValue = objTradingSeasonilityDTO.M8;
            TsepCheckboxValue = objTradingSeasonilityDTO.M9;
            ToctCheckboxValue = objTradingSeasonilityDTO.M10;
            TnovCheckboxValue = objTradingSeasonilityDTO.M11;
            TdecCheckboxValue = objTradingSeasonilityDTO.M12;
        }

        /// <summary>
        /// Shows exactly one sales-period section for picker indexes 0 to 3: per day, weekly,
        /// monthly and yearly. Any other value, such as -1, leaves all four flags unchanged.
        /// </summary>
        void TSalesTypeChanged()
        {
            if (SalesTIndex == 0)
            {
                IsTPerDaySales = true;
                IsTWeeklySales = false;
                IsTMonthlySales = false;
                IsYearlysale = false;
            }
            else if (SalesTIndex == 1)
            {
                IsTPerDaySales = false;
                IsTWeeklySales = true;
                IsTMonthlySales = false;
                IsYearlysale = false;
            }
            else if (SalesTIndex == 2)
            {
                IsTPerDaySales = false;
                IsTWeeklySales = false;
                IsTMonthlySales = true;
                IsYearlysale = false;
            }
            else if (SalesTIndex == 3)
            {
                IsTPerDaySales = false;
                IsTWeeklySales = false;
                IsTMonthlySales = false;
                IsYearlysale = true;
            }
        }

        /// <summary>
        /// Adds an inventory row and also appends its name to the list that the income-inventory
        /// picker uses. Duplicate names are not checked, so the same name can appear twice in that
        /// list.
        /// </summary>
        void SaveTBusinessInventoryData()
        {
            try
            {
                if (string.IsNullOrEmpty(TBusItem))
                {
                    TradingSegmentDisplayError("Please Enter Item Name.");
                    return;
                }

                if (string.IsNullOrEmpty(TQuantityValue) || TQuantityValue == "0")
                {
                    TradingSegmentDisplayError("Please enter Quantity.");
                    return;
                }

                if (string.IsNullOrEmpty(TBusPurchasePricePerUnit) || TBusPurchasePricePerUnit == "0")
                {
                    TradingSegmentDisplayError("Please enter Purchase Price Per Unit.");
                    return;
                }

                TradingInventoryDTO objTradingInventoryDTO = new TradingInventoryDTO();
                TPerticularValue = TBusItem;
                // The name is added before int.Parse runs. If parsing then throws, the name stays
                // in the picker list without a matching inventory row.
                lstTBusinessInventoryParticular.Add(TPerticularValue);
                objTradingInventoryDTO.UniqueTradingInventoryId = Guid.NewGuid();
                objTradingInventoryDTO.Particulars = TBusItem;
                // int.Parse accepts whole numbers only. Text such as "2.5" throws, and the catch
                // below leaves the popup open.
                objTradingInventoryDTO.Quantity = !string.IsNullOrEmpty(TQuantityValue) ? int.Parse(TQuantityValue) : 0;
                objTradingInventoryDTO.Purchase = !string.IsNullOrEmpty(TBusPurchasePricePerUnit) ? int.Parse(TBusPurchasePricePerUnit) : 0;
                lstTBusinessInventorysheetDTOData.Add(objTradingInventoryDTO);
                // Only IsTradingSegment and IsTBusinessInventory are cleared here. The other
                // section flags are already false, because AddTBusinessInventoryDetails set them
                // that way.
                IsTradingSegment = false;
                IsTBusinessInventory = false;
                IsErrorTradingVisible = false;
                TBusItem = string.Empty;
                TQuantityValue = string.Empty;
                TBusPurchasePricePerUnit = string.Empty;
            }
            catch (Exception ex)
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Shows the message in the popup and stops any loading indicator. Callers return right
        /// after, so nothing is saved and the inputs are kept for correction.
        /// </summary>
        void TradingSegmentDisplayError(string msg)
        {
            IsErrorTradingVisible = true;
            ErrorTradingMessage = msg;
            IsLoading = false;
        }

        /// <summary>
        /// Hides the overlay and discards the item name, quantity and unit price without adding
        /// anything to either list.
        /// </summary>
        void CloseTBusinessInventoryDetails()
        {
            IsTradingSegment = false;
            IsTBusinessInventory = false;
            IsTIncomeInventory = false;
            IsTSales = false;
            IsTPurchase = false;
            IsTSeasonlaity = false;
            TBusItem = string.Empty;
            TQuantityValue = string.Empty;
            TBusPurchasePricePerUnit = string.Empty;
        }

        /// <summary>
        /// Opens the overlay on the business-inventory section. All other section flags are cleared
        /// first, so only one section is visible.
        /// </summary>
        void AddTBusinessInventoryDetails()
        {
            IsTradingSegment = true;
            IsTIncomeInventory = false;
            IsTSales = false;
            IsTPurchase = false;
            IsTSeasonlaity = false;
            IsTBusinessInventory = true;
            TradingSegmentBGColor = new Color(0, 0, 0, 0.5);
        }

        #region INavigationAware
        /// <summary>
        /// Required by INavigationAware. Nothing is done when leaving the page.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// No state is read from the navigation parameters on arrival. The lists and flags keep
        /// whatever values they already had.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }
        #endregion
    }
}
