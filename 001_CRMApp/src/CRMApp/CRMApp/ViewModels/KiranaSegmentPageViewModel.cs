/*
 * Holds the form state for a multi-section business assessment screen as bindable properties on a
 * Prism BindableBase, so Xamarin.Forms bindings can read and write it: section visibility flags,
 * daily, weekly and monthly sales, month checkboxes, seasonality lists, inventory, income and
 * expense entries, credit days and loan fields. Every public setter goes through SetProperty,
 * which compares the new value with the backing field and raises PropertyChanged only when they
 * differ. Most numeric entries are kept as text, so any parsing happens outside these properties.
 * The only computed values are the date bounds, which are rebuilt from the clock on each read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using CRMApp.Models.CRM;
using Telerik.XamarinForms.DataGridInternal;

namespace CRMApp.ViewModels
{
    public partial class KiranaSegmentPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Prism navigation service; the field is not readonly, so it can be replaced after
        /// construction.
        /// </summary>
        private INavigationService _navigationService;
        /// <summary>
        /// Private lead-detail object, reachable only through code inside this class.
        /// </summary>
        private LeadDetailCAMVMDTO objLeadDetailCAMVMDTO;

        #region "Private Properties"

        /// <summary>
        /// Backing flags for the section switches below; each defaults to false until its public
        /// property is set.
        /// </summary>
        private bool _IsKiranaSegment;
        private bool _IsUpdate;
        private bool _IsSales;
        private DateTime _MinDate;
        private DateTime _MaxDate;
        private bool _IsPurchase;
        private bool _IsSeasonlaity;
        private bool _IsBusinessInventory;
        private bool _IsErrorKiranaVisible;
        private string _errorKiranaMessage;
        private bool _isLoading;
        /// <summary>
        /// Background colour exposed through KiranaSegmentBGColor; assigning the field directly
        /// skips change notification, so bound views keep the old colour.
        /// </summary>
        private Color _KiranaSegmentBGColor;
        /// <summary>
        /// Plain int identifiers set to 0 at start; no property wraps them in this file, so writing
        /// them raises no PropertyChanged.
        /// </summary>
        int TaskDataId=0;
        int EntityId=0;
        #region Credit Section
        /// <summary>
        /// Credit-day entries held as strings, so an empty entry stays null or blank text rather
        /// than turning into 0.
        /// </summary>
        string _CreditDaysBySOrMOne;
        string _CreditDaysBySOrMTwo;
        string _CreditDaysByBOrSOne;
        string _CreditDaysByBOrSTwo;
        #endregion
        #region Business Inventor sheet
        /// <summary>
        /// Inventory-sheet entries held as text, like the other numeric fields in this class; no
        /// validation or parsing happens in their setters.
        /// </summary>
        string _AverageInventory;
        string _PeekInventory;
        string _InventorySellDays;
        string _MonthlySalesCreditInRs;
        string _MonthlySalesCreditInPer;
        string _NoOfEmp;
        string _BusPremises;
        string _Remarks;
        #endregion
        #region Weekly Sales Variables
        /// <summary>
        /// Per-day sales switch; starts false through its initialiser, which matches the default
        /// for bool.
        /// </summary>
        public bool IsPerDaySales
        {
            get { return _IsPerDaySales; }
            set
            {
                SetProperty(ref _IsPerDaySales, value);
            }
        }
        /// <summary>
        /// Set explicitly to false; the value is the same as a bool field's default.
        /// </summary>
        private bool _IsPerDaySales = false;
        /// <summary>
        /// One bool per month for checkbox binding; each setter raises PropertyChanged only when
        /// the checked state actually flips, so setting the same value twice notifies once.
        /// </summary>
        public bool janCheckboxValue {
            get { return _janCheckboxValue; }
            set
            {
                SetProperty(ref _janCheckboxValue, value);
            }
        }
        public bool febCheckboxValue {
            get { return _febCheckboxValue; }
            set
            {
                SetProperty(ref _febCheckboxValue, value);
            }
        }
        public bool marCheckboxValue {
            get { return _marCheckboxValue; }
            set
            {
                SetProperty(ref _marCheckboxValue, value);
            }
        }
        public bool aprCheckboxValue {
            get { return _aprCheckboxValue; }
            set
            {
                SetProperty(ref _aprCheckboxValue, value);
            }
        }
        public bool mayCheckboxValue {
            get { return _mayCheckboxValue; }
            set
            {
                SetProperty(ref _mayCheckboxValue, value);
            }
        }
        public bool junCheckboxValue {
            get { return _junCheckboxValue; }
            set
            {
                SetProperty(ref _junCheckboxValue, value);
            }
        }
        public bool julyCheckboxValue {
            get { return _julyCheckboxValue; }
            set
            {
                SetProperty(ref _julyCheckboxValue, value);
            }
        }
        public bool augCheckboxValue {
            get { return _augCheckboxValue; }
            set
            {
                SetProperty(ref _augCheckboxValue, value);
            }
        }
        public bool sepCheckboxValue {
            get { return _sepCheckboxValue; }
            set
            {
                SetProperty(ref _sepCheckboxValue, value);
            }
        }
        public bool octCheckboxValue {
            get { return _octCheckboxValue; }
            set
            {
                SetProperty(ref _octCheckboxValue, value);
            }
        }
        public bool novCheckboxValue {
            get { return _novCheckboxValue; }
            set
            {
                SetProperty(ref _novCheckboxValue, value);
            }
        }
        public bool decCheckboxValue {
            get { return _decCheckboxValue; }
            set
            {
                SetProperty(ref _decCheckboxValue, value);
            }
        }

        /// <summary>
        /// Weekly-sales display switch, false at start through the initialiser on its backing
        /// field.
        /// </summary>
        public bool IsWeeklySales
        {
            get { return _IsWeeklySales; }
            set
            {
                SetProperty(ref _IsWeeklySales, value);
            }
        }

        /// <summary>
        /// Monthly-sales display switch; independent of IsWeeklySales and IsPerDaySales, so nothing
        /// here stops more than one from being true at once.
        /// </summary>
        public bool IsMonthlySales
        {
            get { return _IsMonthlySales; }
            set
            {
                SetProperty(ref _IsMonthlySales, value);
            }
        }
        /// <summary>
        /// Daily sales amounts, one string per weekday; SetProperty compares strings by value, so
        /// retyping the same text raises no notification.
        /// </summary>
        public string sundaySales
        {
            get { return _sundaySales; }
            set
            {
                SetProperty(ref _sundaySales, value);
            }
        }
        public string mondaySales
        {
            get { return _mondaySales; }
            set
            {
                SetProperty(ref _mondaySales, value);
            }
        }
        public string tuesdaySales
        {
            get { return _tuesdaySales; }
            set
            {
                SetProperty(ref _tuesdaySales, value);
            }
        }
        public string wednesdaySales
        {
            get { return _wednesdaySales; }
            set
            {
                SetProperty(ref _wednesdaySales, value);
            }
        }
        public string thrusdaySales
        {
            get { return _thrusdaySales; }
            set
            {
                SetProperty(ref _thrusdaySales, value);
            }
        }
        public string fridaySales
        {
            get { return _fridaySales; }
            set
            {
                SetProperty(ref _fridaySales, value);
            }
        }
        public string satdaySales
        {
            get { return _satdaySales; }
            set
            {
                SetProperty(ref _satdaySales, value);
            }
        }
        /// <summary>
        /// Four weekly sales slots; a month is split into exactly four entries here, with no
        /// fifth-week field.
        /// </summary>
        public string week1Sales
        {
            get { return _week1Sales; }
            set
            {
                SetProperty(ref _week1Sales, value);
            }
        }
        public string week2Sales
        {
            get { return _week2Sales; }
            set
            {
                SetProperty(ref _week2Sales, value);
            }
        }
        public string week3Sales
        {
            get { return _week3Sales; }
            set
            {
                SetProperty(ref _week3Sales, value);
            }
        }
        public string week4Sales
        {
            get { return _week4Sales; }
            set
            {
                SetProperty(ref _week4Sales, value);
            }
        }

        /// <summary>
        /// Monthly sales amounts, one string per calendar month, each notifying only on a changed
        /// value.
        /// </summary>
        public string januarySales
        {
            get { return _januarySales; }
            set
            {
                SetProperty(ref _januarySales, value);
            }
        }

        public string febravarySales
        {
            get { return _febravarySales; }
            set
            {
                SetProperty(ref _febravarySales, value);
            }
        }
        public string marchSales
        {
            get { return _marchSales; }
            set
            {
                SetProperty(ref _marchSales, value);
            }
        }
        public string aprilSales
        {
            get { return _aprilSales; }
            set
            {
                SetProperty(ref _aprilSales, value);
            }
        }

        public string maySales
        {
            get { return _maySales; }
            set
            {
                SetProperty(ref _maySales, value);
            }
        }

        public string juneSales
        {
            get { return _juneSales; }
            set
            {
                SetProperty(ref _juneSales, value);
            }
        }
        public string julySales
        {
            get { return _julySales; }
            set
            {
                SetProperty(ref _julySales, value);
            }
        }
        public string augestSales
        {
            get { return _augestSales; }
            set
            {
                SetProperty(ref _augestSales, value);
            }
        }

        public string septemberSales
        {
            get { return _septemberSales; }
            set
            {
                SetProperty(ref _septemberSales, value);
            }
        }
        public string octumberSales
        {
            get { return _octumberSales; }
            set
            {
                SetProperty(ref _octumberSales, value);
            }
        }
        public string novemberSales
        {
            get { return _novemberSales; }
            set
            {
                SetProperty(ref _novemberSales, value);
            }
        }
        public string decemberSales
        {
            get { return _decemberSales; }
            set
            {
                SetProperty(ref _decemberSales, value);
            }
        }

        /// <summary>
        /// Backing fields for the entry row; _ParticularValue and _PerticularValue are separate
        /// fields, so each property keeps its own value.
        /// </summary>
        string _ParticularValue;
        string _QuantityValue;
        string _BusPurchasePricePerUnit;
        string _PerticularValue;
        /// <summary>
        /// Bound text for a particular entry; distinct from PerticularValue further down, and
        /// setting one leaves the other unchanged.
        /// </summary>
        public string ParticularValue {
            get {return _ParticularValue; }
            set
            {
                SetProperty(ref _ParticularValue, value);
            }
        }
        public string QuantityValue
        {
            get { return _QuantityValue; }
            set
            {
                SetProperty(ref _QuantityValue, value);
            }
        }
        /// <summary>
        /// Purchase price per unit as text; no arithmetic with QuantityValue is done in this class.
        /// </summary>
        public string BusPurchasePricePerUnit{
            get{return _BusPurchasePricePerUnit;}
            set{SetProperty(ref _BusPurchasePricePerUnit, value);}
        }
        /// <summary>
        /// ObservableCollection of inventory rows; adding or removing rows raises CollectionChanged
        /// on the collection itself, while SetProperty here fires only when a different collection
        /// instance is assigned.
        /// </summary>
        public ObservableCollection<BusinessInventorysheetDTO> lstBusinessInventorysheetDTOData
        {
            get { return _lstBusinessInventorysheetDTOData; }
            set
            {
                SetProperty(ref _lstBusinessInventorysheetDTOData, value);
            }
        }
        /// <summary>
        /// Separate from ParticularValue, with its own backing field; a binding to one name never
        /// sees writes to the other.
        /// </summary>
        public string PerticularValue
        {
            get { return _PerticularValue; }
            set
            {
                SetProperty(ref _PerticularValue, value);
            }
        }
        /// <summary>
        /// Choice list for the particular picker; as an ObservableCollection, in-place edits notify
        /// the view without replacing the property.
        /// </summary>
        public ObservableCollection<string> lstBusinessInventoryParticular
        {
            get { return _lstBusinessInventoryParticular; }
            set
            {
                SetProperty(ref _lstBusinessInventoryParticular, value);
            }
        }
    
        /// <summary>
        /// Guid tied to the business inventory entry; SetProperty compares Guids by value, so
        /// assigning an equal Guid raises nothing.
        /// </summary>
        Guid _BusinessInvenUniqueId;
        public Guid BusinessInvenUniqueId {
            get { return _BusinessInvenUniqueId; }
            set
            {
               SetProperty(ref _BusinessInvenUniqueId, value);
            }
        }

        /// <summary>
        /// Three parallel groups of four text fields each, for sales, purchases, business expenses
        /// and remarks under the Itr, Kachha and Obser prefixes.
        /// </summary>
        string _ItrSales;
        string _ItrPur;
        string _ItrBusExp;
        string _ItrRemarks;
        string _KachhaSales;
        string _KachhaPur;
        string _KachhaBusExp;
        string _KachhaRemarks;
        string _ObserSales;
        string _ObserPur;
        string _ObserBusExp;
        string _ObserRemarks;
        /// <summary>
        /// Each of the twelve properties below wraps one of the fields above with the same
        /// SetProperty pattern and no cross-field logic.
        /// </summary>
        public string ItrSales {
            get { return _ItrSales; }
            set
            {
               SetProperty(ref _ItrSales, value);
            }
        }
        public string ItrPur {
            get { return _ItrPur; }
            set
            {
               SetProperty(ref _ItrPur, value);
            }
        }
        public string ItrBusExp {
            get { return _ItrBusExp; }
            set
            {
               SetProperty(ref _ItrBusExp, value);
            }
        }
        public string ItrRemarks {
            get { return _ItrRemarks; }
            set
            {
               SetProperty(ref _ItrRemarks, value);
            }
        }
        public string KachhaSales {
            get { return _KachhaSales; }
            set
            {
               SetProperty(ref _KachhaSales, value);
            }
        }
        public string KachhaPur {
            get { return _KachhaPur; }
            set
            {
               SetProperty(ref _KachhaPur, value);
            }
        }
        public string KachhaBusExp {
            get { return _KachhaBusExp; }
            set
            {
               SetProperty(ref _KachhaBusExp, value);
            }
        }
        public string KachhaRemarks {
            get { return _KachhaRemarks; }
            set
            {
               SetProperty(ref _KachhaRemarks, value);
            }
        }
        public string ObserSales {
            get { return _ObserSales; }
            set
            {
               SetProperty(ref _ObserSales, value);
            }
        }
        public string ObserPur {
            get { return _ObserPur; }
            set
            {
               SetProperty(ref _ObserPur, value);
            }
        }
        public string ObserBusExp {
            get { return _ObserBusExp; }
            set
            {
               SetProperty(ref _ObserBusExp, value);
            }
        }
        public string ObserRemarks {
            get { return _ObserRemarks; }
            set
            {
               SetProperty(ref _ObserRemarks, value);
            }
        }
        #endregion
        #region Seasonality Variables
        /// <summary>
        /// Guid for the seasonality record, compared by value in SetProperty.
        /// </summary>
        Guid _UniqueSeasonalityId;
        public Guid UniqueSeasonalityId
        {
            get { return _UniqueSeasonalityId; }
            set
            {
                SetProperty(ref _UniqueSeasonalityId, value);
            }
        }
        
        /// <summary>
        /// One string list per month; List&lt;string&gt; does not report changes, and SetProperty
        /// compares lists by reference, so adding items to the same instance updates no bound view,
        /// and a new list must be assigned.
        /// </summary>
        public List<string> lstjanSeasonality {
            get { return _lstjanSeasonality; }
            set
            {
                SetProperty(ref _lstjanSeasonality, value);
            }
        }
        public List<string> lstfebSeasonality {
            get { return _lstfebSeasonality; }
            set
            {
                SetProperty(ref _lstfebSeasonality, value);
            }
        }
        public List<string> lstmarSeasonality {
            get { return _lstmarSeasonality; }
            set
            {
                SetProperty(ref _lstmarSeasonality, value);
            }
        }
        public List<string> lstaprSeasonality {
            get { return _lstaprSeasonality; }
            set
            {
                SetProperty(ref _lstaprSeasonality, value);
            }
        }
        public List<string> lstmaySeasonality {
            get { return _lstmaySeasonality; }
            set
            {
                SetProperty(ref _lstmaySeasonality, value);
            }
        }
        public List<string> lstjunSeasonality {
            get { return _lstjunSeasonality; }
            set
            {
                SetProperty(ref _lstjunSeasonality, value);
            }
        }
        public List<string> lstjulySeasonality {
            get { return _lstjulySeasonality; }
            set
            {
                SetProperty(ref _lstjulySeasonality, value);
            }
        }
        public List<string> lstaugSeasonality {
            get { return _lstaugSeasonality; }
            set
            {
                SetProperty(ref _lstaugSeasonality, value);
            }
        }
        public List<string> lstsepSeasonality {
            get { return _lstsepSeasonality; }
            set
            {
                SetProperty(ref _lstsepSeasonality, value);
            }
        }
        public List<string> lstoctSeasonality {
            get { return _lstoctSeasonality; }
            set
            {
                SetProperty(ref _lstoctSeasonality, value);
            }
        }
        public List<string> lstnovSeasonality {
            get { return _lstnovSeasonality; }
            set
            {
                SetProperty(ref _lstnovSeasonality, value);
            }
        }
        public List<string> lstdecSeasonality {
            get { return _lstdecSeasonality; }
            set
            {
                SetProperty(ref _lstdecSeasonality, value);
            }
        }
        #endregion
        #region Income Inveltory Sheet Variables
        /// <summary>
        /// Guid for the income-inventory entry, compared by value in SetProperty.
        /// </summary>
        Guid _IncomeInvenUniqueId;
        public Guid IncomeInvenUniqueId {
            get { return _IncomeInvenUniqueId; }
            set
            {
               SetProperty(ref _IncomeInvenUniqueId, value);
            }
        }

        /// <summary>
        /// Section switch for the income inventory area, false until set.
        /// </summary>
        bool _IsIncomeInventory;
        public bool IsIncomeInventory {
            get { return _IsIncomeInventory; }
            set
            {
               SetProperty(ref _IsIncomeInventory, value);
            }
        }
        /// <summary>
        /// Selected-index properties are plain ints, so each reads 0 until a binding or code
        /// assigns another value.
        /// </summary>
        public int ItemIndex {
            get{return _ItemIndex;}
            set{SetProperty(ref _ItemIndex,value);}
        }
        public int KachhaBillsIndex {
            get { return _KachhaBillsIndex; }
            set
            {
                SetProperty(ref _KachhaBillsIndex, value);
            }
        }
        public int BusinessExpIndex {
            get { return _BusinessExpIndex; }
            set
            {
                SetProperty(ref _BusinessExpIndex, value);
            }
        }
        /// <summary>
        /// Picker source lists; like the seasonality lists, they notify only when a different List
        /// instance is assigned, not when items are added in place.
        /// </summary>
        public List<string> lstKachhaBills
        {
            get { return _lstKachhaBills; }
            set
            {
                SetProperty(ref _lstKachhaBills, value);
            }
        }
        /// <summary>
        /// Index paired with lstSalesData, held as a separate int, so nothing in this class keeps
        /// it within the list's bounds.
        /// </summary>
        public int SalesDataIndex {
            get { return _SalesDataIndex; }
            set
            {
                SetProperty(ref _SalesDataIndex, value);
            }
        }
        public List<string> lstBusinessExp
        {
            get { return _lstBusinessExp; }
            set
            {
                SetProperty(ref _lstBusinessExp, value);
            }
        }
        /// <summary>
        /// Index paired with lstSales; a stale index can outlive a list that shrinks, since neither
        /// setter checks the other.
        /// </summary>
        public int SalesIndex {
            get { return _SalesIndex; }
            set
            {
                SetProperty(ref _SalesIndex, value);
            }
        }
        /// <summary>
        /// Both sales lists are List&lt;string&gt;; replace the whole list to refresh bound
        /// pickers.
        /// </summary>
        public List<string> lstSalesData
        {
            get { return _lstSalesData; }
            set
            {
                SetProperty(ref _lstSalesData, value);
            }
        }
        /// <summary>
        /// Second sales list, separate from lstSalesData; the two are not kept in sync here.
        /// </summary>
        public List<string> lstSales
        {
            get { return _lstSales; }
            set
            {
                SetProperty(ref _lstSales, value);
            }
        }

        /// <summary>
        /// Business item text for the income inventory entry.
        /// </summary>
        string _BusItem;
        public string BusItem
        {
            get { return _BusItem; }
            set { SetProperty(ref _BusItem, value); }
        }

        /// <summary>
        /// Seasonality as an int, unlike the text fields around it, so an untouched value reads 0
        /// rather than null.
        /// </summary>
        int _SeasonalityValue;
        public int SeasonalityValue
        {
            get { return _SeasonalityValue; }
            set { SetProperty(ref _SeasonalityValue, value); }
        }

        /// <summary>
        /// Index into lstDate; 0 until set, with no bound check against the list length.
        /// </summary>
        public int DateIndex {
            get { return _DateIndex; }
            set
            {
                SetProperty(ref _DateIndex, value);
            }
        }
        /// <summary>
        /// Quantity, unit sale price and day count are kept as text; any multiplication into a
        /// sales figure happens outside these setters.
        /// </summary>
        string _QuantityData;
        public string QuantityData
        {
            get { return _QuantityData; }
            set { SetProperty(ref _QuantityData, value); }
        }

        string _UnitSalePrice;
        public string UnitSalePrice
        {
            get { return _UnitSalePrice; }
            set { SetProperty(ref _UnitSalePrice, value); }
        }

        string _NoofDays;
        public string NoofDays
        {
            get { return _NoofDays; }
            set { SetProperty(ref _NoofDays, value); }
        }
        
        /// <summary>
        /// Screen title text, raised to bindings on change like every other property.
        /// </summary>
        string _Title;
        public string Title
        {
            get { return _Title; }
            set { SetProperty(ref _Title, value); }
        }
        /// <summary>
        /// Item choices as a List; assign a new list to refresh the view, since in-place changes
        /// raise nothing.
        /// </summary>
        public List<string> lstItems {
            get { return _lstItems; }
            set
            {
                SetProperty(ref _lstItems, value);
            }
        }
        
        /// <summary>
        /// Date choices as strings, paired with DateIndex.
        /// </summary>
        public List<string> lstDate {
            get { return _lstDate; }
            set
            {
                SetProperty(ref _lstDate, value);
            }
        }
        /// <summary>
        /// Rows of monthly sales; row adds and removes notify through the collection, and
        /// reassigning the property notifies through SetProperty.
        /// </summary>
        public ObservableCollection<MonthlySaleDTO> lstMonthlySaleDTOData
        {
            get { return _lstMonthlySaleDTOData; }
            set
            {
                SetProperty(ref _lstMonthlySaleDTOData, value);
            }
        }
        #endregion
        #region Household Expenses Income
        #region Income
        /// <summary>
        /// Income-side entries as text; each has a public property below except where noted by the
        /// field list.
        /// </summary>
        string _kiranasalary;
        string _kiranarent;
        string _kiranaelectricity;
        string _kiranatransportation;
        string _kiranatelephone;
        string _kiranaotherExpenses;
        string _kspOrSonSalary;
        string _kiranarentalIncome;

        // Expenses
        string _kfoodandClothing;
        string _khouseRent;
        string _khouseElectricity;
        string _keducation;
        string _khouseTelephone;
        string _khouseOtherExpenses;

        #endregion
        /// <summary>
        /// Each income and expense property is a one-to-one wrapper over its backing string with no
        /// totals computed here.
        /// </summary>
        public string kiranasalary
        {
            get { return _kiranasalary; }
            set
            {
                SetProperty(ref _kiranasalary, value);
            }
        }
        public string kiranarent
        {
            get { return _kiranarent; }
            set
            {
                SetProperty(ref _kiranarent, value);
            }
        }
        public string kiranaelectricity
        {
            get { return _kiranaelectricity; }
            set
            {
                SetProperty(ref _kiranaelectricity, value);
            }
        }
        public string kiranatransportation
        {
            get { return _kiranatransportation; }
            set
            {
                SetProperty(ref _kiranatransportation, value);
            }
        }
        public string kiranatelephone
        {
            get { return _kiranatelephone; }
            set
            {
                SetProperty(ref _kiranatelephone, value);
            }
        }
        public string kiranaotherExpenses
        {
            get { return _kiranaotherExpenses; }
            set
            {
                SetProperty(ref _kiranaotherExpenses, value);
            }
        }
        public string kspOrSonSalary
        {
            get { return _kspOrSonSalary; }
            set
            {
                SetProperty(ref _kspOrSonSalary, value);
            }
        }
        public string kiranarentalIncome
        {
            get { return _kiranarentalIncome; }
            set
            {
                SetProperty(ref _kiranarentalIncome, value);
            }
        }
        /// <summary>
        /// Expense properties follow the same pattern; food and clothing, rent, electricity,
        /// education and telephone each notify separately.
        /// </summary>
        public string kfoodandClothing
        {
            get { return _kfoodandClothing; }
            set
            {
                SetProperty(ref _kfoodandClothing, value);
            }
        }
        public string khouseRent
        {
            get { return _khouseRent; }
            set
            {
                SetProperty(ref _khouseRent, value);
            }
        }
        public string khouseElectricity
        {
            get { return _khouseElectricity; }
            set
            {
                SetProperty(ref _khouseElectricity, value);
            }
        }
        public string keducation
        {
            get { return _keducation; }
            set
            {
                SetProperty(ref _keducation, value);
            }
        }
        public string khouseTelephone
        {
            get { return _khouseTelephone; }
            set
            {
                SetProperty(ref _khouseTelephone, value);
            }
        }
        #endregion

        #region Assets Liabilities
        /// <summary>
        /// Asset and loan entries kept as text, grouped per loan kind as amount, tenure, EMIs left,
        /// outstanding amount and EMI; no property wraps them in this file, so direct writes raise
        /// no PropertyChanged.
        /// </summary>
        string _kcashinHand;
        string _kcashatBank;
        string _kdepositsOrInsurance;
        string _kchitfunddeposits;
        string _klandOrBuildingOrHouse;
        string _kmachinery;
        string _kfurnitureandFixtures;
        string _kvehicle;
        string _kassestOthers;
        string _kBusLoanAmount;
        string _kBusTenure;
        string _kBusEMILeft;
        string _kBusOutstandingAmount;
        string _kBusEMI;
        string _kHomeloanAmount;
        string _kHometenure;
        string _kHomeEMILeft;
        string _kHomeOutstandingAmount;
        string _kHomeEMI;
        string _kVehloanAmount;
        string _kVehtenure;
        string _kVehEMILeft;
        string _kVehOutstandingAmount;
        string _kVehEMI;
        string _kPerloanAmount;
        string _kPertenure;
        string _kPerEMILeft;
        string _kPerOutstandingAmount;
        string _kPerEMI;
        string _kChitloanAmount;
        string _kChittenure;
        string _kChitEMILeft;
        string _kChitOutstandingAmount;
        string _kchitEMI;
        string _kfdAmount;
        string _krdEMI;
        string _kInsuranceAmount;
        string _kInsuranceEMI;
        string _kAnyotherAmount;
        string _kAnyotherEMI;
        #endregion

        #region Purchase Segment
        /// <summary>
        /// Guids for sales and purchase records, plus a bill amount held as text.
        /// </summary>
        Guid _SalesKiranaUniqueId;
        Guid _PurchaseKiranaUniqueId;
        string _SalesBillAmt;
        #endregion
        /// <summary>
        /// Guid for the loan-type record.
        /// </summary>
        Guid _UniqueLoanTypeId;

        #region Display Visibility

        #region All Add Button Visibility

        /// <summary>
        /// Visibility flag for the loan types area; assigning it directly notifies no binding.
        /// </summary>
        bool _IsLoanTypesVisible;

        #endregion

        #endregion
        #region "Public Properties"
        /// <summary>
        /// Yearly-sale flag and year text; as bare fields, changes to them reach bindings only
        /// through a property that calls SetProperty.
        /// </summary>
        bool _isYearlysale;
        string _year;
        /// <summary>
        /// Section switch for the segment as a whole, false until set.
        /// </summary>
        public bool IsKiranaSegment
        {
            get { return _IsKiranaSegment; }
            set
            {
                SetProperty(ref _IsKiranaSegment, value);
            }
        }
        /// <summary>
        /// Save and update flags are separate booleans; nothing in this class stops both from being
        /// true.
        /// </summary>
        public bool IsSave
        {
            get { return _IsSave; }
            set
            {
                SetProperty(ref _IsSave, value);
            }
        }
        /// <summary>
        /// Update-mode flag, independent of IsSave.
        /// </summary>
        public bool IsUpdate
        {
            get { return _IsUpdate; }
            set
            {
                SetProperty(ref _IsUpdate, value);
            }
        }
        public bool IsSales
        {
            get { return _IsSales; }
            set
            {
                SetProperty(ref _IsSales, value);
            }
        }
        /// <summary>
        /// The getter recomputes the lower bound from the clock on every read and overwrites the
        /// backing field, so a value passed to the setter lasts only until the next get. For
        /// example, read on 15 March at 10:30 it returns 15 January 10:30. AddMonths clamps the
        /// day, so a read on 30 April returns the last day of February.
        /// </summary>
        public DateTime MinDate
        {
            get { return _MinDate = DateTime.Now.AddMonths(-2); }
            set
            {
                SetProperty(ref _MinDate, value);
            }
        }
        /// <summary>
        /// The upper bound is today's date at midnight, recomputed on every read, while MinDate
        /// keeps the current time of day. Read on 15 March at 10:30, the range runs from 15 January
        /// 10:30 to 15 March 00:00, and any set value is replaced on the next get.
        /// </summary>
        public DateTime MaxDate
        {
            get { return _MaxDate = DateTime.Today; }
            set
            {
                SetProperty(ref _MaxDate, value);
            }
        }
        /// <summary>
        /// Selected date; the setter does not clamp it to MinDate or MaxDate, so the picker bound
        /// to those limits is what constrains user input.
        /// </summary>
        public DateTime Date
        {
            get { return _Date; }
            set
            {
                SetProperty(ref _Date, value);
            }
        }
        public bool IsPurchase
        {
            get { return _IsPurchase; }
            set
            {
                SetProperty(ref _IsPurchase, value);
            }
        }
        /// <summary>
        /// Seasonality section switch, false until set.
        /// </summary>
        public bool IsSeasonlaity {
            get { return _IsSeasonlaity; }
            set
            {
                SetProperty(ref _IsSeasonlaity, value);
            }
        }
        public bool IsBusinessInventory
        {
            get { return _IsBusinessInventory; }
            set
            {
                SetProperty(ref _IsBusinessInventory, value);
            }
        }
        /// <summary>
        /// Error banner visibility and its message are separate properties, so showing the banner
        /// does not set any text, and clearing the text does not hide it.
        /// </summary>
        public bool IsErrorKiranaVisible
        {
            get { return _IsErrorKiranaVisible; }
            set
            {
                SetProperty(ref _IsErrorKiranaVisible, value);
            }
        }
        /// <summary>
        /// Error text for the banner; null until assigned.
        /// </summary>
        public string ErrorKiranaMessage
        {
            get { return _errorKiranaMessage; }
            set
            {
                SetProperty(ref _errorKiranaMessage, value);
            }
        }
        /// <summary>
        /// Busy indicator flag; SetProperty raises a notification only when it actually toggles.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }
        /// <summary>
        /// Enables or disables the segment's inputs as a whole.
        /// </summary>
        public bool IsKiranaEnabled
        {
            get { return _IsKiranaEnabled; }
            set
            {
                SetProperty(ref _IsKiranaEnabled, value);
            }
        }
        /// <summary>
        /// Xamarin.Forms Color for the segment background; Color is a struct, so SetProperty
        /// compares it by value.
        /// </summary>
        public Color KiranaSegmentBGColor
        {
            get { return _KiranaSegmentBGColor; }
            set
            {
                SetProperty(ref _KiranaSegmentBGColor, value);
            }
        }
        /// <summary>
        /// Credit-day entries as text, each notifying on change with no range check on the number
        /// of days.
        /// </summary>
        public string CreditDaysBySOrMOne
        {
            get { return _CreditDaysBySOrMOne; }
            set
            {
                SetProperty(ref _CreditDaysBySOrMOne, value);
            }
        }
        public string CreditDaysBySOrMTwo
        {
            get { return _CreditDaysBySOrMTwo; }
            set
            {
                SetProperty(ref _CreditDaysBySOrMTwo, value);
            }
        }
        public string CreditDaysByBOrSOne
        {
            get { return _CreditDaysByBOrSOne; }
            set
            {
                SetProperty(ref _CreditDaysByBOrSOne, value);
            }
        }
        public string CreditDaysByBOrSTwo
        {
            get { return _CreditDaysByBOrSTwo; }
            set
            {
                SetProperty(ref _CreditDaysByBOrSTwo, value);
            }
        }
        #region Business Inventory Sheet
        /// <summary>
        /// Inventory sheet properties; peak and average inventory, sell days and credit sales are
        /// stored as entered, with no relation enforced between them.
        /// </summary>
        public string AverageInventory
        {
            get { return _AverageInventory; }
            set
            {
                SetProperty(ref _AverageInventory, value);
            }
        }
        public string PeekInventory
        {
            get { return _PeekInventory; }
            set
            {
                SetProperty(ref _PeekInventory, value);
            }
        }
        public string InventorySellDays
        {
            get { return _InventorySellDays; }
            set
            {
                SetProperty(ref _InventorySellDays, value);
            }
        }
        /// <summary>
        /// Monthly credit sales is held both in rupees and as a percentage, and the two are not
        /// derived from each other here.
        /// </summary>
        public string MonthlySalesCreditInRs
        {
            get { return _MonthlySalesCreditInRs; }
            set
            {
                SetProperty(ref _MonthlySalesCreditInRs, value);
            }
        }
        public string MonthlySalesCreditInPer
        {
            get { return _MonthlySalesCreditInPer; }
            set
            {
                SetProperty(ref _MonthlySalesCreditInPer, value);
            }
        }
        public string NoOfEmp
        {
            get { return _NoOfEmp; }
            set
            {
                SetProperty(ref _NoOfEmp, value);
            }
        }
        public string BusPremises
        {
            get { return _BusPremises; }
            set
            {
                SetProperty(ref _BusPremises, value);
            }
        }
        public string Remarks
        {
            get { return _Remarks; }
            set
            {
                SetProperty(ref _Remarks, value);
            }
        }
        #endregion

        #region display variables for sales,pruchase and seasonality for business
        /// <summary>
        /// Weekly and monthly display switches start false; together with _IsPerDaySales, they are
        /// the three independent sales-view flags.
        /// </summary>
        private bool _IsWeeklySales = false;
        private bool _IsMonthlySales = false;
        #region daily sales
        /// <summary>
        /// Weekday amounts behind the daily sales properties; null until a value is typed or
        /// assigned.
        /// </summary>
        private string _sundaySales;
        private string _mondaySales;
        private string _tuesdaySales;
        private string _wednesdaySales;
        private string _thrusdaySales;
        private string _fridaySales;
        private string _satdaySales;
        #endregion
        #region weekly sales
        /// <summary>
        /// Four weekly amounts behind week1Sales to week4Sales.
        /// </summary>
        private string _week1Sales;
        private string _week2Sales;
        private string _week3Sales;
        private string _week4Sales;
        #endregion
        #region monthly sales
        /// <summary>
        /// Twelve monthly amounts behind januarySales to decemberSales, null until set.
        /// </summary>
        private string _januarySales;
        private string _febravarySales;
        private string _marchSales;
        private string _aprilSales;
        private string _maySales;
        private string _juneSales;
        private string _julySales;
        private string _augestSales;
        private string _septemberSales;
        private string _octumberSales;
        private string _novemberSales;
        private string _decemberSales;
        #endregion
        /// <summary>
        /// Month checkbox states, all false at start through the default value for bool.
        /// </summary>
        bool _janCheckboxValue;
        bool _febCheckboxValue;
        bool _marCheckboxValue;
        bool _aprCheckboxValue;
        bool _mayCheckboxValue;
        bool _junCheckboxValue;
        bool _julyCheckboxValue;
        bool _augCheckboxValue;
        bool _sepCheckboxValue;
        bool _octCheckboxValue;
        bool _novCheckboxValue;
        bool _decCheckboxValue;
        #endregion
        #endregion

        #endregion
    }
}
