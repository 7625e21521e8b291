/*
 * Holds the bindable state of a trading-segment entry screen as a Prism view model: flags that
 * switch sections and modes, bounds for a date picker, picker lists with their indexes, and many
 * text values for sales, seasonality, inventory, expenses, assets and loans. Every public setter
 * goes through BindableBase.SetProperty, which writes the backing field and raises PropertyChanged
 * only when the new value differs from the stored one. Getters return their field, except TMinDate
 * and TMaxDate, which recompute from the clock on each read. The class also implements Prism's
 * navigation-aware interfaces, so Prism's navigation service can call it as pages are navigated to
 * and from.
 */
using CRMApp.Models.CRM;
using CRMApp.Views;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using Telerik.XamarinForms.Primitives;
using XLabs.Ioc;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Net.Http;

namespace CRMApp.ViewModels
{
    public partial class TradingSegmentPageViewModel : BindableBase, INavigationAware, INavigatedAware, INavigatingAware
    {
        /// <summary>
        /// Prism navigation service; it has no initializer, so it is null until something assigns
        /// it.
        /// </summary>
        INavigationService _navigationService;
        /// <summary>
        /// Lead detail DTO, null until assigned; no property in this code reads or writes it.
        /// </summary>
        LeadDetailCAMVMDTO objLeadDetailCAMVMDTO;
        /// <summary>
        /// Section and mode flags; as bool fields they start false, so every flag reads false until
        /// a setter runs.
        /// </summary>
        bool _IsTUpdate;
        bool _IsTradingSegment;
        bool _IsTSales;
        /// <summary>
        /// Overwritten by every read of TMinDate, so it holds the most recently computed lower
        /// bound, not the last value set.
        /// </summary>
        DateTime _TMinDate;
        /// <summary>
        /// Overwritten by every read of TMaxDate with today's date at midnight.
        /// </summary>
        DateTime _TMaxDate;
        bool _IsTPurchase;
        bool _IsTSeasonlaity;
        bool _IsTBusinessInventory;
        /// <summary>
        /// Kept apart from the message text: changing the message does not change this flag, so
        /// showing an error takes both setters.
        /// </summary>
        bool _IsErrorTradingVisible;
        string _errorTradingMessage;
        /// <summary>
        /// Starts false; it changes only through IsLoading, which notifies on change.
        /// </summary>
        bool _isLoading;

        /// <summary>
        /// SetProperty uses the default equality comparer, so assigning true when the value is
        /// already true leaves the field as it is and raises no PropertyChanged; the same holds for
        /// every property here.
        /// </summary>
        public bool IsTSave
        {
            get { return _IsTSave; }
            set { SetProperty(ref _IsTSave, value); }
        }

        /// <summary>
        /// IsTSave and IsTUpdate are separate flags; nothing in this code keeps them mutually
        /// exclusive, so both can be true at once.
        /// </summary>
        public bool IsTUpdate
        {
            get { return _IsTUpdate; }
            set { SetProperty(ref _IsTUpdate, value); }
        }

        /// <summary>
        /// The setter only stores and notifies; it does not touch the per-section flags below.
        /// </summary>
        public bool IsTradingSegment
        {
            get { return _IsTradingSegment; }
            set { SetProperty(ref _IsTradingSegment, value); }
        }

        /// <summary>
        /// Independent of IsTPurchase, IsTSeasonlaity and IsTBusinessInventory; any combination of
        /// the four can be true.
        /// </summary>
        public bool IsTSales
        {
            get { return _IsTSales; }
            set { SetProperty(ref _IsTSales, value); }
        }

        /// <summary>
        /// Lower bound for the date: two months before the current moment, recomputed on every
        /// read, so it moves forward as the app stays open.
        /// </summary>
        public DateTime TMinDate
        {
            get
            {
                // AddMonths clamps to the end of the month: read on 15 March at 14:30 this gives
                // 15 January 14:30, and read on 30 April it gives the last day of February, 28 or
                // 29 by year. The time of day is kept because DateTime.Now is used.
                return _TMinDate = DateTime.Now.AddMonths(-2);
            }
            set
            {
                // The assigned value is stored and may raise PropertyChanged, but the next get
                // replaces it with the clock-based value, so setting this does not move the bound.
                SetProperty(ref _TMinDate, value);
            }
        }
        /// <summary>
        /// Upper bound: DateTime.Today, midnight of the current day, recomputed on every read.
        /// Because TMinDate keeps the time of day, read at 14:30 on 31 March the range runs from 31
        /// January 14:30 to 31 March 00:00, so a comparison such as d &gt;= TMinDate is false for d
        /// = 31 January 00:00.
        /// </summary>
        public DateTime TMaxDate
        {
            get
            {
                // Writing the field here means a setter call made earlier is discarded on the next
                // read.
                return _TMaxDate = DateTime.Today;
            }
            set
            {
                SetProperty(ref _TMaxDate, value);
            }
        }
        /// <summary>
        /// The selected date is stored as given; this setter does not clamp it between TMinDate and
        /// TMaxDate, so that range only holds if the caller or control keeps it.
        /// </summary>
        public DateTime TDate
        {
            get
            {
                return _TDate;
            }
            set
            {
                SetProperty(ref _TDate, value);
            }
        }

