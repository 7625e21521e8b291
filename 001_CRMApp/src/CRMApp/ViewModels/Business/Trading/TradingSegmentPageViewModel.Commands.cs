/*
 * Trading segment view model. It holds bindable state for the inventory, monthly sale, sales and
 * purchase bill, seasonality and loan-type entries, and binds each add, save, close, update, edit
 * and delete action to a Xamarin.Forms Command. An edit command takes the tapped DTO, copies its
 * values into string-bound entry fields, switches the form from save mode to update mode and shows
 * a dimmed popup. The matching update command parses those strings back and writes them into the
 * list item that has the same Guid. Edit and update share the id and index fields, so an update
 * works on whatever entry the last edit loaded. Picker lists come from enum descriptions, and a
 * picker index equals the enum value minus one.
 */
using CRMApp.Models.CRM;
using CRMApp.UtilityComponents;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public partial class TradingSegmentPageViewModel : BindableBase
    {
        #region Fields
        /// <summary>
        /// Every picker index starts at -1, which a Xamarin.Forms Picker treats as "nothing
        /// selected".
        /// </summary>
        int _ItemIndex = -1, _BusItemIndex = -1, _TDateIndex = -1, _SalesTIndex = -1, _KachhaBillsIndex = -1, _BusinessExpIndex = -1, _SalesDataIndex = -1, _LoanTypeIndex = -1;
        /// <summary>
        /// The form starts in save (add) mode with its inputs enabled, and edit mode off.
        /// </summary>
        bool _IsTSave = true, _IsTradingEnabled = true, _IsTradingEdit;
        List<string> _lstTSales, _lstTItems, _lstTDate, _lstLoanType, _lstKachhaBills, _lstBusinessExp, _lstSalesData;
        /// <summary>
        /// The collections are created up front so bindings and Add/Remove calls never meet a null
        /// list.
        /// </summary>
        ObservableCollection<string> _lstTBusinessInventoryParticular = new ObservableCollection<string>();
        ObservableCollection<TradingBillsDTO> _lstTSalesBillsDTO = new ObservableCollection<TradingBillsDTO>();
        ObservableCollection<TradingBillsDTO> _lstTPurchasesBillDTO = new ObservableCollection<TradingBillsDTO>();
        ObservableCollection<TradingSeasonilityDTO> _lstTSeasonilityDTOData = new ObservableCollection<TradingSeasonilityDTO>();
        ObservableCollection<TradingFixedDTO> _lstTradingFixedDTO = new ObservableCollection<TradingFixedDTO>();
        ObservableCollection<TradingInventoryDTO> _lstTBusinessInventorysheetDTOData = new ObservableCollection<TradingInventoryDTO>();
        ObservableCollection<TradingMonthlySaleDTO> _lstTMonthlySaleDTOData = new ObservableCollection<TradingMonthlySaleDTO>();
        /// <summary>
        /// The date input defaults to today's date, with no time part.
        /// </summary>
        DateTime _TDate = DateTime.Today;
        #endregion

        #region Properties
        /// <summary>
        /// Picker position of the loan type being edited. EditLoanType and UpdateLoanType convert
        /// it to and from enumLoanTypes by subtracting or adding one.
        /// </summary>
        public int LoanTypeIndex { get { return _LoanTypeIndex; } set { SetProperty(ref _LoanTypeIndex, value); } }
        public bool IsTradingEdit { get { return _IsTradingEdit; } set { SetProperty(ref _IsTradingEdit, value); } }
        /// <summary>
        /// The setters replace the whole collection and raise PropertyChanged. Add and Remove on
        /// the current collection notify through ObservableCollection instead.
        /// </summary>
        public ObservableCollection<TradingBillsDTO> lstTSalesBillsDTO { get { return _lstTSalesBillsDTO; } set { SetProperty(ref _lstTSalesBillsDTO, value); } }
        public ObservableCollection<TradingBillsDTO> lstTPurchasesBillDTO { get { return _lstTPurchasesBillDTO; } set { SetProperty(ref _lstTPurchasesBillDTO, value); } }
        public ObservableCollection<TradingSeasonilityDTO> lstTSeasonilityDTOData { get { return _lstTSeasonilityDTOData; } set { SetProperty(ref _lstTSeasonilityDTOData, value); } }
        public ObservableCollection<TradingFixedDTO> lstTradingFixedDTO { get { return _lstTradingFixedDTO; } set { SetProperty(ref _lstTradingFixedDTO, value); } }
        /// <summary>
        /// Amount and EMI inputs are held as strings so they bind directly to text fields. Numeric
        /// values come only from parsing them at update time.
        /// </summary>
        public string TSalesBillAmt { get { return _TSalesBillAmt; } set { SetProperty(ref _TSalesBillAmt, value); } }
        public string Year { get { return _year; } set { SetProperty(ref _year, value); } }
        public bool IsYearlysale { get { return _isYearlysale; } set { SetProperty(ref _isYearlysale, value); } }
        public bool IsLoanTypesVisible { get { return _IsLoanTypesVisible; } set { SetProperty(ref _IsLoanTypesVisible, value); } }
        public bool IsTradingUpdate { get { return _IsTradingUpdate; } set { SetProperty(ref _IsTradingUpdate, value); } }
        /// <summary>
        /// These Guids record which seasonality, sales, purchase or loan entry is open for editing.
        /// Update commands use them to find the same item again.
        /// </summary>
        public Guid UniqueSeasonalityId { get { return _UniqueSeasonalityId; } set { SetProperty(ref _UniqueSeasonalityId, value); } }
        public Guid SalesUniqueId { get { return _SalesUniqueId; } set { SetProperty(ref _SalesUniqueId, value); } }
        public Guid PurchaseUniqueId { get { return _PurchaseUniqueId; } set { SetProperty(ref _PurchaseUniqueId, value); } }
        public Guid UniqueLoanTypeId { get { return _UniqueLoanTypeId; } set { SetProperty(ref _UniqueLoanTypeId, value); } }
        public string TfdAmount { get { return _TfdAmount; } set { SetProperty(ref _TfdAmount, value); } }
        public string TrdEMI { get { return _TrdEMI; } set { SetProperty(ref _TrdEMI, value); } }
        public string TchitEMI { get { return _TchitEMI; } set { SetProperty(ref _TchitEMI, value); } }
        public string TInsuranceEMI { get { return _TInsuranceEMI; } set { SetProperty(ref _TInsuranceEMI, value); } }
        public string TAnyotherAmount { get { return _TAnyotherAmount; } set { SetProperty(ref _TAnyotherAmount, value); } }
        public string TAnyotherEMI { get { return _TAnyotherEMI; } set { SetProperty(ref _TAnyotherEMI, value); } }
        #endregion

        #region Commands
        /// <summary>
        /// Each section has the same set of actions: Add opens an entry popup, Save stores a new
        /// item, Close dismisses the popup, Update writes back an edited item, CloseTUpdate
        /// dismisses the edit popup, Edit loads an item and Delete removes it.
        /// </summary>
        public ICommand AddTBusinessInventory { get; set; }
        public ICommand SaveTBusinessInventory { get; set; }
        public ICommand CloseTBusinessInventory { get; set; }
        public ICommand UpdateTBusinessInventory { get; set; }
        public ICommand CloseTUpdateBusinessInventory { get; set; }
        public ICommand EditBusinessInventory { get; set; }
        public ICommand DeleteBusinessInventory { get; set; }
        public ICommand AddTIncomeInventory { get; set; }
        public ICommand SaveTIncomeInventory { get; set; }
        public ICommand CloseTIncomeInventory { get; set; }
        public ICommand UpdateTIncomeInventory { get; set; }
        public ICommand CloseTUpdateIncomeInventory { get; set; }
        public ICommand EditIncomeInventory { get; set; }
        public ICommand DeleteIncomeInventory { get; set; }
        public ICommand AddTSales { get; set; }
        public ICommand SaveTSales { get; set; }
        public ICommand CloseTSales { get; set; }
        public ICommand UpdateTSales { get; set; }
        public ICommand CloseTUpdateSales { get; set; }
        public ICommand EditIncomeSales { get; set; }
        public ICommand DeleteIncomeSales { get; set; }
        public ICommand AddTPurchases { get; set; }
        public ICommand SaveTPurchase { get; set; }
        public ICommand CloseTPurchase { get; set; }
        public ICommand UpdateTPurchase { get; set; }
        public ICommand CloseTUpdatePurchase { get; set; }
        public ICommand EditTradingPurchase { get; set; }
        public ICommand DeleteTradingPurchase { get; set; }
        public ICommand EditTSeasonality { get; set; }
        public ICommand SaveSeasonality { get; set; }
        public ICommand closeSeasonality { get; set; }
        public ICommand AddLoanTypes { get; set; }
        public ICommand SaveLoanTypeData { get; set; }
        public ICommand UpdateLoanTypeData { get; set; }
        public ICommand CloseLoanTypeCommand { get; set; }
        public ICommand CloseUpdateLoanTypeCommand { get; set; }
        public ICommand EditLoanTypeData { get; set; }
        public ICommand DeleteLoanTypeData { get; set; }
        public ICommand TSalesTypeChangedCommand { get; set; }
        public ICommand SaveTradingSegment { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Each Edit and Delete command is a typed Command&lt;T&gt;, so it receives the tapped list
        /// item as its CommandParameter.
        /// </summary>
        public TradingSegmentPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Trading Segment";
            AddTBusinessInventory = new Command(AddTBusinessInventoryDetails);
            SaveTBusinessInventory = new Command(SaveTBusinessInventoryData);
            CloseTBusinessInventory = new Command(CloseTBusinessInventoryDetails);
            UpdateTBusinessInventory = new Command(UpdateTBusinessInventoryData);
            CloseTUpdateBusinessInventory = new Command(CloseTUpdateBusinessInventoryData);
            EditBusinessInventory = new Command<TradingInventoryDTO>(EditBusinessInventoryData);
            DeleteBusinessInventory = new Command<TradingInventoryDTO>(DeleteBusinessInventoryData);
            AddTIncomeInventory = new Command(AddTIncomeInventoryData);
            SaveTIncomeInventory = new Command(SaveTIncomeInventoryData);
            CloseTIncomeInventory = new Command(CloseTIncomeInventoryData);
            UpdateTIncomeInventory = new Command(UpdateTIncomeInventoryData);
            CloseTUpdateIncomeInventory = new Command(CloseTUpdateIncomeInventoryData);
            EditIncomeInventory = new Command<TradingMonthlySaleDTO>(EditIncomeInventoryData);
            DeleteIncomeInventory = new Command<TradingMonthlySaleDTO>(DeleteIncomeInventoryData);
            AddTSales = new Command(AddTSalesData);
            SaveTSales = new Command(SaveTSalesData);
            CloseTSales = new Command(CloseTSalesData);
            UpdateTSales = new Command(UpdateTSalesData);
            CloseTUpdateSales = new Command(CloseTUpdateSalesData);
            EditIncomeSales = new Command<TradingBillsDTO>(EditIncomeSalesData);
            DeleteIncomeSales = new Command<TradingBillsDTO>(DeleteIncomeSalesData);
            AddTPurchases = new Command(AddTPurchasesData);
            SaveTPurchase = new Command(SaveTPurchaseData);
            CloseTPurchase = new Command(CloseTPurchaseData);
            UpdateTPurchase = new Command(UpdateTPurchaseData);
            CloseTUpdatePurchase = new Command(CloseTUpdatePurchaseData);
            EditTradingPurchase = new Command<TradingBillsDTO>(EditTradingPurchaseData);
            DeleteTradingPurchase = new Command<TradingBillsDTO>(DeleteTradingPurchaseData);
            EditTSeasonality = new Command<TradingSeasonilityDTO>(EditTSeasonalityData);
            SaveSeasonality = new Command(SaveSeasonalityData);
            closeSeasonality = new Command(CloseSeasonalityData);
            AddLoanTypes = new Command(AddLoanTypesData);
            SaveLoanTypeData = new Command(SaveLoanType);
            UpdateLoanTypeData = new Command(UpdateLoanType);
            CloseLoanTypeCommand = new Command(CloseLoanTypeCommandData);
            CloseUpdateLoanTypeCommand = new Command(CloseUpdateLoanTypeCommandData);
            EditLoanTypeData = new Command<TradingFixedDTO>(EditLoanType);
            DeleteLoanTypeData = new Command<TradingFixedDTO>(DeleteLoanType);
            TSalesTypeChangedCommand = new Command(TSalesTypeChanged);
            SaveTradingSegment = new Command(SaveTradingSegmentData);

            // Fills the picker option lists. Because Enum.GetValues returns members ordered by
            // value, picker position n is the member with the n-th smallest value.
            lstTSales = Descriptions(typeof(enuSales));
            lstTItems = Descriptions(typeof(enumProductMonthlySale));
            lstTDate = Descriptions(typeof(DayOrMonth));
            lstLoanType = Descriptions(typeof(enumLoanTypes));
            lstKachhaBills = Descriptions(typeof(enumKachhaBills));
            lstBusinessExp = Descriptions(typeof(enumBusinessExp));
            lstSalesData = Descriptions(typeof(enumSalesData));
        }
        #endregion

        /// <summary>
        /// Turns each member of the given enum into its description text through
        /// AppConstants.GetEnumDescription, keeping value order. An enum with members valued 1, 2
        /// and 3 yields a three-item list with indices 0 to 2.
        /// </summary>
        List<string> Descriptions(Type enumType)
        {
            return Enum.GetValues(enumType).Cast<Enum>().Select(e => AppConstants.GetEnumDescription(e).ToString()).ToList();
        }

        /// <summary>
        /// Resets the overlay flags: the segment popup and error message are hidden and the inputs
        /// are enabled again.
        /// </summary>
        public void InIt()
        {
            IsTradingSegment = false;
            IsErrorTradingVisible = false;
            IsTradingEnabled = true;
        }

        #region LoanType
        /// <summary>
        /// Opens the loan-type popup pre-filled from the tapped entry. Its Guid is stored so
        /// UpdateLoanType can find the same entry later.
        /// </summary>
        private void EditLoanType(TradingFixedDTO objTradingFixedDTO)
        {
            // A null parameter, for example a tap that carries no item, leaves the form untouched.
            if (objTradingFixedDTO == null)
                return;
            UniqueLoanTypeId = objTradingFixedDTO.UniqueLoanTypeId;
            // Converts the enum value to a picker index by subtracting one. A loan type of value 3
            // selects index 2, so the mapping only lines up when enumLoanTypes values start at 1
            // with no gaps.
            LoanTypeIndex = (int)objTradingFixedDTO.LoanType - 1;
            // The numeric fields are turned into strings so the entry controls can show them.
            // UpdateLoanType parses them back as ints.
            TBusEMI = objTradingFixedDTO.TradingFixedOblTypesDTO.EMI.ToString();
            TBusLoanAmount = objTradingFixedDTO.TradingFixedOblTypesDTO.LoanAmount.ToString();
            TBusEMILeft = objTradingFixedDTO.TradingFixedOblTypesDTO.NoOfLeftEMI.ToString();
            TBusOutstandingAmount = objTradingFixedDTO.TradingFixedOblTypesDTO.OutstandingAmount.ToString();
            TBusTenure = objTradingFixedDTO.TradingFixedOblTypesDTO.Tenure.ToString();
            IsLoanTypesVisible = true;
            IsTradingSegment = true;
            IsErrorTradingVisible = false;
            // Hides every other section popup so only the loan-type popup is visible over the
            // page.
            IsTBusinessInventory = IsTIncomeInventory = IsTSales = IsTPurchase = IsTSeasonlaity = false;
            // Switches the popup buttons from save to update, so confirming the form calls
            // UpdateLoanType instead of adding a new entry.
            IsTSave = false;
            IsTUpdate = true;
            // Dims the page behind the popup with black at 50% opacity.
            TradingSegmentBGColor = Color.FromRgba(0, 0, 0, 0.50);
        }

        /// <summary>
        /// Removes the entry only if the user answers "Yes" to the confirmation. Otherwise the list
        /// is left as it was.
        /// </summary>
        private async void DeleteLoanType(TradingFixedDTO objTradingFixedDTO)
        {
            if (await Application.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this Item?", "Yes", "No"))
                lstTradingFixedDTO.Remove(objTradingFixedDTO);
        }

        /// <summary>
        /// Writes the edited popup values back into the entry whose Guid matches UniqueLoanTypeId,
        /// then closes the update popup.
        /// </summary>
        private void UpdateLoanType()
        {
            // SingleOrDefault throws when two entries share the same Guid, so ids in
            // lstTradingFixedDTO must be unique.
            var loantypes = lstTradingFixedDTO.SingleOrDefault(x => x.UniqueLoanTypeId == UniqueLoanTypeId);
            if (loantypes != null)
            {
                // An empty field skips its TryParse and keeps the 0 set here. Clearing the EMI box
                // therefore saves an EMI of 0.
                int emi = 0, loanAmount = 0, emiLeft = 0, outstanding = 0, tenure = 0;
                // A non-empty field that is not a whole number (for example "12.5" or "1,000")
                // stops the update with an alert. Nothing is written and the popup stays open.
                if ((!string.IsNullOrEmpty(TBusEMI) && !int.TryParse(TBusEMI, out emi))
                    || (!string.IsNullOrEmpty(TBusLoanAmount) && !int.TryParse(TBusLoanAmount, out loanAmount))
                    || (!string.IsNullOrEmpty(TBusEMILeft) && !int.TryParse(TBusEMILeft, out emiLeft))
                    || (!string.IsNullOrEmpty(TBusOutstandingAmount) && !int.TryParse(TBusOutstandingAmount, out outstanding))
                    || (!string.IsNullOrEmpty(TBusTenure) && !int.TryParse(TBusTenure, out tenure)))
                {
                    // The alert is not awaited, so the method returns as soon as the alert is
                    // shown.
                    Application.Current.MainPage.DisplayAlert("Alert", "Please enter valid numeric values.", "OK");
                    return;
                }
                // Converts the picker index back to the enum by adding one, the reverse of
                // EditLoanType. Index 2 becomes value 3.
                loantypes.LoanType = (enumLoanTypes)(LoanTypeIndex + 1);
                loantypes.TradingFixedOblTypesDTO.EMI = emi;
                loantypes.TradingFixedOblTypesDTO.LoanAmount = loanAmount;
                loantypes.TradingFixedOblTypesDTO.NoOfLeftEMI = emiLeft;
                loantypes.TradingFixedOblTypesDTO.OutstandingAmount = outstanding;
                loantypes.TradingFixedOblTypesDTO.Tenure = tenure;
                // Assigning the item back to its own index makes the ObservableCollection raise a
                // Replace change, so bound views redraw the row with its new values.
                lstTradingFixedDTO[lstTradingFixedDTO.IndexOf(loantypes)] = loantypes;
            }
            // Runs in both cases, including when no entry matched the stored Guid, so the popup is
            // dismissed either way.
            CloseUpdateLoanTypeCommandData();
        }
        #endregion
    }
}
