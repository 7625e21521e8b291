/*
 * Backs the Kirana segment form: it keeps the picker option lists, selected indices and row
 * collections for business inventory, monthly sales, seasonality, sales and purchase bills and
 * fixed loan obligations. The constructor binds every UI command to a handler and fills each
 * picker by turning an enum into an int-to-description dictionary, whose values become the list
 * shown. Popups share one set of visibility flags and an IsSave/IsUpdate pair, so each handler
 * sets all of them together to show one panel. Loan rows follow a cycle: EditLoanType loads a row
 * into the fields and records its UniqueLoanTypeId, then UpdateLoanType writes the parsed fields
 * back into that row and clears the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CRMApp.Models.CRM;
using CRMApp.UtilityComponents;
using Microsoft.AppCenter.Crashes;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace CRMApp.ViewModels
{
    public partial class KiranaSegmentPageViewModel : BindableBase, INavigationAware
    {
        #region Fields 
        #region Private

        #region Kirana Segment Dropdowns        
        /// <summary>
        /// Starts true so the popup opens in add mode; EditLoanType switches it to false with
        /// IsUpdate true, and UpdateLoanType switches it back.
        /// </summary>
        bool _IsSave = true;
        /// <summary>
        /// Captured once when the view model is built, not when the form is saved.
        /// </summary>
        DateTime _Date = DateTime.Now;
        bool _IsKiranaEnabled = true;
        /// <summary>
        /// An index of -1 means no option is selected in the bound picker; the same convention
        /// holds for every index field here.
        /// </summary>
        int _KachhaBillsIndex = -1;
        int _BusinessExpIndex = -1;
        int _SalesDataIndex = -1;
        /// <summary>
        /// Each list holds the enum descriptions in the order they were added to the matching
        /// dictionary, so a picker index points into that order.
        /// </summary>
        List<string> _lstKachhaBills = new List<string>();
        List<string> _lstBusinessExp = new List<string>();
        List<string> _lstSalesData = new List<string>();
        #endregion

        #region BusinessInventory
        /// <summary>
        /// Options for the business inventory sales picker, built from enuSales in the constructor.
        /// </summary>
        List<string> _lstSales = new List<string>();
        int _SalesIndex = -1;
        /// <summary>
        /// Rows added through the business inventory popup; being observable, additions and
        /// removals update the bound list view.
        /// </summary>
        ObservableCollection<BusinessInventorysheetDTO> _lstBusinessInventorysheetDTOData = new ObservableCollection<BusinessInventorysheetDTO>();
        ObservableCollection<string> _lstBusinessInventoryParticular = new ObservableCollection<string>();
        #endregion

        #region Seasonality

        #region List<string>
        /// <summary>
        /// One option list per month, each built from the full enuSeasonility set, so each month's
        /// picker has its own copy of the options.
        /// </summary>
        List<string> _lstjanSeasonality = new List<string>();
        List<string> _lstfebSeasonality = new List<string>();
        List<string> _lstmarSeasonality = new List<string>();
        List<string> _lstaprSeasonality = new List<string>();
        List<string> _lstmaySeasonality = new List<string>();
        List<string> _lstjunSeasonality = new List<string>();
        List<string> _lstjulySeasonality = new List<string>();
        List<string> _lstaugSeasonality = new List<string>();
        List<string> _lstsepSeasonality = new List<string>();
        List<string> _lstoctSeasonality = new List<string>();
        List<string> _lstnovSeasonality = new List<string>();
        List<string> _lstdecSeasonality = new List<string>();
        #endregion
        #endregion

        #region IncomeInventory
        /// <summary>
        /// Selections for the monthly sale item and the day-or-month picker used by the income
        /// inventory popup.
        /// </summary>
        int _ItemIndex = -1;
        int _DateIndex = -1;
        List<string> _lstItems = new List<string>();
        List<string> _lstDate = new List<string>();
        /// <summary>
        /// Monthly sale rows; the edit and delete commands get a MonthlySaleDTO from these rows as
        /// their parameter.
        /// </summary>
        ObservableCollection<MonthlySaleDTO> _lstMonthlySaleDTOData = new ObservableCollection<MonthlySaleDTO>();
        ObservableCollection<string> _lstSeasonility = new ObservableCollection<string>();
        ObservableCollection<SeasonilityDTO> _lstSeasonilityDTO = new ObservableCollection<SeasonilityDTO>();
        #endregion

        /// <summary>
        /// Sales and purchase bill rows, kept in separate collections though they use the same
        /// BillsDTO type.
        /// </summary>
        ObservableCollection<BillsDTO> _lstSalesBillsDTO = new ObservableCollection<BillsDTO>();
        ObservableCollection<BillsDTO> _lstKPurchasesBillDTO = new ObservableCollection<BillsDTO>();

        #region Kirana Loan Types 
        /// <summary>
        /// Maps to enumLoanTypes by offset: index 0 stands for enum value 1, as the conversions in
        /// EditLoanType and UpdateLoanType show.
        /// </summary>
        int _LoanTypeIndex = -1;
        List<string> _lstLoanType = new List<string>();
        /// <summary>
        /// Loan obligation rows; UpdateLoanType finds a row here by UniqueLoanTypeId and
        /// DeleteLoanType removes one by reference.
        /// </summary>
        ObservableCollection<KiranaFixedDTO> _lstKiranaFixedDTO = new ObservableCollection<KiranaFixedDTO>();
        #endregion
        #endregion

        #region Kirana Segment Dictionary
        /// <summary>
        /// Enum value to description lookups, one per picker; the month dictionaries hold the same
        /// entries but are separate objects.
        /// </summary>
        Dictionary<int, string> Sales = new Dictionary<int, string>();
        Dictionary<int, string> JanSales = new Dictionary<int, string>();
        Dictionary<int, string> FebSales = new Dictionary<int, string>();
        Dictionary<int, string> MarSales = new Dictionary<int, string>();
        Dictionary<int, string> AprSales = new Dictionary<int, string>();
        Dictionary<int, string> MaySales = new Dictionary<int, string>();
        Dictionary<int, string> JunSales = new Dictionary<int, string>();
        Dictionary<int, string> JulySales = new Dictionary<int, string>();
        Dictionary<int, string> AugSales = new Dictionary<int, string>();
        Dictionary<int, string> SepSales = new Dictionary<int, string>();
        Dictionary<int, string> OctSales = new Dictionary<int, string>();
        Dictionary<int, string> NovSales = new Dictionary<int, string>();
        Dictionary<int, string> DecSales = new Dictionary<int, string>();

        /// <summary>
        /// Lookups behind the income inventory item picker, its day-or-month picker and
        /// seasonality.
        /// </summary>
        Dictionary<int, string> Items = new Dictionary<int, string>();
        Dictionary<int, string> Dates = new Dictionary<int, string>();
        Dictionary<int, string> Seasonility = new Dictionary<int, string>();

        /// <summary>
        /// Lookup behind lstLoanType, filled from enumLoanTypes.
        /// </summary>
        Dictionary<int, string> LoanType = new Dictionary<int, string>();

        /// <summary>
        /// Lookups behind the three Kirana dropdowns, filled from enumKachhaBills, enumBusinessExp
        /// and enumSalesData.
        /// </summary>
        Dictionary<int, string> KachhaBills = new Dictionary<int, string>();
        Dictionary<int, string> BusinessExp = new Dictionary<int, string>();
        Dictionary<int, string> SalesData = new Dictionary<int, string>();
        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// Prism builds this view model and passes in the navigation service; every command and
        /// every picker list exists once the constructor returns.
        /// </summary>
        public KiranaSegmentPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Kirana Segment";
            // Each popup has add, close and save commands that raise or lower the shared
            // visibility flags.
            AddBusinessInventory = new Command(AddBusinessInventoryDetails);
            CloseBusinessInventory = new Command(CloseBusinessInventoryDetails);
            SaveBusinessInventory = new Command(SaveBusinessInventoryData);
            SaveKiranaSegment = new Command(SaveKiranaSegmentData);

            SalesTypeChangedCommand = new Command(SalesTypeChanged);
            AddIncomeInventory = new Command(AddIncomeInventoryData);
            CloseIncomeInventory = new Command(CloseIncomeInventoryData);
            SaveIncomeInventory = new Command(SaveIncomeInventoryData);

            AddSales = new Command(AddSalesData);
            CloseSales = new Command(CloseSalesData);
            SaveSales = new Command(SaveSalesData);

            AddPurchases = new Command(AddPurchasesData);
            ClosePurchase = new Command(ClosePurchaseData);
            SavePurchase = new Command(SavePurchaseData);

            // Typed commands take the tapped row as their parameter, so the handler receives the
            // exact DTO instance held in the collection.
            EditSeasonality = new Command<SeasonilityDTO>(EditSeasonalityData);
            closeSeasonality = new Command(CloseSeasonalityData);
            SaveSeasonality = new Command(SaveSeasonalityData);

            EditBusinessInventoryData = new Command<BusinessInventorysheetDTO>(EditBusinessInventory);
            UpdateBusinessInventory = new Command(UpdateBusinessInventoryData);
            DeleteBusinessInventoryData = new Command<BusinessInventorysheetDTO>(DeleteBusinessInventory);
            CloseUpdateBusinessInventory = new Command(CloseUpdateBusinessInventoryData);

            EditIncomeInventoryData = new Command<MonthlySaleDTO>(EditIncomeInventory);
            UpdateIncomeInventory = new Command(UpdateIncomeInventoryData);
            CloseUpdateIncomeInventory = new Command(CloseUpdateIncomeInventoryData);
            DeleteIncomeInventoryData = new Command<MonthlySaleDTO>(DeleteIncomeInventory);

            EditSalesSegData = new Command<BillsDTO>(EditSalesData);
            UpdateSales = new Command(UpdateSalesData);
            CloseUpdateSales = new Command(CloseUpdateSalesData);
            DeleteSalesSegData = new Command<BillsDTO>(DeleteSalesSeg);

            EditPurchaseSegData = new Command<BillsDTO>(EditPurchaseSeg);
            UpdatePurchase = new Command(UpdatePurchaseData);
            CloseUpdatePurchase = new Command(CloseUpdatePurchaseData);
            DeletePurchaseSegData = new Command<BillsDTO>(DeletePurchaseSeg);

            AddLoanTypes = new Command(AddLoanTypesData);
            CloseLoanTypeCommand = new Command(CloseLoanTypeCommandData);
            CloseUpdateLoanTypeCommand = new Command(CloseUpdateLoanTypeCommandData);
            SaveLoanTypeData = new Command(SaveLoanType);
            UpdateLoanTypeData = new Command(UpdateLoanType);
            DeleteLoanTypeData = new Command<KiranaFixedDTO>(DeleteLoanType);
            EditLoanTypeData = new Command<KiranaFixedDTO>(EditLoanType);
            #region Sales
            // Enum.GetValues yields the enum's values sorted by numeric value, so the dictionary
            // is filled in that order.
            foreach (var enumValue in Enum.GetValues(typeof(enuSales)))
            {
                // Dictionary.Add throws if two enum members share a numeric value, which would
                // stop the constructor.
                Sales.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            // Only the descriptions reach the picker; the int keys stay in the dictionary.
            lstSales = Sales.Select(a => a.Value).ToList();
            #endregion

            #region Seasonality
            // Twelve identical loops follow, one per month, each filling its own dictionary and
            // list from enuSeasonility.
            foreach (var enumValue in Enum.GetValues(typeof(enuSeasonility)))
            {
                JanSales.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            lstjanSeasonality = JanSales.Select(a => a.Value).ToList();
            foreach (var enumValue in Enum.GetValues(typeof(enuSeasonility)))
            {
                FebSales.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            lstfebSeasonality = FebSales.Select(a => a.Value).ToList();
            foreach (var enumValue in Enum.GetValues(typeof(enuSeasonility)))
            {
                MarSales.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            lstmarSeasonality = MarSales.Select(a => a.Value).ToList();
            foreach (var enumValue in Enum.GetValues(typeof(enuSeasonility)))
            {
                AprSales.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            lstaprSeasonality = AprSales.Select(a => a.Value).ToList();
            foreach (var enumValue in Enum.GetValues(typeof(enuSeasonility)))
            {
                MaySales.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            lstmaySeasonality = MaySales.Select(a => a.Value).ToList();
            foreach (var enumValue in Enum.GetValues(typeof(enuSeasonility)))
            {
                JunSales.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            lstjunSeasonality = JunSales.Select(a => a.Value).ToList();
            foreach (var enumValue in Enum.GetValues(typeof(enuSeasonility)))
            {
                JulySales.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            lstjulySeasonality = JulySales.Select(a => a.Value).ToList();
            foreach (var enumValue in Enum.GetValues(typeof(enuSeasonility)))
            {
                AugSales.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            lstaugSeasonality = AugSales.Select(a => a.Value).ToList();
            foreach (var enumValue in Enum.GetValues(typeof(enuSeasonility)))
            {
                SepSales.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            lstsepSeasonality = SepSales.Select(a => a.Value).ToList();
            foreach (var enumValue in Enum.GetValues(typeof(enuSeasonility)))
            {
                OctSales.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            lstoctSeasonality = OctSales.Select(a => a.Value).ToList();
            foreach (var enumValue in Enum.GetValues(typeof(enuSeasonility)))
            {
                NovSales.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            lstnovSeasonality = NovSales.Select(a => a.Value).ToList();
            foreach (var enumValue in Enum.GetValues(typeof(enuSeasonility)))
            {
                DecSales.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            lstdecSeasonality = DecSales.Select(a => a.Value).ToList();
            #endregion

            #region IncomeInventory
            // Item options for the monthly sale popup come from enumProductMonthlySale.
            foreach (var enumValue in Enum.GetValues(typeof(enumProductMonthlySale)))
            {
                Items.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            lstItems = Items.Select(a => a.Value).ToList();
            // DayOrMonth supplies the options for the date picker in the same popup.
            foreach (var enumValue in Enum.GetValues(typeof(DayOrMonth)))
            {
                Dates.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            lstDate = Dates.Select(a => a.Value).ToList();
            #endregion

            #region LoanTypes
            // Picker position here must line up with the index-plus-one conversion used when a
            // loan row is edited or updated.
            foreach (var enumValue in Enum.GetValues(typeof(enumLoanTypes)))
            {
                LoanType.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            lstLoanType = LoanType.Select(a => a.Value).ToList();
            #endregion

            #region Kirana Dropdowns     
            // The three Kirana dropdowns are filled the same way, each from its own enum.
            foreach (var enumValue in Enum.GetValues(typeof(enumKachhaBills)))
            {
                KachhaBills.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            lstKachhaBills = KachhaBills.Select(a => a.Value).ToList();

            foreach (var enumValue in Enum.GetValues(typeof(enumBusinessExp)))
            {
                BusinessExp.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            lstBusinessExp = BusinessExp.Select(a => a.Value).ToList();


            foreach (var enumValue in Enum.GetValues(typeof(enumSalesData)))
            {
                SalesData.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            lstSalesData = SalesData.Select(a => a.Value).ToList();

            #endregion
        }
        #endregion

        #region Edit,Update and Delete Kirana Loan Types
        /// <summary>
        /// Opens the loan popup in update mode with the tapped row's values, and records its id so
        /// UpdateLoanType can find it later.
        /// </summary>
        private void EditLoanType(KiranaFixedDTO objKiranaFixedDTO)
        {
            try
            {
                // With a null row the fields keep their current values, but the popup still opens
                // in update mode.
                if (objKiranaFixedDTO != null)
                {
                    UniqueLoanTypeId = objKiranaFixedDTO.UniqueLoanTypeId;
                    // A row whose LoanType is 3 selects picker index 2; UpdateLoanType adds the 1
                    // back when it saves.
                    LoanTypeIndex = (int)objKiranaFixedDTO.LoanType - 1;
                    // Numeric fields become strings for the entry boxes; UpdateLoanType parses
                    // them back to int.
                    kBusEMI = objKiranaFixedDTO.KiranaFixedOblTypesDTO.EMI.ToString();
                    kBusLoanAmount = objKiranaFixedDTO.KiranaFixedOblTypesDTO.LoanAmount.ToString();
                    kBusEMILeft = objKiranaFixedDTO.KiranaFixedOblTypesDTO.NoOfLeftEMI.ToString();
                    kBusOutstandingAmount = objKiranaFixedDTO.KiranaFixedOblTypesDTO.OutstandingAmount.ToString();
                    kBusTenure = objKiranaFixedDTO.KiranaFixedOblTypesDTO.Tenure.ToString();
                }
                // Shows only the loan popup: the other panels are hidden and the Save button gives
                // way to Update.
                IsLoanTypesVisible = true;
                IsKiranaSegment = true;
                IsErrorKiranaVisible = false;
                IsBusinessInventory = false;
                IsIncomeInventory = false;
                IsSales = false;
                IsPurchase = false;
                IsSave = false;
                IsUpdate = true;
                IsSeasonlaity = false;
                // A half-transparent black background dims the page behind the popup.
                KiranaSegmentBGColor = Color.FromRgba(0, 0, 0, 0.50);
            }
            catch (Exception e)
            {
                // Any exception leaves the flags as they were when it was thrown, and only clears
                // the loading indicator.
                IsLoading = false;
            }

        }

        /// <summary>
        /// Asks for confirmation first and removes the row only on Yes.
        /// </summary>
        private async void DeleteLoanType(KiranaFixedDTO objKiranaFixedDTO)
        {
            try
            {
                // DisplayAlert returns true when the user taps the first button, "Yes".
                var selectedIncomeInventory = await Application.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this Item?", "Yes", "No");
                if (selectedIncomeInventory)
                {
                    // IndexOf compares by reference; if the row is not in the collection it
                    // returns -1, RemoveAt throws, and the empty catch leaves the list unchanged.
                    var index = lstKiranaFixedDTO.IndexOf(objKiranaFixedDTO);
                    lstKiranaFixedDTO.RemoveAt(index);
                }

            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Writes the popup fields back into the row recorded by EditLoanType, then closes the
        /// popup and resets the form for the next entry.
        /// </summary>
        private void UpdateLoanType()
        {
            try
            {
                // SingleOrDefault throws if two rows share the id; the catch below then handles it
                // and the popup stays open.
                var loantypes = lstKiranaFixedDTO.SingleOrDefault(x => x.UniqueLoanTypeId == UniqueLoanTypeId);
                if (loantypes != null)
                {
                    // Blank fields are skipped by the checks below and keep 0, so an empty EMI box
                    // saves an EMI of 0.
                    int emi = 0, loanAmount = 0, emiLeft = 0, outstanding = 0, tenure = 0;
                    // A field that is non-empty but not a whole number, such as "12a" or "1,500",
                    // fails TryParse; the || stops at the first such field.
                    if ((!string.IsNullOrEmpty(kBusEMI) && !int.TryParse(kBusEMI, out emi))
                        || (!string.IsNullOrEmpty(kBusLoanAmount) && !int.TryParse(kBusLoanAmount, out loanAmount))
                        || (!string.IsNullOrEmpty(kBusEMILeft) && !int.TryParse(kBusEMILeft, out emiLeft))
                        || (!string.IsNullOrEmpty(kBusOutstandingAmount) && !int.TryParse(kBusOutstandingAmount, out outstanding))
                        || (!string.IsNullOrEmpty(kBusTenure) && !int.TryParse(kBusTenure, out tenure)))
                    {
                        // The alert is not awaited; the early return leaves the popup open with
                        // the user's text in place for correction.
                        Application.Current.MainPage.DisplayAlert("Alert", "Please enter valid numeric values.", "OK");
                        return;
                    }
                    // Picker index 2 becomes enum value 3, the reverse of the offset applied in
                    // EditLoanType.
                    loantypes.LoanType = (enumLoanTypes)(LoanTypeIndex + 1);
                    loantypes.KiranaFixedOblTypesDTO.EMI = emi;
                    loantypes.KiranaFixedOblTypesDTO.LoanAmount = loanAmount;
                    loantypes.KiranaFixedOblTypesDTO.NoOfLeftEMI = emiLeft;
                    loantypes.KiranaFixedOblTypesDTO.OutstandingAmount = outstanding;
                    loantypes.KiranaFixedOblTypesDTO.Tenure = tenure;
                }
                // If no row matched, IndexOf(null) gives -1, the indexer throws, and the catch
                // leaves the popup open.
                var index = lstKiranaFixedDTO.IndexOf(loantypes);
                // Putting the same instance back into the ObservableCollection raises a Replace
                // change, which refreshes the bound row.
                lstKiranaFixedDTO[index] = loantypes;
                // Hides every popup and returns the buttons to add mode.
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

                // Clears the picker and entry fields so the next add does not start with the
                // edited row's values.
                LoanTypeIndex = -1;
                kBusEMI = string.Empty;
                kBusLoanAmount = string.Empty;
                kBusEMILeft = string.Empty;
                kBusOutstandingAmount = string.Empty;
                kBusTenure = string.Empty;
            }
            catch (Exception e)
            {
                // Only the loading indicator is reset; the visibility flags and field values stay
                // as they were when the error was thrown.
                IsLoading = false;
            }
        }
        #endregion
    }
}