        /// <summary>
        /// Purchase section flag; SetProperty notifies only when it flips.
        /// </summary>
        public bool IsTPurchase
        {
            get { return _IsTPurchase; }
            set { SetProperty(ref _IsTPurchase, value); }
        }

        /// <summary>
        /// Seasonality section flag; setting it does not set or clear any of the twelve month
        /// checkbox values.
        /// </summary>
        public bool IsTSeasonlaity
        {
            get { return _IsTSeasonlaity; }
            set { SetProperty(ref _IsTSeasonlaity, value); }
        }

        /// <summary>
        /// Business inventory section flag, independent of IsTIncomeInventory.
        /// </summary>
        public bool IsTBusinessInventory
        {
            get { return _IsTBusinessInventory; }
            set { SetProperty(ref _IsTBusinessInventory, value); }
        }

        /// <summary>
        /// Controls error display separately from ErrorTradingMessage; clearing the message leaves
        /// this flag as it was.
        /// </summary>
        public bool IsErrorTradingVisible
        {
            get { return _IsErrorTradingVisible; }
            set { SetProperty(ref _IsErrorTradingVisible, value); }
        }

        /// <summary>
        /// Stored as given: null or empty text is accepted, and nothing here sets
        /// IsErrorTradingVisible to match.
        /// </summary>
        public string ErrorTradingMessage
        {
            get { return _errorTradingMessage; }
            set { SetProperty(ref _errorTradingMessage, value); }
        }

        /// <summary>
        /// Progress flag; SetProperty notifies only on change, so setting true twice raises one
        /// notification.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        /// <summary>
        /// Separate from IsTradingSegment; nothing here links the two.
        /// </summary>
        public bool IsTradingEnabled
        {
            get { return _IsTradingEnabled; }
            set { SetProperty(ref _IsTradingEnabled, value); }
        }
        /// <summary>
        /// Background color of the segment, a Xamarin.Forms Color value with change notification
        /// through SetProperty.
        /// </summary>
        Color _TradingSegmentBGColor;
        public Color TradingSegmentBGColor
        {
            get { return _TradingSegmentBGColor; }
            set { SetProperty(ref _TradingSegmentBGColor, value); }
        }


        /// <summary>
        /// Plain ints with no property or PropertyChanged, so changing them updates nothing bound;
        /// as fields they start at 0.
        /// </summary>
        int TaskDataId;
        int EntityId;

        /// <summary>
        /// Backing fields for text values. Amounts, days and counts are held as strings, so any
        /// arithmetic must parse them and allow for null, empty or non-numeric text.
        /// </summary>
        string _TCreditDaysBySOrMOne;
        string _TCreditDaysBySOrMTwo;
        string _TCreditDaysByBOrSOne;
        string _TCreditDaysByBOrSTwo;
        string _TAverageInventory;
        string _TPeekInventory;
        string _TInventorySellDays;
        string _TMonthlySalesCreditInRs;
        string _TMonthlySalesCreditInPer;
        string _TNoOfEmp;
        string _TBusPremises;
        string _Remarks;
        /// <summary>
        /// Twelve month flags, January through December, all false until set.
        /// </summary>
        bool _IsTPerDaySales;
        bool _TjanCheckboxValue;
        bool _TfebCheckboxValue;
        bool _TmarCheckboxValue;
        bool _TaprCheckboxValue;
        bool _TmayCheckboxValue;
        bool _TjunCheckboxValue;
        bool _TjulyCheckboxValue;
        bool _TaugCheckboxValue;
        bool _TsepCheckboxValue;
        bool _ToctCheckboxValue;
        bool _TnovCheckboxValue;
        bool _TdecCheckboxValue;
        /// <summary>
        /// Together with _IsTPerDaySales these pick per-day, weekly or monthly sales entry; the
        /// fields hold no rule that only one is true.
        /// </summary>
        bool _IsTWeeklySales;
        bool _IsTMonthlySales;
        /// <summary>
        /// Seven day-of-week sales values, each as raw text.
        /// </summary>
        string _TsundaySales;
        string _TmondaySales;
        string _TtuesdaySales;
        string _TwednesdaySales;
        string _TthrusdaySales;
        string _TfridaySales;
        string _TsatdaySales;
        /// <summary>
        /// Four weekly sales values, one string per week.
        /// </summary>
        string _Tweek1Sales;
        string _Tweek2Sales;
        string _Tweek3Sales;
        string _Tweek4Sales;
        /// <summary>
        /// Twelve monthly sales values, one string per month.
        /// </summary>
        string _TjanuarySales;
        string _TfebravarySales;
        string _TmarchSales;
        string _TaprilSales;
        string _TmaySales;
        string _TjuneSales;
        string _TjulySales;
        string _TaugestSales;
        string _TseptemberSales;
        string _ToctumberSales;
        string _TnovemberSales;
        string _TdecemberSales;
        /// <summary>
        /// _TParticularValue and _TPerticularValue are two separate fields behind two properties,
        /// so writing one leaves the other unchanged.
        /// </summary>
        string _TParticularValue;
        string _TQuantityValue;
        string _TBusItem;
        string _TBusPurchasePricePerUnit;
        string _TPerticularValue;
        /// <summary>
        /// Identifiers for inventory records; they carry no notification beyond their property
        /// setters.
        /// </summary>
        Guid _BusinessInventoryUniqueId;
        Guid _UniqueIncomeInventoryId;
        bool _IsTIncomeInventory;
        string _TItemName;
        /// <summary>
        /// Seasonality as an int; nothing in this code derives it from the month checkbox flags or
        /// the reverse.
        /// </summary>
        int _SeasonalityValue;
        string _TQuantityData;
        string _TUnitSalePrice;
        string _TNoofDays;
        string _Title;

