/*
 * Holds the bindable state of a manufacturing loan-assessment form. It covers cash-flow amounts
 * with a bounded date range, raw, semi-finished and finished inventory entries, operating and
 * household expenses, assets and savings, several existing-loan groups, twelve month flags,
 * section visibility flags and the Guid keys of the records being worked on. Every setter writes
 * through Prism's SetProperty, which stores the value and raises PropertyChanged only when it
 * differs from the current one, so repeated identical writes stay silent. Most amounts and
 * quantities are kept as the text the user typed, so any arithmetic on them has to parse them
 * first. The MinDate and MaxDate getters are the only accessors that also write their fields.
 */
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.Views;
using Microcharts;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public partial class ManufacturingViewModel : BindableBase, INavigationAware, INavigatedAware, INavigatingAware
    {
        private INavigationService _navigationService;

        /// <summary>
        /// Created together with the view model, so every use of this field works on one shared DTO
        /// instance until something assigns a different one; the field is not readonly, so it can
        /// be replaced.
        /// </summary>
        LeadDetailCAMVMDTO objLeadDetailCAMVMDTO = new LeadDetailCAMVMDTO();


        #region CASH FLOW STATEMENT
        private string _YrsInCurrentBiz;
        /// <summary>
        /// Years in business is stored as raw text, so an empty or non-numeric entry is kept
        /// exactly as typed and raises a change like any other value.
        /// </summary>
        public string YrsInCurrentBiz { get => _YrsInCurrentBiz; set => SetProperty(ref _YrsInCurrentBiz, value); }

        private string _SizeOfBiz;
        public string SizeOfBiz { get => _SizeOfBiz; set => SetProperty(ref _SizeOfBiz, value); }

        private bool _IsSales = false;
        /// <summary>
        /// IsSales here, and IsPurchase and IsWages further down, all start false and are
        /// independent; setting one never clears the others.
        /// </summary>
        public bool IsSales { get => _IsSales; set => SetProperty(ref _IsSales, value); }

        /// <summary>
        /// IsSave starts true and IsUpdate starts false, but neither setter touches the other. Any
        /// code that switches between saving and updating must set both, or the two flags can end
        /// up true or false together.
        /// </summary>
        private bool _IsSave = true;
        public bool IsSave { get => _IsSave; set => SetProperty(ref _IsSave, value); }

        private bool _IsUpdate = false;
        public bool IsUpdate { get => _IsUpdate; set => SetProperty(ref _IsUpdate, value); }

        private string _SalesBillAmt;
        /// <summary>
        /// Sales, purchase and wage bill amounts are free text; SetProperty compares them as
        /// strings, so "100" and "100.00" count as different values and each raises a change.
        /// </summary>
        public string SalesBillAmt { get => _SalesBillAmt; set => SetProperty(ref _SalesBillAmt, value); }

        /// <summary>
        /// Position of the chosen entry in lstDate. Reading lstDate at this index is valid only
        /// while it lies between zero and the list's count minus one.
        /// </summary>
        public int DateIndex { get => _DateIndex; set => SetProperty(ref _DateIndex, value); }

        /// <summary>
        /// Assigning a new list raises PropertyChanged for lstDate, but a List&lt;string&gt; does
        /// not report in-place Add or Remove calls, so bound views refresh only when the whole list
        /// is replaced.
        /// </summary>
        public List<string> lstDate { get => _lstDate; set => SetProperty(ref _lstDate, value); }

        private string _purchasesBillAmt;
        public string PurchasesBillAmt { get => _purchasesBillAmt; set => SetProperty(ref _purchasesBillAmt, value); }

        private string _WageBillAmt;
        public string WageBillAmt { get => _WageBillAmt; set => SetProperty(ref _WageBillAmt, value); }

        private DateTime _MinDate;
        /// <summary>
        /// The getter overwrites the field with a point four months before the current moment on
        /// every read. A value passed to the setter therefore lasts only until the next read, and
        /// the passing of time never raises PropertyChanged by itself. AddMonths keeps the time of
        /// day and clamps the day to the length of the target month, so a read on the 31st can land
        /// on a 30th.
        /// </summary>
        public DateTime MinDate { get => _MinDate = DateTime.Now.AddMonths(-4); set => SetProperty(ref _MinDate, value); }

        private DateTime _MaxDate;
        /// <summary>
        /// Recomputed to DateTime.Today on every read, which is midnight at the start of the
        /// current local day. Together with MinDate this gives a range from four months back up to
        /// today, where MinDate carries the current time of day and MaxDate does not.
        /// </summary>
        public DateTime MaxDate { get => _MaxDate = DateTime.Today; set => SetProperty(ref _MaxDate, value); }

        /// <summary>
        /// The setter does not compare the chosen date with MinDate or MaxDate, so keeping the
        /// value inside that range depends on whatever binds the three together.
        /// </summary>
        public DateTime Date { get => _Date; set => SetProperty(ref _Date, value); }
        #endregion


        #region Raw material
        private string _rawParticular;
        /// <summary>
        /// One raw-material entry: particular, quantity and purchase value, each kept as typed text
        /// with no parsing or validation in the setter.
        /// </summary>
        public string RawParticular { get => _rawParticular; set => SetProperty(ref _rawParticular, value); }

        private string _rawQuantity;
        public string RawQuantity { get => _rawQuantity; set => SetProperty(ref _rawQuantity, value); }

        private string _rawPurchase;
        public string RawPurchase { get => _rawPurchase; set => SetProperty(ref _rawPurchase, value); }

        private bool _IsPurchase = false;
        /// <summary>
        /// Starts false. This flag and the raw-material text fields have no link in code, so
        /// changing one never resets the other.
        /// </summary>
        public bool IsPurchase { get => _IsPurchase; set => SetProperty(ref _IsPurchase, value); }
        #endregion


        #region Wages
        private bool _IsWage = false;
        /// <summary>
        /// The property is named IsWages while its field is _IsWage. SetProperty takes the
        /// notification name from the calling property, so bindings must use IsWages.
        /// </summary>
        public bool IsWages { get => _IsWage; set => SetProperty(ref _IsWage, value); }
        #endregion


        #region Semi finished
        private string _semiParticular;
        /// <summary>
        /// Semi-finished entry, with the same three text fields as the raw-material entry but
        /// separate storage, so editing one entry leaves the other unchanged.
        /// </summary>
        public string SemiParticular { get => _semiParticular; set => SetProperty(ref _semiParticular, value); }

        private string _semiQuantity;
        public string SemiQuantity { get => _semiQuantity; set => SetProperty(ref _semiQuantity, value); }

        private string _semiPurchase;
        public string SemiPurchase { get => _semiPurchase; set => SetProperty(ref _semiPurchase, value); }

        #endregion


        #region Finished
        private string _finishedParticular;
        /// <summary>
        /// Finished-goods entry, again three independent text fields that follow the same pattern
        /// as the raw and semi-finished entries.
        /// </summary>
        public string FinishedParticular { get => _finishedParticular; set => SetProperty(ref _finishedParticular, value); }

        private string _finishedQuantity;
        public string FinishedQuantity { get => _finishedQuantity; set => SetProperty(ref _finishedQuantity, value); }

        private string _finishedPurchase;
        public string FinishedPurchase { get => _finishedPurchase; set => SetProperty(ref _finishedPurchase, value); }
        #endregion


        #region Product quantity
        private int _prodQunt;
        /// <summary>
        /// Integer product quantity that starts at 0. ProdQuantity further down holds a text
        /// quantity on its own field, and neither value is derived from the other here.
        /// </summary>
        public int ProdQunt { get => _prodQunt; set => SetProperty(ref _prodQunt, value); }
        #endregion


        #region Page Visibility 
        private bool _isBusinessInventorypageVisible;
        /// <summary>
        /// Each section visibility flag starts false and is independent of the others. Showing one
        /// section does not hide the rest, so code that switches sections must clear the previous
        /// flag itself.
        /// </summary>
        public bool IsBusinessInventorypageVisible { get => _isBusinessInventorypageVisible; set => SetProperty(ref _isBusinessInventorypageVisible, value); }

        private bool _viewRowMaterialpage;
        public bool ViewRowMaterialpage { get => _viewRowMaterialpage; set => SetProperty(ref _viewRowMaterialpage, value); }

        private bool _viewSemiFinishedpage;
        public bool ViewSemiFinishedpage { get => _viewSemiFinishedpage; set => SetProperty(ref _viewSemiFinishedpage, value); }

        private bool _viewFinishedpage;
        public bool ViewFinishedpage { get => _viewFinishedpage; set => SetProperty(ref _viewFinishedpage, value); }

        private bool _viewSeasonalitypage;
        public bool ViewSeasonalitypage { get => _viewSeasonalitypage; set => SetProperty(ref _viewSeasonalitypage, value); }

        private bool _ViewProductCreatePage;
        public bool ViewProductCreatePage { get => _ViewProductCreatePage; set => SetProperty(ref _ViewProductCreatePage, value); }

        private bool _ViewProductNamePage;
        public bool ViewProductNamePage { get => _ViewProductNamePage; set => SetProperty(ref _ViewProductNamePage, value); }

      
        private bool _ViewTypeOfLoanPage;
        public bool ViewTypeOfLoanPage { get => _ViewTypeOfLoanPage; set => SetProperty(ref _ViewTypeOfLoanPage, value); }
        #endregion

        #region ManufacturingDetails


        private string _operatingsalary;
        /// <summary>
        /// Business operating expenses, one text field per category from salary through other
        /// expenses. Each has its own backing field and notification.
        /// </summary>
        public string Operatingsalary { get => _operatingsalary; set => SetProperty(ref _operatingsalary, value); }

        private string _operatingrent;
        public string OperatingRent
        {
            get { return _operatingrent; }
            set
            {
                SetProperty(ref _operatingrent, value);
            }
        }
        private string _operatingelectricity;
        public string OperatingElectricity
        {
            get { return _operatingelectricity; }
            set
            {
                SetProperty(ref _operatingelectricity, value);
            }
        }
        private string _operatingtransportation;
        public string OperatingTransportation
        {
            get { return _operatingtransportation; }
            set
            {
                SetProperty(ref _operatingtransportation, value);
            }
        }
        private string _operatingtelephone;
        public string OperatingTelephone
        {
            get { return _operatingtelephone; }
            set
            {
                SetProperty(ref _operatingtelephone, value);
            }
        }
        private string _operatingotherExp;
        public string OperatingOtherExp
        {
            get { return _operatingotherExp; }
            set
            {
                SetProperty(ref _operatingotherExp, value);
            }
        }
        private string _spOrSonSalary;
        /// <summary>
        /// These two income fields have lowercase-first names. Bindings must use that exact casing,
        /// because the notification carries the property name as written.
        /// </summary>
        public string spOrSonSalary
        {
            get { return _spOrSonSalary; }
            set
            {
                SetProperty(ref _spOrSonSalary, value);
            }
        }
        private string _rentalIncome;
        public string rentalIncome
        {
            get { return _rentalIncome; }
            set
            {
                SetProperty(ref _rentalIncome, value);
            }
        }

        private string _foodAndClothing;
        /// <summary>
        /// Household expenses. salary, rent, electricity, transportation and telephone below are
        /// separate from the Operating* fields above: each has its own storage and notification, so
        /// a value entered in one never appears in the other.
        /// </summary>
        public string FoodAndClothing
        {
            get { return _foodAndClothing; }
            set
            {
                SetProperty(ref _foodAndClothing, value);
            }
        }
        private string _salary;
        public string salary
        {
            get { return _salary; }
            set
            {
                SetProperty(ref _salary, value);
            }
        }
        private string _rent;
        public string rent
        {
            get { return _rent; }
            set
            {
                SetProperty(ref _rent, value);
            }
        }
        private string _electricity;
        public string electricity
        {
            get { return _electricity; }
            set
            {
                SetProperty(ref _electricity, value);
            }
        }
        private string _education;
        public string Education
        {
            get { return _education; }
            set
            {
                SetProperty(ref _education, value);
            }
        }
        private string _transportation;
        public string transportation
        {
            get { return _transportation; }
            set
            {
                SetProperty(ref _transportation, value);
            }
        }
        private string _telephone;
        public string telephone
        {
            get { return _telephone; }
            set
            {
                SetProperty(ref _telephone, value);
            }
        }
        private string _otherExpenses;
        public string otherExpenses
        {
            get { return _otherExpenses; }
            set
            {
                SetProperty(ref _otherExpenses, value);
            }
        }

        private string _cashinHand;
        /// <summary>
        /// Liquid holdings: cash in hand, cash at bank, deposits or insurance, and chit fund
        /// deposits. All are text, and all are stored and notified separately.
        /// </summary>
        public string cashinHand
        {
            get { return _cashinHand; }
            set
            {
                SetProperty(ref _cashinHand, value);
            }
        }
        private string _cashatBank;
        public string cashatBank
        {
            get { return _cashatBank; }
            set
            {
                SetProperty(ref _cashatBank, value);
            }
        }
        private string _depositsOrInsurance;
        public string depositsOrInsurance
        {
            get { return _depositsOrInsurance; }
            set
            {
                SetProperty(ref _depositsOrInsurance, value);
            }
        }

        private string _chitfunddeposits;
        public string Chitfunddeposits
        {
            get { return _chitfunddeposits; }
            set
            {
                SetProperty(ref _chitfunddeposits, value);
            }
        }
        private string _landOrBuildingOrHouse;
        /// <summary>
        /// Fixed assets, from land or buildings through other assets. All are text fields with no
        /// totals kept in this class.
        /// </summary>
        public string landOrBuildingOrHouse
        {
            get { return _landOrBuildingOrHouse; }
            set
            {
                SetProperty(ref _landOrBuildingOrHouse, value);
            }
        }

        private string _machinery;
        public string machinery
        {
            get { return _machinery; }
            set
            {
                SetProperty(ref _machinery, value);
            }
        }
        private string _furnitureandFixtures;
        public string furnitureandFixtures
        {
            get { return _furnitureandFixtures; }
            set
            {
                SetProperty(ref _furnitureandFixtures, value);
            }
        }
        private string _vehicle;
        public string vehicle
        {
            get { return _vehicle; }
            set
            {
                SetProperty(ref _vehicle, value);
            }
        }

        private string _assestOthers;
        public string assestOthers
        {
            get { return _assestOthers; }
            set
            {
                SetProperty(ref _assestOthers, value);
            }
        }

        private string _RawMtrlDataDTOPtrIndex;
        /// <summary>
        /// Stored as a string rather than an int, so any code that uses it as a position into a
        /// list must parse it and check the range first.
        /// </summary>
        public string RawMtrlDataDTOPtrIndex
        {
            get { return _RawMtrlDataDTOPtrIndex; }
            set
            {
                SetProperty(ref _RawMtrlDataDTOPtrIndex, value);
            }
        }

        private string _ProdNameIndex;
        /// <summary>
        /// Also a string. Using it to pick from LstProdName needs a parse and a range check against
        /// that collection's count.
        /// </summary>
        public string ProdNameIndex
        {
            get { return _ProdNameIndex; }
            set
            {
                SetProperty(ref _ProdNameIndex, value);
            }
        }

        private string _ProductName;
        public string ProductName
        {
            get { return _ProductName; }
            set
            {
                SetProperty(ref _ProductName, value);
            }
        }

        private string _fdAmount;
        /// <summary>
        /// Savings commitments kept as amount and EMI pairs for the fd, rd, insurance and any-other
        /// entries. Every value is raw text.
        /// </summary>
        public string fdAmount
        {
            get { return _fdAmount; }
            set
            {
                SetProperty(ref _fdAmount, value);
            }
        }

        private string _rdEMI;
        public string rdEMI
        {
            get { return _rdEMI; }
            set
            {
                SetProperty(ref _rdEMI, value);
            }
        }
        private string _rdAmount;
        public string RdAmount
        {
            get { return _rdAmount; }
            set
            {
                SetProperty(ref _rdAmount, value);
            }
        }
        private string _InsuranceAmount;
        public string InsuranceAmount
        {
            get { return _InsuranceAmount; }
            set
            {
                SetProperty(ref _InsuranceAmount, value);
            }
        }
        private string _InsuranceEMI;
        public string InsuranceEMI
        {
            get { return _InsuranceEMI; }
            set
            {
                SetProperty(ref _InsuranceEMI, value);
            }
        }
        private string _AnyotherAmount;
        public string AnyotherAmount
        {
            get { return _AnyotherAmount; }
            set
            {
                SetProperty(ref _AnyotherAmount, value);
            }
        }
        private string _AnyotherEMI;
        public string AnyotherEMI
        {
            get { return _AnyotherEMI; }
            set
            {
                SetProperty(ref _AnyotherEMI, value);
            }
        }



        #endregion




        #region Manufacturing Product 

        private string _prodName;
        public string ProdName
        {
            get { return _prodName; }
            set
            {
                SetProperty(ref _prodName, value);
            }
        }

        private string _noofUnitsReqd;
        /// <summary>
        /// Text counterpart of the integer UnitsRequired further down; the two have separate fields
        /// and are never kept in step here.
        /// </summary>
        public string NoofUnitsReqd
        {
            get { return _noofUnitsReqd; }
            set
            {
                SetProperty(ref _noofUnitsReqd, value);
            }
        }

        private string _costPerUnit;
        /// <summary>
        /// Cost per unit as typed. Any units times cost total has to parse both this text and the
        /// unit count.
        /// </summary>
        public string CostPerUnit
        {
            get { return _costPerUnit; }
            set
            {
                SetProperty(ref _costPerUnit, value);
            }
        }

       

        private string _rawMaterial;
        /// <summary>
        /// Raw material for the product being entered, kept apart from RawParticular above; the two
        /// are not linked.
        /// </summary>
        public string RawMaterial { get => _rawMaterial; set => SetProperty(ref _rawMaterial, value); }

        /// <summary>
        /// Controls whether the edit option for a product is shown. It changes only when assigned
        /// and is not tied to IsEdit.
        /// </summary>
        public bool IsEditProductVisible { get => _IsEditProductVisible; set => SetProperty(ref _IsEditProductVisible, value); }

        #endregion


        #region Type of Loan

        /// <summary>
        /// Assigning a new list notifies bindings. In-place changes to this List&lt;string&gt; do
        /// not, so callers replace the list to refresh a picker.
        /// </summary>
        public List<string> TypeOfLoan { get => _typeOfLoan; set => SetProperty(ref _typeOfLoan, value); }

        /// <summary>
        /// Selected position in TypeOfLoan. It should stay within the list's bounds before it is
        /// used to read an entry.
        /// </summary>
        public int TypeOfLoanIndex { get => _typeOfLoanIndex; set => SetProperty(ref _typeOfLoanIndex, value); }

        private int _unitsRequired;
        /// <summary>
        /// Integer units required, which starts at 0 and is independent of the text NoofUnitsReqd.
        /// </summary>
        public int UnitsRequired { get => _unitsRequired; set => SetProperty(ref _unitsRequired, value); }

        private string _HomeloanAmount;
        /// <summary>
        /// Five fields describe one existing loan: amount, tenure, EMIs left, outstanding amount
        /// and EMI. The Veh, Per, Chit and Lib groups that follow repeat this shape with their own
        /// fields, so editing one group never touches another.
        /// </summary>
        public string HomeloanAmount { get => _HomeloanAmount; set => SetProperty(ref _HomeloanAmount, value); }

        private string _Hometenure;
        public string Hometenure { get => _Hometenure; set => SetProperty(ref _Hometenure, value); }

        private string _HomeEMILeft;
        public string HomeEMILeft { get => _HomeEMILeft; set => SetProperty(ref _HomeEMILeft, value); }

        private string _HomeOutstandingAmount;
        public string HomeOutstandingAmount { get => _HomeOutstandingAmount; set => SetProperty(ref _HomeOutstandingAmount, value); }

        private string _HomeEMI;
        public string HomeEMI { get => _HomeEMI; set => SetProperty(ref _HomeEMI, value); }


        private string _VehloanAmount;
        /// <summary>
        /// Second loan group, with the same five text fields and separate storage.
        /// </summary>
        public string VehloanAmount { get => _VehloanAmount; set => SetProperty(ref _VehloanAmount, value); }

        private string _Vehtenure;
        public string Vehtenure { get => _Vehtenure; set => SetProperty(ref _Vehtenure, value); }

        private string _VehEMILeft;
        public string VehEMILeft { get => _VehEMILeft; set => SetProperty(ref _VehEMILeft, value); }

        private string _VehOutstandingAmount;
        public string VehOutstandingAmount { get => _VehOutstandingAmount; set => SetProperty(ref _VehOutstandingAmount, value); }

        private string _VehEMI;
        public string VehEMI { get => _VehEMI; set => SetProperty(ref _VehEMI, value); }

        private string _PerloanAmount;
        /// <summary>
        /// Third loan group, again five independent text fields.
        /// </summary>
        public string PerloanAmount { get => _PerloanAmount; set => SetProperty(ref _PerloanAmount, value); }

        private string _Pertenure;
        public string Pertenure { get => _Pertenure; set => SetProperty(ref _Pertenure, value); }

        private string _PerEMILeft;
        public string PerEMILeft { get => _PerEMILeft; set => SetProperty(ref _PerEMILeft, value); }

        private string _PerOutstandingAmount;
        public string PerOutstandingAmount { get => _PerOutstandingAmount; set => SetProperty(ref _PerOutstandingAmount, value); }

        private string _PerEMI;
        public string PerEMI { get => _PerEMI; set => SetProperty(ref _PerEMI, value); }


        private string _ChitloanAmount;
        /// <summary>
        /// Fourth loan group. Its EMI property is spelled chitEMI with a lowercase first letter,
        /// and bindings must match that casing.
        /// </summary>
        public string ChitloanAmount { get => _ChitloanAmount; set => SetProperty(ref _ChitloanAmount, value); }

        private string _Chittenure;
        public string Chittenure { get => _Chittenure; set => SetProperty(ref _Chittenure, value); }

        private string _ChitEMILeft;
        public string ChitEMILeft { get => _ChitEMILeft; set => SetProperty(ref _ChitEMILeft, value); }

        private string _ChitOutstandingAmount;
        public string ChitOutstandingAmount { get => _ChitOutstandingAmount; set => SetProperty(ref _ChitOutstandingAmount, value); }

        private string _chitEMI;
        public string chitEMI { get => _chitEMI; set => SetProperty(ref _chitEMI, value); }

        private bool _janCheckboxValue = false;
        /// <summary>
        /// Twelve month flags follow, all false at start. Any number can be true at the same time,
        /// and none of their setters updates SeasonalityValue.
        /// </summary>
        public bool janCheckboxValue { get => _janCheckboxValue; set => SetProperty(ref _janCheckboxValue, value); }

        private bool _febCheckboxValue = false;
        public bool febCheckboxValue { get => _febCheckboxValue; set => SetProperty(ref _febCheckboxValue, value); }

        private bool _marCheckboxValue = false;
        public bool marCheckboxValue { get => _marCheckboxValue; set => SetProperty(ref _marCheckboxValue, value); }

        private bool _aprCheckboxValue = false;
        public bool aprCheckboxValue { get => _aprCheckboxValue; set => SetProperty(ref _aprCheckboxValue, value); }

        private bool _mayCheckboxValue = false;
        public bool mayCheckboxValue { get => _mayCheckboxValue; set => SetProperty(ref _mayCheckboxValue, value); }

        private bool _junCheckboxValue = false;
        public bool junCheckboxValue { get => _junCheckboxValue; set => SetProperty(ref _junCheckboxValue, value); }

        private bool _julyCheckboxValue = false;
        public bool julyCheckboxValue { get => _julyCheckboxValue; set => SetProperty(ref _julyCheckboxValue, value); }

        private bool _augCheckboxValue = false;
        public bool augCheckboxValue { get => _augCheckboxValue; set => SetProperty(ref _augCheckboxValue, value); }

        private bool _sepCheckboxValue = false;
        public bool sepCheckboxValue { get => _sepCheckboxValue; set => SetProperty(ref _sepCheckboxValue, value); }

        private bool _octCheckboxValue = false;
        public bool octCheckboxValue { get => _octCheckboxValue; set => SetProperty(ref _octCheckboxValue, value); }

        private bool _novCheckboxValue = false;
        public bool novCheckboxValue { get => _novCheckboxValue; set => SetProperty(ref _novCheckboxValue, value); }

        private bool _decCheckboxValue = false;
        public bool decCheckboxValue { get => _decCheckboxValue; set => SetProperty(ref _decCheckboxValue, value); }





        #endregion


        #region List

        /// <summary>
        /// An ObservableCollection reports Add and Remove calls to bound lists by itself. Assigning
        /// a different collection raises a separate change for the property.
        /// </summary>
        public ObservableCollection<string> LstProdName
        {
            get { return _LstProdName; }
            set { SetProperty(ref _LstProdName, value); }
        }

        /// <summary>
        /// Product DTO collection with the same notification behaviour: in-place edits notify
        /// through the collection, and replacing the collection notifies through SetProperty.
        /// </summary>
        public ObservableCollection<ManufacturingProductDTO> LstManufacturingProductDTO
        {
            get { return _LstManufacturingProductDTO; }
            set { SetProperty(ref _LstManufacturingProductDTO, value); }
        }

        #endregion

        private bool _IsLoading;

        /// <summary>
        /// Busy flag. It is a plain property, so each operation that sets it true must set it false
        /// again on every path, including failures.
        /// </summary>
        public bool IsLoading { get => _IsLoading; set => SetProperty(ref _IsLoading, value); }



        private Guid _UniqueSeasonalityId;
        /// <summary>
        /// Key of the seasonality record. A Guid is a value type, so it cannot be null and holds a
        /// value even before one is assigned.
        /// </summary>
        public Guid UniqueSeasonalityId
        {
            get { return _UniqueSeasonalityId; }
            set
            {
                SetProperty(ref _UniqueSeasonalityId, value);
            }

        }
        private int _entityId;
        /// <summary>
        /// EntityId and TaskDataId are plain ints that start at 0 until assigned.
        /// </summary>
        public int EntityId
        {
            get { return _entityId; }
            set
            {
                SetProperty(ref _entityId, value);
            }
        }

        private int _taskDataId;
        public int TaskDataId
        {
            get { return _taskDataId; }
            set
            {
                SetProperty(ref _taskDataId, value);
            }
        }
        private Color _businessInventoryBgColor;

        /// <summary>
        /// Background colour for the business inventory section. The whole Xamarin.Forms Color
        /// value is replaced on each set, which raises one notification when it differs.
        /// </summary>
        public Color BusinessInventoryBgColor
        {
            get => _businessInventoryBgColor;
            set => SetProperty(ref _businessInventoryBgColor, value);
        }

        private bool _ErrorMsgVisibleForManu = false;
        /// <summary>
        /// The visibility and text of the manufacturing error are separate properties. Setting the
        /// message does not show it, so both must be set, and clearing only the flag leaves the old
        /// text to reappear the next time it is shown.
        /// </summary>
        public bool ErrorMsgVisibleForManu { get => _ErrorMsgVisibleForManu; set => SetProperty(ref _ErrorMsgVisibleForManu, value); }

        private string _ErrorMsgForManu;
        public string ErrorMsgForManu { get => _ErrorMsgForManu; set => SetProperty(ref _ErrorMsgForManu, value); }


        private string _libLoanAmt;
        /// <summary>
        /// Fifth loan group with the same five-field shape as the groups above, stored on its own
        /// fields.
        /// </summary>
        public string LibLoanAmt { get => _libLoanAmt; set => SetProperty(ref _libLoanAmt, value); }

        private string _libTenure;
        public string LibTenure { get => _libTenure; set => SetProperty(ref _libTenure, value); }

        private string _libNoofEMILeft;
        public string LibNoofEMILeft { get => _libNoofEMILeft; set => SetProperty(ref _libNoofEMILeft, value); }

        private string _libOutStdAmt;
        public string LibOutStdAmt { get => _libOutStdAmt; set => SetProperty(ref _libOutStdAmt, value); }

        private string _libEMI;
        public string LibEMI { get => _libEMI; set => SetProperty(ref _libEMI, value); }

        private string _ProdQuantity;
        /// <summary>
        /// Product quantity and type as text. This quantity is separate from the integer ProdQunt.
        /// </summary>
        public string ProdQuantity { get => _ProdQuantity; set => SetProperty(ref _ProdQuantity, value); }

        private string _prodType;
        public string ProdType { get => _prodType; set => SetProperty(ref _prodType, value); }

        private Guid _ManufacturingLoanTypeUniqueId;
        /// <summary>
        /// Key of the loan-type record, held apart from the other Guid keys in this class.
        /// </summary>
        public Guid ManufacturingLoanTypeUniqueId
        {
            get { return _ManufacturingLoanTypeUniqueId; }
            set
            {
                SetProperty(ref _ManufacturingLoanTypeUniqueId, value);
            }

        }
    


        private bool _IsSavebtnVisible;
        /// <summary>
        /// Save-button visibility starts false and is set only by explicit assignment.
        /// </summary>
        public bool IsSavebtnVisible { get => _IsSavebtnVisible; set => SetProperty(ref _IsSavebtnVisible, value); }

        private bool _ErrorVisible;
        /// <summary>
        /// A second error flag and message pair that is separate from ErrorMsgVisibleForManu and
        /// ErrorMsgForManu. Showing one pair has no effect on the other.
        /// </summary>
        public bool ErrorVisible { get => _ErrorVisible; set => SetProperty(ref _ErrorVisible, value); }

        private string _ErrorMessage;
        public string ErrorMessage { get => _ErrorMessage; set => SetProperty(ref _ErrorMessage, value); }

        private string _SalePricePerUnt;
        /// <summary>
        /// Sale price per unit as typed text; any price arithmetic has to parse it first.
        /// </summary>
        public string SalePricePerUnt { get => _SalePricePerUnt; set => SetProperty(ref _SalePricePerUnt, value); }

        private Guid _SalesUniqueId;
        /// <summary>
        /// Keys for the sales, purchase and wage records. Each is stored on its own field, so
        /// setting one leaves the others as they were.
        /// </summary>
        public Guid SalesUniqueId
        {
            get { return _SalesUniqueId; }
            set
            {
                SetProperty(ref _SalesUniqueId, value);
            }

        }

        private Guid _PurchaseUniqueId;
        public Guid PurchaseUniqueId
        {
            get { return _PurchaseUniqueId; }
            set
            {
                SetProperty(ref _PurchaseUniqueId, value);
            }

        }


        private Guid _WageUniqueId;
        public Guid WageUniqueId
        {
            get { return _WageUniqueId; }
            set
            {
                SetProperty(ref _WageUniqueId, value);
            }

        }

        private Guid _FinishedGuidId;
        /// <summary>
        /// Keys for finished, product, semi-finished and raw-material records. They are independent
        /// Guid properties with no link to each other in code.
        /// </summary>
        public Guid FinishedGuidId
        {
            get { return _FinishedGuidId; }
            set
            {
                SetProperty(ref _FinishedGuidId, value);
            }

        }

        private Guid _ManufacturingProductId;
        public Guid ManufacturingProductId
        {
            get { return _ManufacturingProductId; }
            set
            {
                SetProperty(ref _ManufacturingProductId, value);
            }

        }

        private Guid _SemiFinishedGuidId;
        public Guid SemiFinishedGuidId
        {
            get { return _SemiFinishedGuidId; }
            set
            {
                SetProperty(ref _SemiFinishedGuidId, value);
            }

        }

        private Guid _RawMaterialGuidId;
        public Guid RawMaterialGuidId
        {
            get { return _RawMaterialGuidId; }
            set
            {
                SetProperty(ref _RawMaterialGuidId, value);
            }

        }

        private bool _IsAdd;
        /// <summary>
        /// IsAdd and IsEdit both start false and neither setter touches the other, so both can be
        /// true, or both false, at the same time.
        /// </summary>
        public bool IsAdd { get => _IsAdd; set => SetProperty(ref _IsAdd, value); }

        private bool _IsEdit;
        public bool IsEdit { get => _IsEdit; set => SetProperty(ref _IsEdit, value); }

        private int _SeasonalityValue;

        /// <summary>
        /// Integer seasonality value that starts at 0. It changes only when assigned and is not
        /// computed from the month flags in this class.
        /// </summary>
        public int SeasonalityValue { get => _SeasonalityValue; set => SetProperty(ref _SeasonalityValue, value); }



    }
}
