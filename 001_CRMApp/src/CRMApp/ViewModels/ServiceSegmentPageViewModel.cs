/*
 * Holds the bindable state of a Prism view model for an assessment screen about a service
 * business. It covers premise and working details, inventory and income-estimation entries,
 * operating and household expenses, assets, totals and loan or EMI figures. Each public property
 * wraps a backing field and writes through Prism's SetProperty, so bound views get PropertyChanged
 * notices when a value actually changes. Amounts and counts are mostly kept as strings, pickers
 * use List<string> sources with int indexes, and the grids use ObservableCollection properties.
 */
using CRMApp.Models.CRM;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public partial class ServiceSegmentPageViewModel : Prism.Mvvm.BindableBase, INavigationAware
    {
        /// <summary>
        /// Prism navigation service reference; it has no initializer, so it is null until something
        /// assigns it.
        /// </summary>
        INavigationService _navigationService;
        /// <summary>
        /// Lead detail DTO reference; it has no initializer and stays null until assigned.
        /// </summary>
        LeadDetailCAMVMDTO objLeadDetailCAMVMDTO;
        /// <summary>
        /// Plain int fields with no initializer, so both start at 0 until assigned.
        /// </summary>
        int TaskDataId;
        int EntityId;
        #region ServiceSegmentPage
        /// <summary>
        /// Starts false, like every bool backing field declared here without an initializer.
        /// </summary>
        private bool _errorServiceVisible;
        /// <summary>
        /// SetProperty stores the value and raises PropertyChanged only when
        /// EqualityComparer&lt;bool&gt;.Default reports a change. Setting true twice in a row
        /// raises exactly one notification.
        /// </summary>
        public bool ErrorServiceVisible
        {
            get { return _errorServiceVisible; }
            set { SetProperty(ref _errorServiceVisible, value); }
        }
        /// <summary>
        /// Starts null. Strings compare by value, so assigning the same message text again raises
        /// no PropertyChanged.
        /// </summary>
        private string _errorServiceMessage;
        public string ErrorServiceMessage
        {
            get { return _errorServiceMessage; }
            set { SetProperty(ref _errorServiceMessage, value); }
        }
        private string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }
        /// <summary>
        /// Xamarin.Forms Color is a struct, so SetProperty compares it by value and a repeated
        /// assignment of an equal color raises nothing.
        /// </summary>
        private Color _ServiceSegmentBgColor;
        public Color ServiceSegmentBgColor
        {
            get { return _ServiceSegmentBgColor; }
            set { SetProperty(ref _ServiceSegmentBgColor, value); }
        }
        /// <summary>
        /// Kept as text rather than a number, so whatever is assigned is stored as given, including
        /// empty or non-numeric strings. Nothing in this setter parses or checks the value.
        /// </summary>
        private string _BusPremiseSize;
        public string BusPremiseSize
        {
            get { return _BusPremiseSize; }
            set { SetProperty(ref _BusPremiseSize, value); }
        }
        private string _WorkingHours;
        public string WorkingHours
        {
            get { return _WorkingHours; }
            set { SetProperty(ref _WorkingHours, value); }
        }
        private string _WorkingDays;
        public string WorkingDays
        {
            get { return _WorkingDays; }
            set { SetProperty(ref _WorkingDays, value); }
        }
        /// <summary>
        /// Binding paths are case-sensitive, so a binding must spell this lower-case-first name
        /// exactly as declared.
        /// </summary>
        private string _roottotalInventory;
        public string roottotalInventory
        {
            get { return _roottotalInventory; }
            set { SetProperty(ref _roottotalInventory, value); }
        }
        private string _TotalSalesPerProductMonthly;
        public string TotalSalesPerProductMonthly
        {
            get { return _TotalSalesPerProductMonthly; }
            set { SetProperty(ref _TotalSalesPerProductMonthly, value); }
        }
        private string _TotalGrossProfitMonthly;
        public string TotalGrossProfitMonthly
        {
            get { return _TotalGrossProfitMonthly; }
            set { SetProperty(ref _TotalGrossProfitMonthly, value); }
        }
        private string _TotalCostofgoodsSoldPerProduct;
        public string TotalCostofgoodsSoldPerProduct
        {
            get { return _TotalCostofgoodsSoldPerProduct; }
            set { SetProperty(ref _TotalCostofgoodsSoldPerProduct, value); }
        }
        /// <summary>
        /// For List&lt;string&gt; properties, SetProperty compares by reference. Assigning a new
        /// list with the same items still raises PropertyChanged, while calling Add on the current
        /// list raises nothing because List&lt;T&gt; has no change events.
        /// </summary>
        public List<string> lstBusinessType
        {
            get { return _lstBusinessType; }
            set { SetProperty(ref _lstBusinessType, value); }
        }
        public List<string> lstLoanType
        {
            get { return _lstLoanType; }
            set { SetProperty(ref _lstLoanType, value); }
        }
        public List<string> lstPayment
        {
            get { return _lstPayment; }
            set { SetProperty(ref _lstPayment, value); }
        }
        public List<string> lstTradingBus
        {
            get { return _lstTradingBus; }
            set { SetProperty(ref _lstTradingBus, value); }
        }
        public List<string> lstCyclinderSize
        {
            get { return _lstCyclinderSize; }
            set { SetProperty(ref _lstCyclinderSize, value); }
        }
        public List<string> lstDailyRegister
        {
            get { return _lstDailyRegister; }
            set { SetProperty(ref _lstDailyRegister, value); }
        }
        public List<string> lstDigitalPayments
        {
            get { return _lstDigitalPayments; }
            set { SetProperty(ref _lstDigitalPayments, value); }
        }
        public List<string> lstTieUpDelivery
        {
            get { return _lstTieUpDelivery; }
            set { SetProperty(ref _lstTieUpDelivery, value); }
        }
        /// <summary>
        /// Index properties are ints compared by value, so re-selecting the same index raises no
        /// notification. Each index is a separate property, and changing its matching list does not
        /// reset it.
        /// </summary>
        public int DailyRegisterIndex
        {
            get { return _DailyRegisterIndex; }
            set { SetProperty(ref _DailyRegisterIndex, value); }
        }
        public int DeliveryIndex
        {
            get { return _DeliveryIndex; }
            set { SetProperty(ref _DeliveryIndex, value); }
        }
        public int LoanTypeIndex
        {
            get { return _LoanTypeIndex; }
            set { SetProperty(ref _LoanTypeIndex, value); }
        }
        public int CyclinderIndex
        {
            get { return _CyclinderIndex; }
            set { SetProperty(ref _CyclinderIndex, value); }
        }
        public int BusinessIndex
        {
            get { return _BusinessIndex; }
            set { SetProperty(ref _BusinessIndex, value); }
        }
        public int PaymentIndex
        {
            get { return _PaymentIndex; }
            set { SetProperty(ref _PaymentIndex, value); }
        }
        public int DigitPaymentIndex
        {
            get { return _DigitPaymentIndex; }
            set { SetProperty(ref _DigitPaymentIndex, value); }
        }
        public int BusTradingIndex
        {
            get { return _BusTradingIndex; }
            set { SetProperty(ref _BusTradingIndex, value); }
        }
        /// <summary>
        /// Same reference-equality rule as the other List&lt;string&gt; sources: only replacing the
        /// instance notifies.
        /// </summary>
        public List<string> lstWeeklyOffDay
        {
            get { return _lstWeeklyOffDay; }
            set { SetProperty(ref _lstWeeklyOffDay, value); }
        }
        /// <summary>
        /// Counts in this group are strings, so an empty entry stays distinct from zero, unlike the
        /// int properties below.
        /// </summary>
        private string _NoOfEmployees;
        public string NoOfEmployees
        {
            get { return _NoOfEmployees; }
            set { SetProperty(ref _NoOfEmployees, value); }
        }
        private string _NoOfOwnerFamilyMem;
        public string NoOfOwnerFamilyMem
        {
            get { return _NoOfOwnerFamilyMem; }
            set { SetProperty(ref _NoOfOwnerFamilyMem, value); }
        }
        private string _NoOfChairs;
        public string NoOfChairs
        {
            get { return _NoOfChairs; }
            set { SetProperty(ref _NoOfChairs, value); }
        }
        private string _NoOfTables;
        public string NoOfTables
        {
            get { return _NoOfTables; }
            set { SetProperty(ref _NoOfTables, value); }
        }
        private string _NoOfMachines;
        public string NoOfMachines
        {
            get { return _NoOfMachines; }
            set { SetProperty(ref _NoOfMachines, value); }
        }
        /// <summary>
        /// Stored as text; nothing in these setters multiplies customers by spend or derives any
        /// total from them.
        /// </summary>
        private string _AvgCustPerDay;
        public string AvgCustPerDay
        {
            get { return _AvgCustPerDay; }
            set { SetProperty(ref _AvgCustPerDay, value); }
        }
        private string _CustSpendAmt;
        public string CustSpendAmt
        {
            get { return _CustSpendAmt; }
            set { SetProperty(ref _CustSpendAmt, value); }
        }
        /// <summary>
        /// Unlike most counts here, WeeklyOffDay and MaxCustVisit are ints, so any text bound to
        /// them must convert to a number before the setter runs.
        /// </summary>
        public int WeeklyOffDay
        {
            get { return _WeeklyOffDay; }
            set { SetProperty(ref _WeeklyOffDay, value); }
        }
        public int MaxCustVisit
        {
            get { return _MaxCustVisit; }
            set { SetProperty(ref _MaxCustVisit, value); }
        }
        /// <summary>
        /// CustPerDay is a string while MaxCustVisit above is an int, so the two are held in
        /// different forms.
        /// </summary>
        private string _CustPerDay;
        public string CustPerDay
        {
            get { return _CustPerDay; }
            set { SetProperty(ref _CustPerDay, value); }
        }
        /// <summary>
        /// Int backing field declared here, so it starts at 0. Zero and "never entered" look the
        /// same, unlike the string fields, which stay null until set.
        /// </summary>
        private int _CyclindersPerMonth;
        public int CyclindersPerMonth
        {
            get { return _CyclindersPerMonth; }
            set { SetProperty(ref _CyclindersPerMonth, value); }
        }
        /// <summary>
        /// Int backing field declared here, so it starts at 0, with the same zero-versus-unset
        /// ambiguity as CyclindersPerMonth.
        /// </summary>
        private int _CoalsPerDay;
        public int CoalsPerDay
        {
            get { return _CoalsPerDay; }
            set { SetProperty(ref _CoalsPerDay, value); }
        }
        /// <summary>
        /// These visibility and mode flags start false, and each is independent: setting one never
        /// changes another.
        /// </summary>
        private bool _IsInventoryVisible;
        public bool IsInventoryVisible
        {
            get { return _IsInventoryVisible; }
            set { SetProperty(ref _IsInventoryVisible, value); }
        }
        private bool _IsEatery;
        public bool IsEatery
        {
            get { return _IsEatery; }
            set { SetProperty(ref _IsEatery, value); }
        }
        private bool _IsServiceSegment;
        public bool IsServiceSegment
        {
            get { return _IsServiceSegment; }
            set { SetProperty(ref _IsServiceSegment, value); }
        }

        /// <summary>
        /// Starts false. The flag is only stored and announced here; nothing in this setter starts
        /// or stops any work.
        /// </summary>
        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        /// <summary>
        /// Bool with the same SetProperty rule: a change notification fires only when the value
        /// flips.
        /// </summary>
        public bool IsServiceEnabled
        {
            get { return _IsServiceEnabled; }
            set { SetProperty(ref _IsServiceEnabled, value); }
        }
        /// <summary>
        /// Private field placed before its property; starts null.
        /// </summary>
        private string _ItemValue;

        public string ItemValue
        {
            get { return _ItemValue; }
            set { SetProperty(ref _ItemValue, value); }
        }
        /// <summary>
        /// Starts null. Total is plain stored text and is not computed from ItemValue or
        /// QuantityValue by any of these setters.
        /// </summary>
        private string _Total;

        public string Total
        {
            get { return _Total; }
            set { SetProperty(ref _Total, value); }
        }
        /// <summary>
        /// The field name differs from its property. SetProperty takes the property name from the
        /// caller, so PropertyChanged reports "QuantityValue", and bindings must use that name
        /// rather than "Quantity".
        /// </summary>
        private string _Quantity;

        public string QuantityValue
        {
            get { return _Quantity; }
            set { SetProperty(ref _Quantity, value); }
        }
        /// <summary>
        /// Picker-style source compared by reference; replacing the list notifies, mutating it does
        /// not.
        /// </summary>
        public List<string> lstUnit
        {
            get { return _lstUnit; }
            set { SetProperty(ref _lstUnit, value); }
        }

        /// <summary>
        /// Separate from IncomeUnitIndex below, so the two selections can differ.
        /// </summary>
        public int UnitIndex
        {
            get { return _UnitIndex; }
            set { SetProperty(ref _UnitIndex, value); }
        }
        /// <summary>
        /// The field is exposed as PurchasePriseValue, with that spelling. Notifications and
        /// bindings use "PurchasePriseValue", so a binding to any other spelling finds nothing.
        /// </summary>
        private string _PurchasePrise;

        public string PurchasePriseValue
        {
            get { return _PurchasePrise; }
            set { SetProperty(ref _PurchasePrise, value); }
        }
        /// <summary>
        /// ObservableCollection raises its own CollectionChanged when items are added or removed.
        /// This setter notifies only when the whole collection instance is replaced.
        /// </summary>
        public ObservableCollection<AssessmentServiceDTO> lstAssessmentServiceDTO
        {
            get { return _lstAssessmentServiceDTO; }
            set { SetProperty(ref _lstAssessmentServiceDTO, value); }
        }
        /// <summary>
        /// IsSave and IsUpdate are separate flags; setting one does not clear the other.
        /// </summary>
        public bool IsSave
        {
            get { return _IsSave; }
            set { SetProperty(ref _IsSave, value); }
        }
        private bool _IsUpdate;
        public bool IsUpdate
        {
            get { return _IsUpdate; }
            set { SetProperty(ref _IsUpdate, value); }
        }
        /// <summary>
        /// Guid backing field declared here, so it holds Guid.Empty until assigned; equal Guids
        /// compare by value and raise nothing.
        /// </summary>
        private Guid _UniqueInventoryServiceId;
        public Guid UniqueInventoryServiceId
        {
            get { return _UniqueInventoryServiceId; }
            set { SetProperty(ref _UniqueInventoryServiceId, value); }
        }
        /// <summary>
        /// Same default as above: Guid.Empty until assigned.
        /// </summary>
        private Guid _UniqueIncomeEstimationServiceId;
        public Guid UniqueIncomeEstimationServiceId
        {
            get { return _UniqueIncomeEstimationServiceId; }
            set { SetProperty(ref _UniqueIncomeEstimationServiceId, value); }
        }
        /// <summary>
        /// Both flags start false and are stored independently of IsInventoryVisible.
        /// </summary>
        private bool _IsIncomeEstimationVisible;
        public bool IsIncomeEstimationVisible
        {
            get { return _IsIncomeEstimationVisible; }
            set { SetProperty(ref _IsIncomeEstimationVisible, value); }
        }
        private bool _IsLoanTypesVisible;
        public bool IsLoanTypesVisible
        {
            get { return _IsLoanTypesVisible; }
            set { SetProperty(ref _IsLoanTypesVisible, value); }
        }
        /// <summary>
        /// Starts null; holds the item name as typed.
        /// </summary>
        private string _ItemsName;
        public string ItemsName
        {
            get { return _ItemsName; }
            set { SetProperty(ref _ItemsName, value); }
        }
        /// <summary>
        /// Index for the income-estimation unit selection, kept apart from UnitIndex.
        /// </summary>
        public int IncomeUnitIndex
        {
            get { return _IncomeUnitIndex; }
            set { SetProperty(ref _IncomeUnitIndex, value); }
        }
        /// <summary>
        /// Price and cost inputs are strings stored as given; nothing in these setters checks that
        /// they parse as numbers.
        /// </summary>
        private string _UnitSalePrice;
        public string UnitSalePrice
        {
            get { return _UnitSalePrice; }
            set { SetProperty(ref _UnitSalePrice, value); }
        }
        private string _RawMaterialCost;
        public string RawMaterialCost
        {
            get { return _RawMaterialCost; }
            set { SetProperty(ref _RawMaterialCost, value); }
        }
        private string _DirectLabourCost;
        public string DirectLabourCost
        {
            get { return _DirectLabourCost; }
            set { SetProperty(ref _DirectLabourCost, value); }
        }
        private string _OtherDirectCost;
        public string OtherDirectCost
        {
            get { return _OtherDirectCost; }
            set { SetProperty(ref _OtherDirectCost, value); }
        }
        private string _NoOfUnitPerDay;
        public string NoOfUnitPerDay
        {
            get { return _NoOfUnitPerDay; }
            set { SetProperty(ref _NoOfUnitPerDay, value); }
        }
        /// <summary>
        /// Margin values are plain settable text. No setter here derives them from UnitSalePrice or
        /// the three cost fields, so they change only when assigned.
        /// </summary>
        private string _gmargin;
        public string gmargin
        {
            get { return _gmargin; }
            set { SetProperty(ref _gmargin, value); }
        }
        private string _gmPercentage;
        public string gmPercentage
        {
            get { return _gmPercentage; }
            set { SetProperty(ref _gmPercentage, value); }
        }
        /// <summary>
        /// Monthly units, sales and profit values are stored as assigned. Changing NoOfUnitPerDay
        /// does not update NoOfUnitPerMonth or the totals below.
        /// </summary>
        private string _NoOfUnitPerMonth;
        public string NoOfUnitPerMonth
        {
            get { return _NoOfUnitPerMonth; }
            set { SetProperty(ref _NoOfUnitPerMonth, value); }
        }
        private string _salesPM;
        public string salesPM
        {
            get { return _salesPM; }
            set { SetProperty(ref _salesPM, value); }
        }
        private string _gpMonthly;
        public string gpMonthly
        {
            get { return _gpMonthly; }
            set { SetProperty(ref _gpMonthly, value); }
        }
        /// <summary>
        /// Starts null and is stored as assigned; no calculation runs in this setter.
        /// </summary>
        private string _gspProduct;
        public string gspProduct
        {
            get { return _gspProduct; }
            set { SetProperty(ref _gspProduct, value); }
        }
        /// <summary>
        /// Income-estimation rows; item add and remove events come from the collection itself, and
        /// this setter fires only when the instance is replaced.
        /// </summary>
        public ObservableCollection<IncomeEstimationServiceDTO> lstIncomeEstimationServiceDTO
        {
            get { return _lstIncomeEstimationServiceDTO; }
            set { SetProperty(ref _lstIncomeEstimationServiceDTO, value); }
        }
        /// <summary>
        /// Fixed-obligation rows with the same split: CollectionChanged for items, PropertyChanged
        /// only for a new instance.
        /// </summary>
        public ObservableCollection<FixedObligationsServiceDTO> lstFixedObligationsServiceDTO
        {
            get { return _lstFixedObligationsServiceDTO; }
            set { SetProperty(ref _lstFixedObligationsServiceDTO, value); }
        }
        #region LooksGood Fields
        /// <summary>
        /// Business operating expense inputs, each a string starting null, with no summing done in
        /// the setters.
        /// </summary>
        private string _salary;
        public string salary
        {
            get { return _salary; }
            set { SetProperty(ref _salary, value); }
        }
        private string _rent;
        public string rent
        {
            get { return _rent; }
            set { SetProperty(ref _rent, value); }
        }
        private string _electricity;
        public string electricity
        {
            get { return _electricity; }
            set { SetProperty(ref _electricity, value); }
        }
        private string _transportation;
        public string transportation
        {
            get { return _transportation; }
            set { SetProperty(ref _transportation, value); }
        }
        private string _telephone;
        public string telephone
        {
            get { return _telephone; }
            set { SetProperty(ref _telephone, value); }
        }
        private string _otherExpenses;
        public string otherExpenses
        {
            get { return _otherExpenses; }
            set { SetProperty(ref _otherExpenses, value); }
        }
        /// <summary>
        /// Other household income inputs, stored as text without validation.
        /// </summary>
        private string _spOrSonSalary;
        public string spOrSonSalary
        {
            get { return _spOrSonSalary; }
            set { SetProperty(ref _spOrSonSalary, value); }
        }
        private string _rentalIncome;
        public string rentalIncome
        {
            get { return _rentalIncome; }
            set { SetProperty(ref _rentalIncome, value); }
        }
        /// <summary>
        /// Household expense inputs; like the business expenses, they start null and are not added
        /// up here.
        /// </summary>
        private string _foodandClothing;
        public string foodandClothing
        {
            get { return _foodandClothing; }
            set { SetProperty(ref _foodandClothing, value); }
        }
        private string _houseRent;
        public string houseRent
        {
            get { return _houseRent; }
            set { SetProperty(ref _houseRent, value); }
        }
        private string _houseElectricity;
        public string houseElectricity
        {
            get { return _houseElectricity; }
            set { SetProperty(ref _houseElectricity, value); }
        }
        private string _education;
        public string education
        {
            get { return _education; }
            set { SetProperty(ref _education, value); }
        }
        private string _houseTelephone;
        public string houseTelephone
        {
            get { return _houseTelephone; }
            set { SetProperty(ref _houseTelephone, value); }
        }
        private string _houseOtherExpenses;
        public string houseOtherExpenses
        {
            get { return _houseOtherExpenses; }
            set { SetProperty(ref _houseOtherExpenses, value); }
        }
        /// <summary>
        /// These totals and net figures are stored strings. Assigning an input such as salary or
        /// rent does not change them, so they stay stale until assigned directly.
        /// </summary>
        private string _totalSales;
        public string totalSales
        {
            get { return _totalSales; }
            set { SetProperty(ref _totalSales, value); }
        }
        private string _totalPurchase;
        public string totalPurchase
        {
            get { return _totalPurchase; }
            set { SetProperty(ref _totalPurchase, value); }
        }
        private string _grossIncome;
        public string grossIncome
        {
            get { return _grossIncome; }
            set { SetProperty(ref _grossIncome, value); }
        }
        private string _totalOperatingExpenses;
        public string totalOperatingExpenses
        {
            get { return _totalOperatingExpenses; }
            set { SetProperty(ref _totalOperatingExpenses, value); }
        }
        private string _netBusinessIncome;
        public string netBusinessIncome
        {
            get { return _netBusinessIncome; }
            set { SetProperty(ref _netBusinessIncome, value); }
        }
        private string _totalOtherHouseholdIncome;
        public string totalOtherHouseholdIncome
        {
            get { return _totalOtherHouseholdIncome; }
            set { SetProperty(ref _totalOtherHouseholdIncome, value); }
        }
        private string _grossHouseholdIncome;
        public string grossHouseholdIncome
        {
            get { return _grossHouseholdIncome; }
            set { SetProperty(ref _grossHouseholdIncome, value); }
        }
        private string _totalHouseholdExpenses;
        public string totalHouseholdExpenses
        {
            get { return _totalHouseholdExpenses; }
            set { SetProperty(ref _totalHouseholdExpenses, value); }
        }
        private string _netHouseholdIncome;
        public string netHouseholdIncome
        {
            get { return _netHouseholdIncome; }
            set { SetProperty(ref _netHouseholdIncome, value); }
        }
        /// <summary>
        /// Liquid asset inputs; each starts null and holds text as given.
        /// </summary>
        private string _cashinHand;
        public string cashinHand
        {
            get { return _cashinHand; }
            set { SetProperty(ref _cashinHand, value); }
        }
        private string _cashatBank;
        public string cashatBank
        {
            get { return _cashatBank; }
            set { SetProperty(ref _cashatBank, value); }
        }
        private string _depositsOrInsurance;
        public string depositsOrInsurance
        {
            get { return _depositsOrInsurance; }
            set { SetProperty(ref _depositsOrInsurance, value); }
        }
        private string _chitfunddeposits;
        public string chitfunddeposits
        {
            get { return _chitfunddeposits; }
            set { SetProperty(ref _chitfunddeposits, value); }
        }
        /// <summary>
        /// Fixed asset inputs, stored the same way and not summed into TotalFixedAssets by any
        /// setter.
        /// </summary>
        private string _landOrBuildingOrHouse;
        public string landOrBuildingOrHouse
        {
            get { return _landOrBuildingOrHouse; }
            set { SetProperty(ref _landOrBuildingOrHouse, value); }
        }
        private string _machinery;
        public string machinery
        {
            get { return _machinery; }
            set { SetProperty(ref _machinery, value); }
        }
        private string _furnitureandFixtures;
        public string furnitureandFixtures
        {
            get { return _furnitureandFixtures; }
            set { SetProperty(ref _furnitureandFixtures, value); }
        }
        private string _vehicle;
        public string vehicle
        {
            get { return _vehicle; }
            set { SetProperty(ref _vehicle, value); }
        }
        private string _assestOthers;
        public string assestOthers
        {
            get { return _assestOthers; }
            set { SetProperty(ref _assestOthers, value); }
        }
        private string _asstOutstandingAmount;
        public string asstOutstandingAmount
        {
            get { return _asstOutstandingAmount; }
            set { SetProperty(ref _asstOutstandingAmount, value); }
        }
        /// <summary>
        /// Asset totals are plain stored values, independent of the individual asset properties
        /// above.
        /// </summary>
        private string _TotalLiquidAssets;
        public string TotalLiquidAssets
        {
            get { return _TotalLiquidAssets; }
            set { SetProperty(ref _TotalLiquidAssets, value); }
        }
        private string _TotalInventory;
        public string TotalInventory
        {
            get { return _TotalInventory; }
            set { SetProperty(ref _TotalInventory, value); }
        }
        private string _Receivables;
        public string Receivables
        {
            get { return _Receivables; }
            set { SetProperty(ref _Receivables, value); }
        }
        private string _TotalCurrentAssets;
        public string TotalCurrentAssets
        {
            get { return _TotalCurrentAssets; }
            set { SetProperty(ref _TotalCurrentAssets, value); }
        }
        private string _TotalFixedAssets;
        public string TotalFixedAssets
        {
            get { return _TotalFixedAssets; }
            set { SetProperty(ref _TotalFixedAssets, value); }
        }
        private string _TotalAssets;
        public string TotalAssets
        {
            get { return _TotalAssets; }
            set { SetProperty(ref _TotalAssets, value); }
        }
        /// <summary>
        /// Payables and the overall amount and EMI totals are stored text, and are not computed
        /// from the per-loan fields below.
        /// </summary>
        private string _Payables;
        public string Payables
        {
            get { return _Payables; }
            set { SetProperty(ref _Payables, value); }
        }
        private string _TotalAmount;
        public string TotalAmount
        {
            get { return _TotalAmount; }
            set { SetProperty(ref _TotalAmount, value); }
        }
        private string _TotalEMI;
        public string TotalEMI
        {
            get { return _TotalEMI; }
            set { SetProperty(ref _TotalEMI, value); }
        }
        /// <summary>
        /// Each loan group (business, home, vehicle, personal, chit) has amount, tenure, EMI left,
        /// outstanding and EMI fields. No setter enforces a relation among them, so outstanding is
        /// not derived from amount, tenure or EMIs left.
        /// </summary>
        private string _BusLoanAmount;
        public string BusLoanAmount
        {
            get { return _BusLoanAmount; }
            set { SetProperty(ref _BusLoanAmount, value); }
        }
        private string _BusTenure;
        public string BusTenure
        {
            get { return _BusTenure; }
            set { SetProperty(ref _BusTenure, value); }
        }
        private string _BusEMILeft;
        public string BusEMILeft
        {
            get { return _BusEMILeft; }
            set { SetProperty(ref _BusEMILeft, value); }
        }
        private string _BusOutstandingAmount;
        public string BusOutstandingAmount
        {
            get { return _BusOutstandingAmount; }
            set { SetProperty(ref _BusOutstandingAmount, value); }
        }
        private string _BusEMI;
        public string BusEMI
        {
            get { return _BusEMI; }
            set { SetProperty(ref _BusEMI, value); }
        }
        /// <summary>
        /// Home loan fields follow the same five-field pattern, all strings starting null.
        /// </summary>
        private string _HomeloanAmount;
        public string HomeloanAmount
        {
            get { return _HomeloanAmount; }
            set { SetProperty(ref _HomeloanAmount, value); }
        }
        private string _Hometenure;
        public string Hometenure
        {
            get { return _Hometenure; }
            set { SetProperty(ref _Hometenure, value); }
        }
        private string _HomeEMILeft;
        public string HomeEMILeft
        {
            get { return _HomeEMILeft; }
            set { SetProperty(ref _HomeEMILeft, value); }
        }
        private string _HomeOutstandingAmount;
        public string HomeOutstandingAmount
        {
            get { return _HomeOutstandingAmount; }
            set { SetProperty(ref _HomeOutstandingAmount, value); }
        }
        private string _HomeEMI;
        public string HomeEMI
        {
            get { return _HomeEMI; }
            set { SetProperty(ref _HomeEMI, value); }
        }
        /// <summary>
        /// Vehicle loan fields, same pattern and same lack of cross-field calculation.
        /// </summary>
        private string _VehloanAmount;
        public string VehloanAmount
        {
            get { return _VehloanAmount; }
            set { SetProperty(ref _VehloanAmount, value); }
        }
        private string _Vehtenure;
        public string Vehtenure
        {
            get { return _Vehtenure; }
            set { SetProperty(ref _Vehtenure, value); }
        }
        private string _VehEMILeft;
        public string VehEMILeft
        {
            get { return _VehEMILeft; }
            set { SetProperty(ref _VehEMILeft, value); }
        }
        private string _VehOutstandingAmount;
        public string VehOutstandingAmount
        {
            get { return _VehOutstandingAmount; }
            set { SetProperty(ref _VehOutstandingAmount, value); }
        }
        private string _VehEMI;
        public string VehEMI
        {
            get { return _VehEMI; }
            set { SetProperty(ref _VehEMI, value); }
        }
        /// <summary>
        /// Personal loan fields, same pattern.
        /// </summary>
        private string _PerloanAmount;
        public string PerloanAmount
        {
            get { return _PerloanAmount; }
            set { SetProperty(ref _PerloanAmount, value); }
        }
        private string _Pertenure;
        public string Pertenure
        {
            get { return _Pertenure; }
            set { SetProperty(ref _Pertenure, value); }
        }
        private string _PerEMILeft;
        public string PerEMILeft
        {
            get { return _PerEMILeft; }
            set { SetProperty(ref _PerEMILeft, value); }
        }
        private string _PerOutstandingAmount;
        public string PerOutstandingAmount
        {
            get { return _PerOutstandingAmount; }
            set { SetProperty(ref _PerOutstandingAmount, value); }
        }
        private string _PerEMI;
        public string PerEMI
        {
            get { return _PerEMI; }
            set { SetProperty(ref _PerEMI, value); }
        }
        /// <summary>
        /// Chit fields. Amount and tenure have properties here, while the chit EMI-left,
        /// outstanding and EMI values are only the backing fields below.
        /// </summary>
        private string _ChitloanAmount;
        public string ChitloanAmount
        {
            get { return _ChitloanAmount; }
            set { SetProperty(ref _ChitloanAmount, value); }
        }
        private string _Chittenure;
        public string Chittenure
        {
            get { return _Chittenure; }
            set { SetProperty(ref _Chittenure, value); }
        }
        /// <summary>
        /// These string fields start null. They are declared without public properties in this
        /// declaration, so they raise no notifications on their own.
        /// </summary>
        private string _ChitEMILeft;
        private string _ChitOutstandingAmount;
        private string _chitEMI;
        /// <summary>
        /// Guid field defaulting to Guid.Empty until assigned.
        /// </summary>
        private Guid _UniqueLoanTypeId;
        /// <summary>
        /// Deposit, recurring, insurance and other amount and EMI fields, all strings starting
        /// null.
        /// </summary>
        private string _fdAmount;
        private string _rdEMI;
        private string _rdAmount;
        private string _InsuranceAmount;
        private string _InsuranceEMI;
        private string _AnyotherAmount;
        private string _AnyotherEMI;
        /// <summary>
        /// Bool field that starts false.
        /// </summary>
        private bool _ServiceCamAction;
        /// <summary>
        /// List field that starts null, so any reader must assign it before adding items.
        /// </summary>
        private List<UploadDocument> _lstServiceUploadImages;
        /// <summary>
        /// Int field that starts at 0.
        /// </summary>
        private int _ServiceImageLbl;
        #endregion
        #endregion
    }
}