        /// <summary>
        /// Business expense values as text; no total is computed from them here.
        /// </summary>
        string _Tradingsalary;
        string _Tradingrent;
        string _Tradingelectricity;
        string _Tradingtransportation;
        string _Tradingtelephone;
        string _TradingotherExpenses;
        /// <summary>
        /// Income values as text, stored as entered.
        /// </summary>
        string _TspOrSonSalary;
        string _TradingrentalIncome;
        /// <summary>
        /// Household expense values, independent of the business expense fields above.
        /// </summary>
        string _TfoodandClothing;
        string _ThouseRent;
        string _ThouseElectricity;
        string _Teducation;
        string _ThouseTelephone;
        string _ThouseOtherExpenses;
        /// <summary>
        /// Liquid holdings and deposits as text.
        /// </summary>
        string _TcashinHand;
        string _TcashatBank;
        string _TdepositsOrInsurance;
        string _Tchitfunddeposits;
        /// <summary>
        /// Fixed asset values as text.
        /// </summary>
        string _TlandOrBuildingOrHouse;
        string _Tmachinery;
        string _TfurnitureandFixtures;
        string _Tvehicle;
        string _TassestOthers;
        /// <summary>
        /// Loan fields in groups of five: amount, tenure, EMIs left, outstanding amount and EMI,
        /// for the TBus, THome, TVeh, TPer and TChit prefixes. Each is independent text; nothing
        /// recomputes the outstanding amount from EMI and EMIs left.
        /// </summary>
        string _TBusLoanAmount;
        string _TBusTenure;
        string _TBusEMILeft;
        string _TBusOutstandingAmount;
        string _TBusEMI;
        string _THomeloanAmount;
        string _THometenure;
        string _THomeEMILeft;
        string _THomeOutstandingAmount;
        string _THomeEMI;
        string _TVehloanAmount;
        string _TVehtenure;
        string _TVehEMILeft;
        string _TVehOutstandingAmount;
        string _TVehEMI;
        string _TPerloanAmount;
        string _TPertenure;
        string _TPerEMILeft;
        string _TPerOutstandingAmount;
        string _TPerEMI;
        string _TChitloanAmount;
        string _TChittenure;
        string _TChitEMILeft;
        string _TChitOutstandingAmount;
        string _TchitEMI;
        /// <summary>
        /// Deposit, insurance and other commitment values as text, outside the five-field loan
        /// groups.
        /// </summary>
        string _TfdAmount;
        string _TrdEMI;
        string _TInsuranceEMI;
        string _TAnyotherAmount;
        string _TAnyotherEMI;

        /// <summary>
        /// Record identifiers and flags for seasonality, sales, purchase and loan type data, held
        /// as plain fields.
        /// </summary>
        Guid _UniqueSeasonalityId;
        bool _IsTradingUpdate;
        bool _isYearlysale;
        string _year;
        Guid _SalesUniqueId;
        Guid _PurchaseUniqueId;
        string _TSalesBillAmt;
        Guid _UniqueLoanTypeId;
        bool _IsLoanTypesVisible;

        /// <summary>
        /// Credit day values are stored exactly as entered; no range or numeric check happens in
        /// the setter.
        /// </summary>
        public string TCreditDaysBySOrMOne
        {
            get
            {
                return _TCreditDaysBySOrMOne;
            }
            set
            {
                SetProperty(ref _TCreditDaysBySOrMOne, value);
            }
        }
        /// <summary>
        /// Second of the SOrM pair, independent of the first; neither setter reads the other.
        /// </summary>
        public string TCreditDaysBySOrMTwo
        {
            get
            {
                return _TCreditDaysBySOrMTwo;
            }
            set
            {
                SetProperty(ref _TCreditDaysBySOrMTwo, value);
            }
        }
        /// <summary>
        /// The BOrS pair is independent of the SOrM pair above.
        /// </summary>
        public string TCreditDaysByBOrSOne
        {
            get
            {
                return _TCreditDaysByBOrSOne;
            }
            set
            {
                SetProperty(ref _TCreditDaysByBOrSOne, value);
            }
        }
        public string TCreditDaysByBOrSTwo
        {
            get
            {
                return _TCreditDaysByBOrSTwo;
            }
            set
            {
                SetProperty(ref _TCreditDaysByBOrSTwo, value);
            }
        }
        /// <summary>
        /// Average and peak inventory are separate strings; nothing here checks that peak is at
        /// least average.
        /// </summary>
        public string TAverageInventory
        {
            get
            {
                return _TAverageInventory;
            }
            set
            {
                SetProperty(ref _TAverageInventory, value);
            }
        }
        public string TPeekInventory
        {
            get
            {
                return _TPeekInventory;
            }
            set
            {
                SetProperty(ref _TPeekInventory, value);
            }
        }
        /// <summary>
        /// Number of days as text; parsing and validation are left to whoever reads it.
        /// </summary>
        public string TInventorySellDays
        {
            get
            {
                return _TInventorySellDays;
            }
            set
            {
                SetProperty(ref _TInventorySellDays, value);
            }
        }
        /// <summary>
        /// The rupee amount and the percentage are separate strings; setting one does not recompute
        /// the other, so they can disagree.
        /// </summary>
        public string TMonthlySalesCreditInRs
        {
            get
            {
                return _TMonthlySalesCreditInRs;
            }
            set
            {
                SetProperty(ref _TMonthlySalesCreditInRs, value);
            }
        }
        public string TMonthlySalesCreditInPer
        {
            get
            {
                return _TMonthlySalesCreditInPer;
            }
            set
            {
                SetProperty(ref _TMonthlySalesCreditInPer, value);
            }
        }
        /// <summary>
        /// Employee count as text, so "" and non-numeric values are accepted.
        /// </summary>
        public string TNoOfEmp
        {
            get
            {
                return _TNoOfEmp;
            }
            set
            {
                SetProperty(ref _TNoOfEmp, value);
            }
        }
        public string TBusPremises
        {
            get
            {
                return _TBusPremises;
            }
            set
            {
                SetProperty(ref _TBusPremises, value);
            }
        }
        /// <summary>
        /// Free-form text, accepted as is, including null.
        /// </summary>
        public string Remarks
        {
            get
            {
                return _Remarks;
            }
            set
            {
                SetProperty(ref _Remarks, value);
            }
        }
        /// <summary>
        /// An int selection index paired by name with lstKachhaBills; the setter does not check it
        /// against the list length.
        /// </summary>
        public int KachhaBillsIndex
        {
            get { return _KachhaBillsIndex; }
            set { SetProperty(ref _KachhaBillsIndex, value); }
        }

        public int BusinessExpIndex
        {
            get { return _BusinessExpIndex; }
            set { SetProperty(ref _BusinessExpIndex, value); }
        }

        public int SalesDataIndex
        {
            get { return _SalesDataIndex; }
            set { SetProperty(ref _SalesDataIndex, value); }
        }

        /// <summary>
        /// Holds a List, not an ObservableCollection: adding to or removing from the existing list
        /// raises nothing, and because SetProperty compares references, reassigning the same
        /// instance raises nothing either. A bound view only refreshes when a different list
        /// instance is assigned.
        /// </summary>
        public List<string> lstKachhaBills
        {
            get { return _lstKachhaBills; }
            set { SetProperty(ref _lstKachhaBills, value); }
        }

        public List<string> lstBusinessExp
        {
            get { return _lstBusinessExp; }
            set { SetProperty(ref _lstBusinessExp, value); }
        }

        /// <summary>
        /// Same List rule as lstKachhaBills: only a new instance triggers PropertyChanged.
        /// </summary>
        public List<string> lstSalesData
        {
            get { return _lstSalesData; }
            set { SetProperty(ref _lstSalesData, value); }
        }

        /// <summary>
        /// Sales option list under the same List rule; SalesTIndex is a separate int that is not
        /// range-checked against it.
        /// </summary>
        public List<string> lstTSales
        {
            get { return _lstTSales; }
            set { SetProperty(ref _lstTSales, value); }
        }
        public int SalesTIndex
        {
            get { return _SalesTIndex; }
            set { SetProperty(ref _SalesTIndex, value); }
        }

        /// <summary>
        /// One of three sales-entry flags with IsTWeeklySales and IsTMonthlySales; the setters do
        /// not clear each other, so more than one can be true.
        /// </summary>
        public bool IsTPerDaySales
        {
            get
            {
                return _IsTPerDaySales;
            }
            set
            {
                SetProperty(ref _IsTPerDaySales, value);
            }
        }

        /// <summary>
        /// Start of twelve independent month flags; each notifies on its own and none updates
        /// SeasonalityValue.
        /// </summary>
        public bool TjanCheckboxValue
        {
            get
            {
                return _TjanCheckboxValue;
            }
            set
            {
                SetProperty(ref _TjanCheckboxValue, value);
            }
        }
        public bool TfebCheckboxValue
        {
            get
            {
                return _TfebCheckboxValue;
            }
            set
            {
                SetProperty(ref _TfebCheckboxValue, value);
            }
        }
        public bool TmarCheckboxValue
        {
            get
            {
                return _TmarCheckboxValue;
            }
            set
            {
                SetProperty(ref _TmarCheckboxValue, value);
            }
        }

        public bool TaprCheckboxValue
        {
            get
            {
                return _TaprCheckboxValue;
            }
            set
            {
                SetProperty(ref _TaprCheckboxValue, value);
            }
        }

        public bool TmayCheckboxValue
        {
            get
            {
                return _TmayCheckboxValue;
            }
            set
            {
                SetProperty(ref _TmayCheckboxValue, value);
            }
        }

        public bool TjunCheckboxValue
        {
            get
            {
                return _TjunCheckboxValue;
            }
            set
            {
                SetProperty(ref _TjunCheckboxValue, value);
            }
        }

        public bool TjulyCheckboxValue
        {
            get
            {
                return _TjulyCheckboxValue;
            }
            set
            {
                SetProperty(ref _TjulyCheckboxValue, value);
            }
        }

        public bool TaugCheckboxValue
        {
            get
            {
                return _TaugCheckboxValue;
            }
            set
            {
                SetProperty(ref _TaugCheckboxValue, value);
            }
        }

        public bool TsepCheckboxValue
        {
            get
            {
                return _TsepCheckboxValue;
            }
            set
            {
                SetProperty(ref _TsepCheckboxValue, value);
            }
        }

        public bool ToctCheckboxValue
        {
            get
            {
                return _ToctCheckboxValue;
            }
            set
            {
                SetProperty(ref _ToctCheckboxValue, value);
            }
        }

        public bool TnovCheckboxValue
        {
            get
            {
                return _TnovCheckboxValue;
            }
            set
            {
                SetProperty(ref _TnovCheckboxValue, value);
            }
        }

        public bool TdecCheckboxValue
        {
            get
            {
                return _TdecCheckboxValue;
            }
            set
            {
                SetProperty(ref _TdecCheckboxValue, value);
            }
        }

        /// <summary>
        /// Loan type option list; as with the other List properties, in-place edits do not notify.
        /// </summary>
        public List<string> lstLoanType
        {
            get { return _lstLoanType; }
            set { SetProperty(ref _lstLoanType, value); }
        }

        /// <summary>
        /// Setting this does not clear IsTPerDaySales or IsTMonthlySales.
        /// </summary>
        public bool IsTWeeklySales
        {
            get
            {
                return _IsTWeeklySales;
            }
            set
            {
                SetProperty(ref _IsTWeeklySales, value);
            }
        }
        public bool IsTMonthlySales
        {
            get
            {
                return _IsTMonthlySales;
            }
            set
            {
                SetProperty(ref _IsTMonthlySales, value);
            }
        }

        /// <summary>
        /// Day-of-week sales values as raw text; no weekly or monthly total is derived from them
        /// here.
        /// </summary>
        public string TsundaySales
        {
            get
            {
                return _TsundaySales;
            }
            set
            {
                SetProperty(ref _TsundaySales, value);
            }
        }
        public string TmondaySales
        {
            get
            {
                return _TmondaySales;
            }
            set
            {
                SetProperty(ref _TmondaySales, value);
            }
        }
        public string TtuesdaySales
        {
            get
            {
                return _TtuesdaySales;
            }
            set
            {
                SetProperty(ref _TtuesdaySales, value);
            }
        }
        public string TwednesdaySales
        {
            get
            {
                return _TwednesdaySales;
            }
            set
            {
                SetProperty(ref _TwednesdaySales, value);
            }
        }
        public string TthrusdaySales
        {
            get
            {
                return _TthrusdaySales;
            }
            set
            {
                SetProperty(ref _TthrusdaySales, value);
            }
        }
        public string TfridaySales
        {
            get
            {
                return _TfridaySales;
            }
            set
            {
                SetProperty(ref _TfridaySales, value);
            }
        }
        public string TsatdaySales
        {
            get
            {
                return _TsatdaySales;
            }
            set
            {
                SetProperty(ref _TsatdaySales, value);
            }
        }
        /// <summary>
        /// Four weekly values, each stored separately as text.
        /// </summary>
        public string Tweek1Sales
        {
            get
            {
                return _Tweek1Sales;
            }
            set
            {
                SetProperty(ref _Tweek1Sales, value);
            }
        }
        public string Tweek2Sales
        {
            get
            {
                return _Tweek2Sales;
            }
            set
            {
                SetProperty(ref _Tweek2Sales, value);
            }
        }
        public string Tweek3Sales
        {
            get
            {
                return _Tweek3Sales;
            }
            set
            {
                SetProperty(ref _Tweek3Sales, value);
            }
        }
        public string Tweek4Sales
        {
            get
            {
                return _Tweek4Sales;
            }
            set
            {
                SetProperty(ref _Tweek4Sales, value);
            }
        }


        /// <summary>
        /// Twelve monthly sales values, held as text and not summed or compared in this code.
        /// </summary>
        public string TjanuarySales
        {
            get
            {
                return _TjanuarySales;
            }
            set
            {
                SetProperty(ref _TjanuarySales, value);
            }
        }
        public string TfebravarySales
        {
            get
            {
                return _TfebravarySales;
            }
            set
            {
                SetProperty(ref _TfebravarySales, value);
            }
        }
        public string TmarchSales
        {
            get
            {
                return _TmarchSales;
            }
            set
            {
                SetProperty(ref _TmarchSales, value);
            }
        }
        public string TaprilSales
        {
            get
            {
                return _TaprilSales;
            }
            set
            {
                SetProperty(ref _TaprilSales, value);
            }
        }
        public string TmaySales
        {
            get
            {
                return _TmaySales;
            }
            set
            {
                SetProperty(ref _TmaySales, value);
            }
        }
        public string TjuneSales
        {
            get
            {
                return _TjuneSales;
            }
            set
            {
                SetProperty(ref _TjuneSales, value);
            }
        }
        public string TjulySales
        {
            get
            {
                return _TjulySales;
            }
            set
            {
                SetProperty(ref _TjulySales, value);
            }
        }
        public string TaugestSales
        {
            get
            {
                return _TaugestSales;
            }
            set
            {
                SetProperty(ref _TaugestSales, value);
            }
        }
        public string TseptemberSales
        {
            get
            {
                return _TseptemberSales;
            }
            set
            {
                SetProperty(ref _TseptemberSales, value);
            }
        }
        public string ToctumberSales
        {
            get
            {
                return _ToctumberSales;
            }
            set
            {
                SetProperty(ref _ToctumberSales, value);
            }
        }
        public string TnovemberSales
        {
            get
            {
                return _TnovemberSales;
            }
            set
            {
                SetProperty(ref _TnovemberSales, value);
            }
        }
        public string TdecemberSales
        {
            get
            {
                return _TdecemberSales;
            }
            set
            {
                SetProperty(ref _TdecemberSales, value);
            }
        }


        /// <summary>
        /// Distinct from TPerticularValue: each has its own backing field, so a view bound to one
        /// does not see changes made through the other.
        /// </summary>
        public string TParticularValue
        {
            get
            {
                return _TParticularValue;
            }
            set
            {
                SetProperty(ref _TParticularValue, value);
            }
        }
        public string TQuantityValue
        {
            get
            {
                return _TQuantityValue;
            }
            set
            {
                SetProperty(ref _TQuantityValue, value);
            }
        }
        public string TBusItem
        {
            get
            {
                return _TBusItem;
            }
            set
            {
                SetProperty(ref _TBusItem, value);
            }
        }
        public string TBusPurchasePricePerUnit
        {
            get
            {
                return _TBusPurchasePricePerUnit;
            }
            set
            {
                SetProperty(ref _TBusPurchasePricePerUnit, value);
            }
        }

        /// <summary>
        /// An ObservableCollection raises CollectionChanged on Add or Remove, so in-place edits
        /// reach a bound list; the setter only notifies when a different collection instance is
        /// assigned.
        /// </summary>
        public ObservableCollection<TradingInventoryDTO> lstTBusinessInventorysheetDTOData
        {
            get
            {
                return _lstTBusinessInventorysheetDTOData;
            }
            set
            {
                SetProperty(ref _lstTBusinessInventorysheetDTOData, value);
            }
        }

        /// <summary>
        /// Separate from TParticularValue; see the note there.
        /// </summary>
        public string TPerticularValue
        {
            get
            {
                return _TPerticularValue;
            }
            set
            {
                SetProperty(ref _TPerticularValue, value);
            }
        }

        /// <summary>
        /// Observable collection of particulars; in-place edits notify through CollectionChanged.
        /// </summary>
        public ObservableCollection<string> lstTBusinessInventoryParticular
        {
            get { return _lstTBusinessInventoryParticular; }
            set { SetProperty(ref _lstTBusinessInventoryParticular, value); }
        }
        /// <summary>
        /// Identifier of a business inventory record, with change notification through SetProperty.
        /// </summary>
        public Guid BusinessInventoryUniqueId
        {
            get { return _BusinessInventoryUniqueId; }
            set { SetProperty(ref _BusinessInventoryUniqueId, value); }
        }
        public Guid UniqueIncomeInventoryId
        {
            get { return _UniqueIncomeInventoryId; }
            set { SetProperty(ref _UniqueIncomeInventoryId, value); }
        }

        /// <summary>
        /// Income inventory flag, independent of IsTBusinessInventory.
        /// </summary>
        public bool IsTIncomeInventory
        {
            get
            {
                return _IsTIncomeInventory;
            }
            set
            {
                SetProperty(ref _IsTIncomeInventory, value);
            }
        }
        public string TItemName
        {
            get
            {
                return _TItemName;
            }
            set
            {
                SetProperty(ref _TItemName, value);
            }
        }

        /// <summary>
        /// ItemIndex and BusItemIndex are separate ints; neither setter checks the value against
        /// lstTItems or any other list.
        /// </summary>
        public int ItemIndex
        {
            get { return _ItemIndex; }
            set { SetProperty(ref _ItemIndex, value); }
        }
        public int BusItemIndex
        {
            get { return _BusItemIndex; }
            set { SetProperty(ref _BusItemIndex, value); }
        }

        /// <summary>
        /// Int seasonality value; no link to the month checkbox flags in this code.
        /// </summary>
        public int SeasonalityValue
        {
            get { return _SeasonalityValue; }
            set { SetProperty(ref _SeasonalityValue, value); }
        }
        /// <summary>
        /// Selection index paired by name with lstTDate; not range-checked here.
        /// </summary>
        public int TDateIndex
        {
            get { return _TDateIndex; }
            set { SetProperty(ref _TDateIndex, value); }
        }
        /// <summary>
        /// Quantity, unit sale price and number of days are stored as separate text values; no
        /// amount is computed from them here, so a total must parse all three.
        /// </summary>
        public string TQuantityData
        {
            get
            {
                return _TQuantityData;
            }
            set
            {
                SetProperty(ref _TQuantityData, value);
            }
        }
        public string TUnitSalePrice
        {
            get
            {
                return _TUnitSalePrice;
            }
            set
            {
                SetProperty(ref _TUnitSalePrice, value);
            }
        }
        public string TNoofDays
        {
            get
            {
                return _TNoofDays;
            }
            set
            {
                SetProperty(ref _TNoofDays, value);
            }
        }
        /// <summary>
        /// Title text, stored and notified like the other strings.
        /// </summary>
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                SetProperty(ref _Title, value);
            }
        }

        /// <summary>
        /// Item option list; List semantics apply, so only assigning a new instance notifies.
        /// </summary>
        public List<string> lstTItems
        {
            get { return _lstTItems; }
            set { SetProperty(ref _lstTItems, value); }
        }

        /// <summary>
        /// Date option list, under the same List rule as lstTItems.
        /// </summary>
        public List<string> lstTDate
        {
            get { return _lstTDate; }
            set { SetProperty(ref _lstTDate, value); }
        }

        /// <summary>
        /// Monthly sale rows; edits to the collection notify through CollectionChanged, and
        /// replacing it notifies through PropertyChanged.
        /// </summary>
        public ObservableCollection<TradingMonthlySaleDTO> lstTMonthlySaleDTOData
        {
            get
            {
                return _lstTMonthlySaleDTOData;
            }
            set
            {
                SetProperty(ref _lstTMonthlySaleDTOData, value);
            }
        }


        /// <summary>
        /// Business expense properties from here to TradingotherExpenses; each stores text as
        /// entered and raises PropertyChanged on change.
        /// </summary>
        public string Tradingsalary
        {
            get
            {
                return _Tradingsalary;
            }
            set
            {
                SetProperty(ref _Tradingsalary, value);
            }
        }
        public string Tradingrent
        {
            get
            {
                return _Tradingrent;
            }
            set
            {
                SetProperty(ref _Tradingrent, value);
            }
        }
        public string Tradingelectricity
        {
            get
            {
                return _Tradingelectricity;
            }
            set
            {
                SetProperty(ref _Tradingelectricity, value);
            }
        }
        public string Tradingtransportation
        {
            get
            {
                return _Tradingtransportation;
            }
            set
            {
                SetProperty(ref _Tradingtransportation, value);
            }
        }
        public string Tradingtelephone
        {
            get
            {
                return _Tradingtelephone;
            }
            set
            {
                SetProperty(ref _Tradingtelephone, value);
            }
        }
        public string TradingotherExpenses
        {
            get
            {
                return _TradingotherExpenses;
            }
            set
            {
                SetProperty(ref _TradingotherExpenses, value);
            }
        }
        /// <summary>
        /// Income value under the name as it stands; no parsing or summing here.
        /// </summary>
        public string TspOrSonSalary
        {
            get
            {
                return _TspOrSonSalary;
            }
            set
            {
                SetProperty(ref _TspOrSonSalary, value);
            }
        }
        /// <summary>
        /// Rental income as text, independent of the expense values.
        /// </summary>
        public string TradingrentalIncome
        {
            get
            {
                return _TradingrentalIncome;
            }
            set
            {
                SetProperty(ref _TradingrentalIncome, value);
            }
        }
        /// <summary>
        /// Household expense properties from here to ThouseOtherExpenses, stored separately from
        /// the business expenses above.
        /// </summary>
        public string TfoodandClothing
        {
            get
            {
                return _TfoodandClothing;
            }
            set
            {
                SetProperty(ref _TfoodandClothing, value);
            }
        }
        public string ThouseRent
        {
            get
            {
                return _ThouseRent;
            }
            set
            {
                SetProperty(ref _ThouseRent, value);
            }
        }
        public string ThouseElectricity
        {
            get
            {
                return _ThouseElectricity;
            }
            set
            {
                SetProperty(ref _ThouseElectricity, value);
            }
        }
        public string Teducation
        {
            get
            {
                return _Teducation;
            }
            set
            {
                SetProperty(ref _Teducation, value);
            }
        }
        public string ThouseTelephone
        {
            get
            {
                return _ThouseTelephone;
            }
            set
            {
                SetProperty(ref _ThouseTelephone, value);
            }
        }
        public string ThouseOtherExpenses
        {
            get
            {
                return _ThouseOtherExpenses;
            }
            set
            {
                SetProperty(ref _ThouseOtherExpenses, value);
            }
        }
        /// <summary>
        /// Cash and deposit holdings as text; no net worth is computed in this code.
        /// </summary>
        public string TcashinHand
        {
            get
            {
                return _TcashinHand;
            }
            set
            {
                SetProperty(ref _TcashinHand, value);
            }
        }
        public string TcashatBank
        {
            get
            {
                return _TcashatBank;
            }
            set
            {
                SetProperty(ref _TcashatBank, value);
            }
        }
        public string TdepositsOrInsurance
        {
            get
            {
                return _TdepositsOrInsurance;
            }
            set
            {
                SetProperty(ref _TdepositsOrInsurance, value);
            }
        }
        public string Tchitfunddeposits
        {
            get
            {
                return _Tchitfunddeposits;
            }
            set
            {
                SetProperty(ref _Tchitfunddeposits, value);
            }
        }

        /// <summary>
        /// Fixed asset values as text; each setter stores and notifies independently.
        /// </summary>
        public string TlandOrBuildingOrHouse
        {
            get
            {
                return _TlandOrBuildingOrHouse;
            }
            set
            {
                SetProperty(ref _TlandOrBuildingOrHouse, value);
            }
        }
        public string Tmachinery
        {
            get
            {
                return _Tmachinery;
            }
            set
            {
                SetProperty(ref _Tmachinery, value);
            }
        }
        public string TfurnitureandFixtures
        {
            get
            {
                return _TfurnitureandFixtures;
            }
            set
            {
                SetProperty(ref _TfurnitureandFixtures, value);
            }
        }
        public string Tvehicle
        {
            get
            {
                return _Tvehicle;
            }
            set
            {
                SetProperty(ref _Tvehicle, value);
            }
        }
        public string TassestOthers
        {
            get
            {
                return _TassestOthers;
            }
            set
            {
                SetProperty(ref _TassestOthers, value);
            }
        }
        /// <summary>
        /// TBus loan group: amount, tenure, EMIs left, outstanding amount and EMI are stored
        /// independently, so a change to one, such as EMIs left, does not update the outstanding
        /// amount.
        /// </summary>
        public string TBusLoanAmount
        {
            get
            {
                return _TBusLoanAmount;
            }
            set
            {
                SetProperty(ref _TBusLoanAmount, value);
            }
        }
        public string TBusTenure
        {
            get
            {
                return _TBusTenure;
            }
            set
            {
                SetProperty(ref _TBusTenure, value);
            }
        }
        public string TBusEMILeft
        {
            get
            {
                return _TBusEMILeft;
            }
            set
            {
                SetProperty(ref _TBusEMILeft, value);
            }
        }
        public string TBusOutstandingAmount
        {
            get
            {
                return _TBusOutstandingAmount;
            }
            set
            {
                SetProperty(ref _TBusOutstandingAmount, value);
            }
        }
        public string TBusEMI
        {
            get
            {
                return _TBusEMI;
            }
            set
            {
                SetProperty(ref _TBusEMI, value);
            }
        }
        /// <summary>
        /// THome loan group, with the same five independent text values as the TBus group.
        /// </summary>
        public string THomeloanAmount
        {
            get
            {
                return _THomeloanAmount;
            }
            set
            {
                SetProperty(ref _THomeloanAmount, value);
            }
        }
        public string THometenure
        {
            get
            {
                return _THometenure;
            }
            set
            {
                SetProperty(ref _THometenure, value);
            }
        }
        public string THomeEMILeft
        {
            get
            {
                return _THomeEMILeft;
            }
            set
            {
                SetProperty(ref _THomeEMILeft, value);
            }
        }
        public string THomeOutstandingAmount
        {
            get
            {
                return _THomeOutstandingAmount;
            }
            set
            {
                SetProperty(ref _THomeOutstandingAmount, value);
            }
        }
        /// <summary>
        /// Monthly EMI for the THome group as text; nothing here checks it against the amount or
        /// tenure.
        /// </summary>
        public string THomeEMI
        {
            get
            {
                return _THomeEMI;
            }
            set
            {
                SetProperty(ref _THomeEMI, value);
            }
        }
    }
}
