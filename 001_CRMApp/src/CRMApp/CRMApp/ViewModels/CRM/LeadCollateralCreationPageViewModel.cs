using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace CRMApp.ViewModels.CRM
{
    /// <summary>
    /// Implements INavigationAware so Prism hands the page's navigation parameters to
    /// OnNavigatedTo. Every setter goes through BindableBase.SetProperty, which raises a change
    /// notification only when the new value differs from the stored one, so assigning the same
    /// value again does not refresh the view.
    /// </summary>
    public class LeadCollateralCreationPageViewModel : BindableBase, INavigationAware
    {


        /// <summary>
        /// Prism navigation service received in the constructor; used to return to the previous
        /// page after a successful save and to reach the login page on logout.
        /// </summary>
        INavigationService _navigationService;
        /// <summary>
        /// Set true by OnNavigatedTo whenever an IsFromEdit parameter is present, whatever value it
        /// carries. OwnershipChanged reads it so that choosing partnership on an existing record
        /// keeps the loaded ownership percentage instead of resetting it to "0".
        /// </summary>
        public bool IsFromEdit=false;
        private int collateralId;
        /// <summary>
        /// Zero for a new record and positive for an existing one. OnNavigatedTo sets it;
        /// CollateralTypeChanged and CategoryTypeChanged restore stored values only when it is
        /// above zero, and AddCollateral sends it as CollateralId, so the same save call serves
        /// both adding and updating.
        /// </summary>
        public int CollateralID
        {
            get
            {
                return collateralId;
            }
            set
            {
                SetProperty(ref collateralId, value);
            }
        }

        /// <summary>
        /// Lead that the collateral belongs to, parsed from the LeadId navigation parameter and
        /// sent to the server as LeadDetailId; it stays 0 when that parameter is absent.
        /// </summary>
        int LeadDtlsID = 0;

        private bool _isLoading;
        /// <summary>
        /// Busy flag shared across the class. AddCollateral and PinCodeValueChanged raise it while
        /// they run and clear it on every exit path; AddCollateral, LogoutClicked and
        /// PinCodeValueChanged all check it first and do nothing while it is set, so a save cannot
        /// start during a pincode lookup and vice versa.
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
        /// Existing record received under the CollateralList parameter. SetCollateralInfo, every
        /// Set...Values method and the edit branches of the change handlers read from it, and those
        /// branches are entered only when CollateralID is above zero.
        /// </summary>
        private CRMApp.Models.CRM.Collateral CollateralItem;
        /// <summary>
        /// Builds every fixed picker before the page binds. For each enum, the numeric value
        /// becomes the dictionary key and its description the text, and the public list receives
        /// the texts in the same order. Picker position i therefore maps back to the key at
        /// position i through ElementAt, which relies on the dictionary enumerating entries in
        /// insertion order. Enum.GetValues yields values sorted by value, so for values 1, 2 and 3
        /// the picker shows their descriptions in that order and position 1 maps back to key 2.
        /// </summary>
        public LeadCollateralCreationPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Collateral Details";
            // An enum containing two names with the same numeric value would make Dictionary.Add
            // throw here, so construction of the view model would fail.
            foreach (var item in Enum.GetValues(typeof(CollateralTypes)))
            {
                lstcollateralTypes.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());
            }
            // CollateralTypes is the text list shown by the type picker. CollateralIndex is a
            // position in it, and lstcollateralTypes.ElementAt(CollateralIndex).Key is the type id
            // passed to GetCollateralCategoryTypes and sent as CollateralTypeId on save.
            CollateralTypes = lstcollateralTypes.Select(x => x.Value).ToList();

            foreach (var item in Enum.GetValues(typeof(CRMApp.UtilityComponents.Ownership)))
            {
                lstOwnerShipTypes.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());
            }
            OwnershipTypes = lstOwnerShipTypes.Select(x => x.Value).ToList();

            // The state texts also serve as the lookup table for PinCodeValueChanged, which finds
            // the picker position by matching a returned state name against this list without
            // regard to case.
            foreach (var item in Enum.GetValues(typeof(States)))
            {
                lstStates.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());
            }
            States = lstStates.Select(x => x.Value).ToList();

            foreach (var item in Enum.GetValues(typeof(LocationTypes)))
            {
                lstLocations.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());
            }
            Locations = lstLocations.Select(x => x.Value).ToList();

            foreach (var item in Enum.GetValues(typeof(PropertyStatus)))
            {
                lstPropertyStatus.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());
            }
            PropertyStatus = lstPropertyStatus.Select(x => x.Value).ToList();

            foreach (var item in Enum.GetValues(typeof(ImpairmentReferenceTypes)))
            {
                lstImpairment.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());
            }
            Impairment = lstImpairment.Select(x => x.Value).ToList();

            foreach (var item in Enum.GetValues(typeof(CompletionStatus)))
            {
                lstCompletionStatus.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());
            }
            CompletionStatus = lstCompletionStatus.Select(x => x.Value).ToList();

            foreach (var item in Enum.GetValues(typeof(PattaIssuingProperty)))
            {
                lstRegisteredBy.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());
            }
            RegisteredBy = lstRegisteredBy.Select(x => x.Value).ToList();

            foreach (var item in Enum.GetValues(typeof(PremiumFrequencyTypes)))
            {
                lstPremiumFrequency.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());
            }
            PremiumFrequency = lstPremiumFrequency.Select(x => x.Value).ToList();

            foreach (var item in Enum.GetValues(typeof(DebtorTerm)))
            {
                lstTerms.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());
            }
            Terms = lstTerms.Select(x => x.Value).ToList();

            foreach (var item in Enum.GetValues(typeof(PMMETypes)))
            {
                lstTypes.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());
            }
            Types = lstTypes.Select(x => x.Value).ToList();

            foreach (var item in Enum.GetValues(typeof(BankTypes)))
            {
                lstBankTypes.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());
            }
            BankTypes = lstBankTypes.Select(x => x.Value).ToList();

			// Unlike the other pickers, this one is never read back through its dictionary:
			// AddCollateral casts OwnerOfPropertyindex plus one straight to OwnerProp, so the code
			// assumes the picker's positions line up with enum values counted from 1.
			foreach (var item in Enum.GetValues(typeof(OwnerProp)))
			{
				lstOwnerOfProperty.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());
			}
			LstOwnerOfProperty = lstOwnerOfProperty.Select(x => x.Value).ToList();


			// Commands bound by the view, each wrapping one handler below: type change swaps the
			// visible section and loads categories, ownership change sets the percentage, category
			// change toggles guarantee groups, and the pincode command runs the address lookup.
			CollateralTypeCommand = new Command(CollateralTypeChanged);
            OwnershipCommand = new Command(OwnershipChanged);
            AddCollateralCommand = new Command(AddCollateral);
            CategoryTypeCommand = new Command(CategoryTypeChanged);
            TapLogoutCommand = new Command(LogoutClicked);
            PincodeChanged = new Command(PinCodeValueChanged);
        }
        #region Properties
        /// <summary>
        /// Maps collateral type ids to their descriptions. The picker binds to the text list only,
        /// so every conversion from a selected position back to an id goes through this map by
        /// position.
        /// </summary>
        Dictionary<int, string> lstcollateralTypes = new Dictionary<int, string>();
        public List<string> CollateralTypes { get; set; }

        Dictionary<int, string> lstOwnerShipTypes = new Dictionary<int, string>();
        public List<string> OwnershipTypes { get; set; }


        /// <summary>
        /// Replaced with a new list rather than mutated in CollateralTypeChanged, so the setter
        /// raises a change notification and the category picker reloads. It starts empty, so no
        /// category can be picked before a collateral type is chosen.
        /// </summary>
        List<string> _categoryTypes = new List<string>();
        public List<string> CategoryTypes
        {
            get
            {
                return _categoryTypes;
            }
            set
            {
                SetProperty(ref _categoryTypes, value);
            }
        }
        /// <summary>
        /// Category ids for the currently selected type, rebuilt on each successful fetch.
        /// AddCollateral reads ElementAt(CategoryIndex).Key from it, so CategoryIndex has to be a
        /// position in the list built for the type that is being saved.
        /// </summary>
        Dictionary<int, string> lstCategoryTypes = new Dictionary<int, string>();

        public List<string> PropertyStatus { get; set; }
        Dictionary<int, string> lstPropertyStatus = new Dictionary<int, string>();

        public List<string> Impairment { get; set; }
        Dictionary<int, string> lstImpairment = new Dictionary<int, string>();

        public List<string> RegisteredBy { get; set; }
        Dictionary<int, string> lstRegisteredBy = new Dictionary<int, string>();
        public List<string> CompletionStatus { get; set; }
        Dictionary<int, string> lstCompletionStatus = new Dictionary<int, string>();

        public List<string> States { get; set; }
        Dictionary<int, string> lstStates = new Dictionary<int, string>();

        public List<string> Locations { get; set; }
        Dictionary<int, string> lstLocations = new Dictionary<int, string>();

        public List<string> PremiumFrequency { get; set; }
        Dictionary<int, string> lstPremiumFrequency = new Dictionary<int, string>();

        public List<string> Terms { get; set; }
        Dictionary<int, string> lstTerms = new Dictionary<int, string>();

        public List<string> Types { get; set; }
        Dictionary<int, string> lstTypes = new Dictionary<int, string>();

        public List<string> BankTypes { get; set; }
        Dictionary<int, string> lstBankTypes = new Dictionary<int, string>();

        /// <summary>
        /// -1 means no type picked; CollateralTypeChanged returns at once for it. Positions 0 to 8
        /// select, in order, the property, insurance, third-party guarantee, debtors, PMME, mutual
        /// fund, FD, bonds and shares branches used throughout this class.
        /// </summary>
        private int collateralIndex = -1;
        public int CollateralIndex
        {
            get { return collateralIndex; }
            set { SetProperty(ref collateralIndex, value); }
        }
        /// <summary>
        /// Position in OwnershipTypes: 0 is handled as sole ownership and 1 as partnership by
        /// OwnershipChanged and the owner checks in AddCollateral; -1 means no choice and stops the
        /// save with an alert.
        /// </summary>
        private int ownershipIndex = -1;
        public int OwnershipIndex
        {
            get { return ownershipIndex; }
            set { SetProperty(ref ownershipIndex, value); }
        }
        /// <summary>
        /// Held as entry text. AddCollateral rejects empty text and converts the rest with
        /// Convert.ToDecimal, so text that is not a number throws there and ends in the save-failed
        /// alert.
        /// </summary>
        private string collateralValue = string.Empty;
        public string CollateralValue
        {
            get { return collateralValue; }
            set { SetProperty(ref collateralValue, value); }
        }
        /// <summary>
        /// Date fields default to the moment the view model was built, so a date picker the user
        /// never touches still sends that moment rather than an empty value.
        /// </summary>
        private DateTime registrationDate = DateTime.Now;
        public DateTime RegistrationDate
        {
            get { return registrationDate; }
            set { SetProperty(ref registrationDate, value); }
        }
        /// <summary>
        /// Upper bound exposed to the view for date pickers, paired with MinDate below; the class
        /// itself only exposes the two values.
        /// </summary>
        private DateTime maxDate = new DateTime(2033, 12, 31);

        public DateTime MaxDate
        {
            get { return maxDate; }
            set { SetProperty(ref maxDate, value); }
        }

        private DateTime minDate = new DateTime(1900, 01, 01);
        public DateTime MinDate
        {
            get { return minDate; }
            set { SetProperty(ref minDate, value); }
        }
        /// <summary>
        /// Position in CategoryTypes, -1 for none. For the guarantee type, positions 0 to 3 choose
        /// the bank, personal, corporate and government groups and position 4 shows none of them.
        /// AddCollateral refuses to save while it is -1.
        /// </summary>
        private int categoryIndex = -1;
        public int CategoryIndex
        {
            get { return categoryIndex; }
            set { SetProperty(ref categoryIndex, value); }
        }
        private string noOfFloors = string.Empty;

        /// <summary>
        /// Optional picker positions. -1 means nothing chosen; AddCollateral sends 0 for such a
        /// picker instead of calling ElementAt, which would throw for a negative position.
        /// </summary>
        private int propertyStatusIndex = -1;
        private int impairmentIndex = -1;
        private string propertyAge = string.Empty;
        private int registeredByIndex = -1;
        private int completionStatusIndex = -1;
        private int stateIndex = -1;
        /// <summary>
        /// Starts as an empty string rather than null because PinCodeValueChanged and the property
        /// checks in AddCollateral read PINCode.Length directly.
        /// </summary>
        private string pincode = string.Empty;
        private int locationIndex = -1;
        private DateTime startDate = DateTime.Now;
        private DateTime endDate = DateTime.Now;
        private int premiumFrncyIndex = -1;
        private int termIndex = -1;
        private DateTime submissionDate = DateTime.Now;
        private DateTime dueDate = DateTime.Now;
        private DateTime purchaseDate = DateTime.Now;
        private int typeIndex = -1;
        private DateTime _accExpiryDate = DateTime.Now;
        private int bankTypeIndex = -1;
        private DateTime validUpTo = DateTime.Now;
        /// <summary>
        /// Button caption; OnNavigatedTo switches it to UPDATE when the loaded record already has
        /// an id.
        /// </summary>
        private string _actionName="ADD";
        /// <summary>
        /// Turned false by OnNavigatedTo together with the UPDATE caption when an existing record
        /// is loaded.
        /// </summary>
        private bool isEnable=true;
        /// <summary>
        /// Starts true, so until OwnershipChanged runs, AddCollateral attaches the property block
        /// with its three owner rows whatever the collateral type.
        /// </summary>
        private bool isPartnerShip = true;

        private string _title="";
        private Dictionary<int, string> lstOwnerOfProperty = new Dictionary<int, string>();
        private List<string> _LstOwnerOfProperty = new List<string>();
        public List<string> LstOwnerOfProperty
        {
            get
            {
                return _LstOwnerOfProperty;
            }
            set
            {
                SetProperty(ref _LstOwnerOfProperty, value);
            }
        }
        /// <summary>
        /// When left at -1, the cast in AddCollateral produces OwnerProp value 0. SetCollateralInfo
        /// restores it as the stored value minus one, e.g. stored 2 gives position 1.
        /// </summary>
        private int _OwnerOfPropertyindex = -1;
        public int OwnerOfPropertyindex
        {
            get { return _OwnerOfPropertyindex; }
            set { SetProperty(ref _OwnerOfPropertyindex, value); }
        }

        /// <summary>
        /// Section visibility flags. HideLayouts clears all of them; CollateralTypeChanged then
        /// turns on CollateralInfo, IsComments and the single flag for the chosen type, and
        /// CategoryTypeChanged chooses among the four guarantee flags.
        /// </summary>
        public bool CollateralInfo
        {
            get { return _collateralInfo; }
            set { SetProperty(ref _collateralInfo, value); }
        }

        public bool IsProperty
        {
            get { return _isProperty; }
            set { SetProperty(ref _isProperty, value); }
        }
        public bool IsInsurance
        {
            get { return _isInsurance; }
            set { SetProperty(ref _isInsurance, value); }
        }
        public bool IsDebtors
        {
            get { return _isDebtors; }
            set { SetProperty(ref _isDebtors, value); }
        }
        public bool IsPmme
        {
            get { return isPmme; }
            set { SetProperty(ref isPmme, value); }
        }
        public bool IsMutualFund
        {
            get { return isMutualFund; }
            set { SetProperty(ref isMutualFund, value); }
        }
        public bool IsFD
        {
            get { return isFD; }
            set { SetProperty(ref isFD, value); }
        }
        public bool IsBonds
        {
            get { return isBonds; }
            set { SetProperty(ref isBonds, value); }
        }
        public bool IsShares
        {
            get { return isShares; }
            set { SetProperty(ref isShares, value); }
        }
        public bool IsComments
        {
            get { return isComments; }
            set { SetProperty(ref isComments, value); }
        }

        /// <summary>
        /// Ownership percentage held as text. OwnershipChanged writes "100" or "0", edit mode
        /// writes the stored decimal, and AddCollateral converts it with Convert.ToDecimal both for
        /// the upper-bound check and for OwnerShipPercentage.
        /// </summary>
        public string Ownership
        {
            get { return ownership; }
            set { SetProperty(ref ownership, value); }
        }

        public string OwnerName
        {
            get { return ownerName; }
            set { SetProperty(ref ownerName, value); }
        }

        public string PartnershipDetails
        {
            get { return partnershipDetails; }
            set { SetProperty(ref partnershipDetails, value); }
        }

        public string PropertyRefNo
        {
            get { return propertyRefNo; }
            set { SetProperty(ref propertyRefNo, value); }
        }
        /// <summary>
        /// Entry text sent as NoOfUnits of the property details, 0 when empty; SetPropertyValues
        /// fills it back from that same NoOfUnits field.
        /// </summary>
        public string NoOfFloors
        {
            get { return noOfFloors; }
            set { SetProperty(ref noOfFloors, value); }
        }

        public int PropertyStatusIndex
        {
            get { return propertyStatusIndex; }
            set { SetProperty(ref propertyStatusIndex, value); }
        }

        public string PropertyArea
        {
            get { return propertyArea; }
            set { SetProperty(ref propertyArea, value); }
        }
        public int ImpairmentIndex
        {
            get { return impairmentIndex; }
            set { SetProperty(ref impairmentIndex, value); }
        }
        /// <summary>
        /// Entry text converted with Convert.ToDecimal on save and sent as 0 when empty.
        /// </summary>
        public string PropertyAge
        {
            get { return propertyAge; }
            set { SetProperty(ref propertyAge, value); }
        }
        public int RegisteredByIndex
        {
            get { return registeredByIndex; }
            set { SetProperty(ref registeredByIndex, value); }
        }
        public int CompletionStatusIndex
        {
            get { return completionStatusIndex; }
            set { SetProperty(ref completionStatusIndex, value); }
        }
        /// <summary>
        /// Decimal and int properties like this one cannot hold null; they default to 0 and
        /// AddCollateral copies them into the payload as they are.
        /// </summary>
        public decimal GovtValue
        {
            get { return govtValue; }
            set { SetProperty(ref govtValue, value); }
        }

        public decimal DistressedValuation
        {
            get { return distressedValuation; }
            set { SetProperty(ref distressedValuation, value); }
        }
        public bool IsValuation
        {
            get { return isValuation; }
            set { SetProperty(ref isValuation, value); }
        }
        public string East
        {
            get { return east; }
            set { SetProperty(ref east, value); }
        }
        public string West
        {
            get { return west; }
            set { SetProperty(ref west, value); }
        }
        public string North
        {
            get { return north; }
            set { SetProperty(ref north, value); }
        }
        public string South
        {
            get { return south; }
            set { SetProperty(ref south, value); }
        }

        public int StateIndex
        {
            get { return stateIndex; }
            set { SetProperty(ref stateIndex, value); }
        }
        public string City
        {
            get { return city; }
            set { SetProperty(ref city, value); }
        }
        public string Address
        {
            get { return address; }
            set { SetProperty(ref address, value); }
        }
        public string AddressLine1
        {
            get { return addressLine1; }
            set { SetProperty(ref addressLine1, value); }
        }
        public string AddressLine2
        {
            get { return addressLine2; }
            set { SetProperty(ref addressLine2, value); }
        }
        public string Area
        {
            get { return area; }
            set { SetProperty(ref area, value); }
        }
        /// <summary>
        /// Six characters start a lookup through PincodeChanged. For property collateral
        /// AddCollateral requires exactly six characters and sends Convert.ToInt32 of the text as
        /// PostCode, or 0 when empty.
        /// </summary>
        public string PINCode
        {
            get { return pincode; }
            set { SetProperty(ref pincode, value); }
        }
        public int LocationIndex
        {
            get { return locationIndex; }
            set { SetProperty(ref locationIndex, value); }
        }

        public string ProviderName
        {
            get { return providerName; }
            set { SetProperty(ref providerName, value); }
        }
        public string PolicyCertificate
        {
            get { return policyCertificate; }
            set { SetProperty(ref policyCertificate, value); }
        }
        /// <summary>
        /// For insurance, AddCollateral refuses a StartDate later than EndDate and resets StartDate
        /// to the current time after the alert; equal dates pass.
        /// </summary>
        public DateTime StartDate
        {
            get { return startDate; }
            set { SetProperty(ref startDate, value); }
        }
        public DateTime EndDate
        {
            get { return endDate; }
            set { SetProperty(ref endDate, value); }
        }
        public string ReferenceNo
        {
            get { return referenceNo; }
            set { SetProperty(ref referenceNo, value); }
        }
        public string BeneficiaryDtls
        {
            get { return beneficiaryDtls; }
            set { SetProperty(ref beneficiaryDtls, value); }
        }
        public string NomineeDtls
        {
            get { return nomineeDtls; }
            set { SetProperty(ref nomineeDtls, value); }
        }
        public decimal PremiumAmount
        {
            get { return premiumAmount; }
            set { SetProperty(ref premiumAmount, value); }
        }
        public int PremiumFrncyIndex
        {
            get { return premiumFrncyIndex; }
            set { SetProperty(ref premiumFrncyIndex, value); }
        }

        public decimal CurrentValue
        {
            get { return currentValue; }
            set { SetProperty(ref currentValue, value); }
        }
        public decimal MatureValue
        {
            get { return matureValue; }
            set { SetProperty(ref matureValue, value); }
        }
        public decimal NoOfUnits
        {
            get { return noOfUnits; }
            set { SetProperty(ref noOfUnits, value); }
        }

        public string Description
        {
            get { return description; }
            set { SetProperty(ref description, value); }
        }

        public int TermIndex
        {
            get { return termIndex; }
            set { SetProperty(ref termIndex, value); }
        }
        public DateTime SubmissionDate
        {
            get { return submissionDate; }
            set { SetProperty(ref submissionDate, value); }
        }
        public DateTime DueDate
        {
            get { return dueDate; }
            set { SetProperty(ref dueDate, value); }
        }
        /// <summary>
        /// Each collateral type keeps its own reference-number property (this one for debtors;
        /// PCollateralRefNo, MCollateralRefNo, FDCollateralRefNo, BondsCollateralRefNo and
        /// ShareCollateralRefNo for the others), and each payload object in AddCollateral reads
        /// only its own.
        /// </summary>
        public string CollateralRefNo
        {
            get { return collateralRefNo; }
            set { SetProperty(ref collateralRefNo, value); }
        }
        public string PCollateralRefNo
        {
            get { return pcollateralRefNo; }
            set { SetProperty(ref pcollateralRefNo, value); }
        }
        public DateTime PurchaseDate
        {
            get { return purchaseDate; }
            set { SetProperty(ref purchaseDate, value); }
        }
        public string SerialNo
        {
            get { return serialNo; }
            set { SetProperty(ref serialNo, value); }
        }
        public int Quantity
        {
            get { return quantity; }
            set { SetProperty(ref quantity, value); }
        }
        public int TypeIndex
        {
            get { return typeIndex; }
            set { SetProperty(ref typeIndex, value); }
        }
        public string PDescription
        {
            get { return pdesc; }
            set { SetProperty(ref pdesc, value); }
        }
        public string IssuedBy
        {
            get { return issuedBy; }
            set { SetProperty(ref issuedBy, value); }
        }
        public string FundName
        {
            get { return fundName; }
            set { SetProperty(ref fundName, value); }
        }
        public string MCollateralRefNo
        {
            get { return _mcollateralRefNo; }
            set { SetProperty(ref _mcollateralRefNo, value); }
        }
        public int CIFNO
        {
            get { return _cifno; }
            set { SetProperty(ref _cifno, value); }
        }
        public int FolioNo
        {
            get { return _folioNo; }
            set { SetProperty(ref _folioNo, value); }
        }
        public int ISINNumber
        {
            get { return _ISINNumber; }
            set { SetProperty(ref _ISINNumber, value); }
        }
        public int MNumOfUnits
        {
            get { return _mnumOfUnits; }
            set { SetProperty(ref _mnumOfUnits, value); }
        }
        public int MMatureVal
        {
            get { return _mmatureVal; }
            set { SetProperty(ref _mmatureVal, value); }
        }
        public int MTotalVal
        {
            get { return _mtotalVal; }
            set { SetProperty(ref _mtotalVal, value); }
        }
        public string FDCollateralRefNo
        {
            get { return _FDCollateralRefNo; }
            set { SetProperty(ref _FDCollateralRefNo, value); }
        }
        public int FDCIFNO
        {
            get { return _fdcifno; }
            set { SetProperty(ref _fdcifno, value); }
        }
        public string CustomerName
        {
            get { return _custName; }
            set { SetProperty(ref _custName, value); }
        }
        public decimal FDCurrency
        {
            get { return _FDCurrency; }
            set { SetProperty(ref _FDCurrency, value); }
        }
        public DateTime AccExpiryDate
        {
            get { return _accExpiryDate; }
            set { SetProperty(ref _accExpiryDate, value); }
        }
        public decimal FDBalance
        {
            get { return _FDBalance; }
            set { SetProperty(ref _FDBalance, value); }
        }
        /// <summary>
        /// Held as an int; AddCollateral refuses values above 100 for the FD type.
        /// </summary>
        public int FDRate
        {
            get { return _FDRate; }
            set { SetProperty(ref _FDRate, value); }
        }
        public int FDAccNumber
        {
            get { return _FDAccNumber; }
            set { SetProperty(ref _FDAccNumber, value); }
        }
        public decimal FDAvailBal
        {
            get { return _FDAvailBal; }
            set { SetProperty(ref _FDAvailBal, value); }
        }
        public string BondsCollateralRefNo
        {
            get { return _bcollateralRefNo; }
            set { SetProperty(ref _bcollateralRefNo, value); }
        }
        public int BondsCIFNO
        {
            get { return _bondsCIFNO; }
            set { SetProperty(ref _bondsCIFNO, value); }
        }
        public int BondsNoOfUnits
        {
            get { return _bondsNoOfUnits; }
            set { SetProperty(ref _bondsNoOfUnits, value); }
        }
        public int BondsValue
        {
            get { return _bondsValue; }
            set { SetProperty(ref _bondsValue, value); }
        }
        public string SharesCompanyName
        {
            get { return _sharesCompanyName; }
            set { SetProperty(ref _sharesCompanyName, value); }
        }
        public int ShareEquity
        {
            get { return _shareEquity; }
            set { SetProperty(ref _shareEquity, value); }
        }
        public decimal ShareCurrPrice
        {
            get { return _shareCurrPrice; }
            set { SetProperty(ref _shareCurrPrice, value); }
        }
        public decimal FaceValue
        {
            get { return _faceValue; }
            set { SetProperty(ref _faceValue, value); }
        }
        public decimal MarketPrice
        {
            get { return _marketPrice; }
            set { SetProperty(ref _marketPrice, value); }
        }
        public decimal ShareChange
        {
            get { return _shareChange; }
            set { SetProperty(ref _shareChange, value); }
        }
        public decimal Volume
        {
            get { return _volume; }
            set { SetProperty(ref _volume, value); }
        }
        public string ShareCollateralRefNo
        {
            get { return _shareCollateralRefNo; }
            set { SetProperty(ref _shareCollateralRefNo, value); }
        }
        /// <summary>
        /// Guarantee group flags. After CategoryTypeChanged runs at most one of the four is true,
        /// and HideLayouts clears all four on each type change.
        /// </summary>
        public bool IsBank
        {
            get { return isBank; }
            set { SetProperty(ref isBank, value); }
        }
        public bool IsPersonal
        {
            get { return isPersonal; }
            set { SetProperty(ref isPersonal, value); }
        }
        public bool IsCorporate
        {
            get { return isCorporate; }
            set { SetProperty(ref isCorporate, value); }
        }
        public bool IsGovt
        {
            get { return isGovt; }
            set { SetProperty(ref isGovt, value); }
        }

        /// <summary>
        /// Bank guarantee fields. SetThirdPartyValues fills them only when CategoryIndex is 0,
        /// while AddCollateral copies them into the guarantee payload together with the personal,
        /// corporate and government groups whatever category is selected.
        /// </summary>
        public string BankGuarantee
        {
            get { return bankGuarantee; }
            set { SetProperty(ref bankGuarantee, value); }
        }
        public int BankTypeIndex
        {
            get { return bankTypeIndex; }
            set { SetProperty(ref bankTypeIndex, value); }
        }
        public string BankDtls
        {
            get { return bankDtls; }
            set { SetProperty(ref bankDtls, value); }
        }
        public DateTime ValidUpTo
        {
            get { return validUpTo; }
            set { SetProperty(ref validUpTo, value); }
        }
        public decimal BankCurrency
        {
            get { return bankCurrency; }
            set { SetProperty(ref bankCurrency, value); }
        }
        public decimal BankRate
        {
            get { return bankRate; }
            set { SetProperty(ref bankRate, value); }
        }
        public decimal BankAmount
        {
            get { return bankAmount; }
            set { SetProperty(ref bankAmount, value); }
        }
        public string BankCollateral
        {
            get { return bankCollateral; }
            set { SetProperty(ref bankCollateral, value); }
        }
        /// <summary>
        /// Personal guarantee fields, loaded by SetThirdPartyValues for CategoryIndex 1 and
        /// validated by AddCollateral in that category.
        /// </summary>
        public string PersonalProvider
        {
            get { return personalProvider; }
            set { SetProperty(ref personalProvider, value); }
        }
        public string DirectorName
        {
            get { return directorName; }
            set { SetProperty(ref directorName, value); }
        }
        public decimal PersonalCurrency
        {
            get { return personalCurrency; }
            set { SetProperty(ref personalCurrency, value); }
        }
        public decimal PersonalRate
        {
            get { return personalRate; }
            set { SetProperty(ref personalRate, value); }
        }
        public decimal PersonalAmount
        {
            get { return personalAmount; }
            set { SetProperty(ref personalAmount, value); }
        }
        public string PersonalCollateral
        {
            get { return personalCollateral; }
            set { SetProperty(ref personalCollateral, value); }
        }
        /// <summary>
        /// Corporate guarantee fields, loaded for CategoryIndex 2.
        /// </summary>
        public string CorporateProvider
        {
            get { return corporateProvider; }
            set { SetProperty(ref corporateProvider, value); }
        }
        public string GuaranteeName
        {
            get { return guaranteeName; }
            set { SetProperty(ref guaranteeName, value); }
        }
        public decimal CorporateCurrency
        {
            get { return corporateCurrency; }
            set { SetProperty(ref corporateCurrency, value); }
        }
        public decimal CorporateRate
        {
            get { return corporateRate; }
            set { SetProperty(ref corporateRate, value); }
        }
        public decimal CorporateAmount
        {
            get { return corporateAmount; }
            set { SetProperty(ref corporateAmount, value); }
        }
        public string CorporateCollateral
        {
            get { return corporateCollateral; }
            set { SetProperty(ref corporateCollateral, value); }
        }
        /// <summary>
        /// Government guarantee fields, loaded for CategoryIndex 3.
        /// </summary>
        public string GovProvider
        {
            get { return govProvider; }
            set { SetProperty(ref govProvider, value); }
        }
        public decimal GovCurrency
        {
            get { return govCurrency; }
            set { SetProperty(ref govCurrency, value); }
        }
        public decimal GovRate
        {
            get { return govRate; }
            set { SetProperty(ref govRate, value); }
        }
        public decimal GovAmount
        {
            get { return govAmount; }
            set { SetProperty(ref govAmount, value); }
        }
        public string GovCollateral
        {
            get { return govCollateral; }
            set { SetProperty(ref govCollateral, value); }
        }
        /// <summary>
        /// Shared by every collateral type. SetCollateralInfo loads it from the top-level record,
        /// each Set...Values method then overwrites it from DecrCollateralDetails.Remarks, and
        /// AddCollateral copies it to the top-level record, the common details and six of the nine
        /// type payloads.
        /// </summary>
        public string Remarks
        {
            get { return remarks; }
            set { SetProperty(ref remarks, value); }
        }
        /// <summary>
        /// Bound to the save button caption; ADD by default.
        /// </summary>
        public string ActionName
        {
            get { return _actionName; }
            set { SetProperty(ref _actionName, value); }
        }
        public bool IsEnable
        {
            get { return isEnable; }
            set { SetProperty(ref isEnable, value); }
        }
        public bool IsPartnerShip
        {
            get { return isPartnerShip; }
            set { SetProperty(ref isPartnerShip, value); }
        }
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }
        #endregion
        #region Commands
        public Command CollateralTypeCommand { get; set; }
        public Command OwnershipCommand { get; set; }
        public Command AddCollateralCommand { get; set; }
        public Command CategoryTypeCommand { get; set; }
        public Command TapLogoutCommand { get; set; }
        public Command PincodeChanged { get; set; }
        #endregion
        #region Interface Implementations
        /// <summary>
        /// Left empty: leaving the page keeps every field value in this instance.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Reads the page parameters. With none, the page opens as a blank new entry; with a
        /// CollateralList record it becomes an edit of that record.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                // Parameters are parsed from their string form, so both an int and a numeric
                // string such as "42" are accepted.
                if (parameters.ContainsKey("LeadId"))
                    LeadDtlsID = int.Parse(parameters["LeadId"].ToString());
                if(parameters.ContainsKey("CollateralID"))
                    CollateralID = int.Parse(parameters["CollateralID"].ToString());
                // Presence of the key alone switches edit mode on; its value is never read.
                if (parameters.ContainsKey("IsFromEdit"))
                    IsFromEdit = true;

                // Existing record: its id replaces any CollateralID read above, its type id minus
                // one becomes the type picker position (type id 3 gives position 2, the guarantee
                // branch), and the shared fields are copied now; the type-specific fields are
                // loaded by CollateralTypeChanged, not here.
                if (parameters.ContainsKey("CollateralList"))
                {
                    CollateralItem = parameters["CollateralList"] as CRMApp.Models.CRM.Collateral;
                    CollateralID = CollateralItem.CollateralId;
                    CollateralIndex = CollateralItem.CollateralTypeId - 1;
                    SetCollateralInfo();
                    // A loaded record whose id is 0 stays in ADD mode and is sent with
                    // CollateralId 0 on save.
                    if (CollateralID > 0)
                    {
                        ActionName = "UPDATE";
                        IsEnable = false;
                    }
                }

            }
        }

		public void OnNavigatingTo(INavigationParameters parameters)
		{
		}
        #endregion
        #region Methods
        /// <summary>
        /// Runs when the type picker changes. It hides every section, shows the common and comment
        /// sections, replaces the category list with the one for the new type and, in edit mode,
        /// selects the stored category and copies the type-specific stored values. The flag for the
        /// chosen type is set last.
        /// </summary>
        public void CollateralTypeChanged()
        {
            // -1 means the picker was cleared; the visible sections stay as they are.
            if (CollateralIndex == -1)
                return;
            // Hide everything first so flags from the previous type don't stay on; the flag for
            // the new type is set at the end, after the try block, even if the category fetch
            // threw.
            HideLayouts();
            if (CollateralIndex != -1)
            {
                try
                {
                    CollateralInfo = true;
                    IsComments = true;
                    // Called synchronously with the selected type id. The result is the JSON text
                    // of an id-to-name object; when it is null nothing below runs.
                    var info = CRMCalls.GetCollateralCategoryTypes(CollateralTypeId: lstcollateralTypes.ElementAt(CollateralIndex).Key);
                    if (info != null)
                    {
                        // Rebuilt from scratch so that AddCollateral's ElementAt(CategoryIndex)
                        // reads ids belonging to this type only.
                        lstCategoryTypes = new Dictionary<int, string>();
                        CategoryTypes = new List<string>();
                        // The first pair of the returned object is dropped before filling the
                        // picker. Example: for {"5":"A","6":"B","7":"C"} the picker shows B and C,
                        // and CategoryIndex 0 maps back to id 6.
                        var result = JsonConvert.DeserializeObject<Dictionary<int, string>>(info).Skip(1);
                        foreach (var item in result)
                        {
                            lstCategoryTypes.Add(item.Key, item.Value);
                        }

                        // A new list raises the change notification; its texts keep the same order
                        // as the keys in lstCategoryTypes, so a picker position refers to the same
                        // entry in both.
                        CategoryTypes = lstCategoryTypes.Select(x => x.Value).ToList();

                        // Edit mode only: translate the stored category id into a picker position,
                        // then copy the stored fields for this type.
                        if (CollateralID > 0)
                        {
                            var catId = CollateralItem.CollateralCategoryTypeId;

                            // Each switch maps an enum value to a fixed position, so it depends on
                            // the server returning the categories, after the dropped first pair,
                            // in the order these positions assume. A stored id matching no case
                            // leaves CategoryIndex as it was.
                            if (CollateralIndex == 2)
                            {
                                switch (catId)
                                {
                                    case (int)ThirdPartyGuaranteeTypes.BankTypeGuarantee:
                                        CategoryIndex = 0;
                                        break;
                                    case (int)ThirdPartyGuaranteeTypes.PersonalGuaranteeTypes:
                                        CategoryIndex = 1;
                                        break;
                                    case (int)ThirdPartyGuaranteeTypes.CorporateGuaranteeTypes:
                                        CategoryIndex = 2;
                                        break;
                                    case (int)ThirdPartyGuaranteeTypes.GovernmentTypeGuaranteeTypes:
                                        CategoryIndex = 3;
                                        break;
                                    case (int)ThirdPartyGuaranteeTypes.Others:
                                        CategoryIndex = 4;
                                        break;
                                }
                                // SetThirdPartyValues chooses which group to fill from
                                // CategoryIndex, so it has to run after the switch above.
                                SetThirdPartyValues();
                            }
                            else if (CollateralIndex == 0)
                            {
                                switch (catId)
                                {
                                    case (int)PropertyTypes.Land:
                                        CategoryIndex = 0;
                                        break;
                                    case (int)PropertyTypes.FlatWithDocument:
                                        CategoryIndex = 1;
                                        break;
                                    case (int)PropertyTypes.IndependentHouse:
                                        CategoryIndex = 2;
                                        break;
                                    case (int)PropertyTypes.MultiStoryBuilding:
                                        CategoryIndex = 3;
                                        break;
                                    case (int)PropertyTypes.SpecialPurpose:
                                        CategoryIndex = 4;
                                        break;
                                    case (int)PropertyTypes.FlatWithoutDocument:
                                        CategoryIndex = 5;
                                        break;
                                    case (int)PropertyTypes.Others:
                                        CategoryIndex = 6;
                                        break;
                                }
                                SetPropertyValues();
                            }
                            else if (CollateralIndex == 1)
                            {
                                switch (catId)
                                {
                                    case (int)InsuranceTypes.Individual:
                                        CategoryIndex = 0;
                                        break;
                                    case (int)InsuranceTypes.Others:
                                        CategoryIndex = 1;
                                        break;
                                }
                                SetInsuranceValues();
                            }
                            else if (CollateralIndex == 3)
                            {
                                switch (catId)
                                {
                                    case (int)DebtorsTypes.CarLoon:
                                        CategoryIndex = 0;
                                        break;
                                    case (int)DebtorsTypes.Others:
                                        CategoryIndex = 1;
                                        break;
                                }
                                SetDebtorsValues();
                            }
                            else if (CollateralIndex == 4)
                            {
                                switch (catId)
                                {
                                    case (int)PmmeCategoryTypes.ClothingWorkShop:
                                        CategoryIndex = 0;
                                        break;
                                    case (int)PmmeCategoryTypes.Jewellery:
                                        CategoryIndex = 1;
                                        break;
                                    case (int)PmmeCategoryTypes.ElectronicEquip:
                                        CategoryIndex = 2;
                                        break;
                                    case (int)PmmeCategoryTypes.Furniture:
                                        CategoryIndex = 3;
                                        break;
                                    case (int)PmmeCategoryTypes.Others:
                                        CategoryIndex = 4;
                                        break;
                                    case (int)PmmeCategoryTypes.Machineries:
                                        break;
                                }
                                SetPMMEValues();

                            }
                            else if (CollateralIndex == 5)
                            {
                                switch (catId)
                                {
                                    case (int)MutualFundTypes.Basic:
                                        CategoryIndex = 0;
                                        break;
                                    case (int)MutualFundTypes.Others:
                                        CategoryIndex = 1;
                                        break;
                                }
                                SetMutualFundsValues();
                            }
                            else if (CollateralIndex == 6)
                            {
                                switch (catId)
                                {
                                    case (int)FDTypes.FDBasic:
                                        CategoryIndex = 0;
                                        break;
                                    case (int)FDTypes.Others:
                                        CategoryIndex = 1;
                                        break;
                                }
                                SetFDValues();
                            }
                            else if (CollateralIndex == 7)
                            {
                                switch (catId)
                                {
                                    case (int)BondsTypes.BondBasic:
                                        CategoryIndex = 0;
                                        break;
                                    case (int)BondsTypes.Others:
                                        CategoryIndex = 1;
                                        break;
                                }
                                SetBondsValues();
                            }
                            else if (CollateralIndex == 8)
                            {
                                switch (catId)
                                {
                                    case (int)SharesTypes.SharesBasic:
                                        CategoryIndex = 0;
                                        break;
                                    case (int)SharesTypes.Others:
                                        CategoryIndex = 1;
                                        break;
                                }
                                SetSharesValues();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while fetching, parsing or loading is reported to App Center
                    // Crashes, tagged with this class and the fetch method; the user sees no
                    // message and the section flag below is still set.
                    var attributes = new Dictionary<string, string>
                    {
                        { nameof (LeadCollateralCreationPageViewModel), nameof(CRMCalls.GetCollateralCategoryTypes)}
                    };
                    Crashes.TrackError(ex, attributes);
                }
            }
            // The guarantee type, position 2, has no flag here; its groups appear through
            // CategoryTypeChanged once a category is chosen.
            if (CollateralIndex == 0)
            {
                IsProperty = true;
            }
            else if (CollateralIndex == 1)
            {
                IsInsurance = true;
            }
            else if (CollateralIndex == 3)
            {
                IsDebtors = true;
            }
            else if (CollateralIndex == 4)
            {
                IsPmme = true;
            }
            else if (CollateralIndex == 5)
            {
                IsMutualFund = true;
            }
            else if (CollateralIndex == 6)
            {
                IsFD = true;
            }
            else if (CollateralIndex == 7)
            {
                IsBonds = true;
            }
            else if (CollateralIndex == 8)
            {
                IsShares = true;
            }
        }
        /// <summary>
        /// Runs when the category picker changes. For the guarantee type it shows the one group
        /// matching the category; in edit mode it also restores the stored ownership percentage.
        /// </summary>
        private void CategoryTypeChanged()
        {
            if (CategoryIndex == -1)
                return;
            // Only the guarantee type has per-category field groups; for the other types the
            // category only decides the id sent on save.
            if (CollateralIndex == 2)
            {
                // All four are cleared before one is set, so switching category leaves at most one
                // group visible; position 4 leaves all of them hidden.
                IsBank = IsPersonal = IsCorporate = IsGovt = false;
                if (CategoryIndex == 0)
                    IsBank = true;
                else if (CategoryIndex == 1)
                    IsPersonal = true;
                else if (CategoryIndex == 2)
                    IsCorporate = true;
                else if (CategoryIndex == 3)
                    IsGovt = true;
            }

            // In edit mode the stored percentage is written back to Ownership on every category
            // change, so a percentage typed earlier on this page is replaced.
            if (CollateralID > 0)
            {
                var result = CollateralItem.DecrCollateralDetails.OwnerShipPercentage;
                Ownership = Convert.ToString(CollateralItem.DecrCollateralDetails.OwnerShipPercentage);
            }
        }
        /// <summary>
        /// Runs when the ownership picker changes and sets the percentage and the partner section
        /// to match the choice.
        /// </summary>
        public void OwnershipChanged()
        {
            if (OwnershipIndex == -1)
            {
                IsPartnerShip = false;
            }
            else if (OwnershipIndex == 0)
            {
                // Sole ownership is fixed at 100 percent and hides the partner fields.
                Ownership = "100";
                IsPartnerShip = false;
            }
            else if (OwnershipIndex == 1)
            {
                // Partnership shows the partner fields; a new entry starts the percentage at "0",
                // while an edit keeps the percentage loaded from the record.
                IsPartnerShip = true;
                if (!IsFromEdit)
                    Ownership = "0";
            }
        }
        /// <summary>
        /// Resets every section flag this class owns, including the four guarantee groups, so that
        /// only the flags set afterwards by the change handlers are visible.
        /// </summary>
        private void HideLayouts()
        {
            CollateralInfo = false;
            IsComments = false;
            IsProperty = false;
            IsInsurance = false;
            IsDebtors = false;
            IsPmme = false;
            IsMutualFund = false;
            IsFD = false;
            IsBonds = false;
            IsShares = false;
            IsBank = false;
            IsPersonal = false;
            IsCorporate = false;
            IsGovt = false;
        }
        private bool _collateralInfo;
        private bool _isProperty;
        private bool _isInsurance;
        private bool _isDebtors;
        private bool isPmme;
        private bool isMutualFund;
        private bool isFD;
        private bool isBonds;
        private bool isShares;
        private bool isComments;
        private string ownership;
        private string ownerName;
        private string partnershipDetails;
        private string propertyRefNo;
        private string propertyArea;
        private decimal govtValue;
        private decimal distressedValuation;
        private bool isValuation;
        private string east;
        private string west;
        private string north;
        private string south;
        private string city;
        private string address;
        private string addressLine1;
        private string addressLine2;
        private string area;
        private string providerName;
        private string policyCertificate;
        private string referenceNo;
        private string beneficiaryDtls;
        private string nomineeDtls;
        private decimal premiumAmount;
        private decimal currentValue;
        private decimal matureValue;
        private decimal noOfUnits;
        private string description;
        private string collateralRefNo;
        private string pcollateralRefNo;
        private string serialNo;
        private int quantity;
        private string pdesc;
        private string issuedBy;
        private string fundName;
        private string _mcollateralRefNo;
        private int _cifno;
        private int _folioNo;
        private int _ISINNumber;
        private int _mnumOfUnits;
        private int _mmatureVal;
        private int _mtotalVal;
        private string _FDCollateralRefNo;
        private int _fdcifno;
        private string _custName;
        private decimal _FDCurrency;
        private decimal _FDBalance;
        private int _FDRate;
        private int _FDAccNumber;
        private decimal _FDAvailBal;
        private string _bcollateralRefNo;
        private int _bondsCIFNO;
        private int _bondsNoOfUnits;
        private int _bondsValue;
        private string _sharesCompanyName;
        private int _shareEquity;
        private decimal _shareCurrPrice;
        private decimal _faceValue;
        private decimal _marketPrice;
        private decimal _shareChange;
        private decimal _volume;
        private string _shareCollateralRefNo;
        private bool isBank;
        private bool isPersonal;
        private bool isCorporate;
        private bool isGovt;
        private string bankGuarantee;
        private string bankDtls;
        private decimal bankCurrency;
        private decimal bankRate;
        private decimal bankAmount;
        private string bankCollateral;
        private string personalProvider;
        private string directorName;
        private decimal personalCurrency;
        private decimal personalRate;
        private decimal personalAmount;
        private string personalCollateral;
        private string corporateProvider;
        private string guaranteeName;
        private decimal corporateCurrency;
        private decimal corporateRate;
        private decimal corporateAmount;
        private string corporateCollateral;
        private string govProvider;
        private decimal govCurrency;
        private decimal govRate;
        private decimal govAmount;
        private string govCollateral;
        private string remarks;
        /// <summary>
        /// Turns the three owner slots into the owner rows of the property payload. Three rows are
        /// produced every time, even when slot 3 is blank, so the server always receives exactly
        /// three entries.
        /// </summary>
        private List<CollateralPropertyOwner> CollateralPropertyOwners()
        {
            List<CollateralPropertyOwner> lstPropertyOwners = new List<CollateralPropertyOwner>()
            {
                new CollateralPropertyOwner{
                    // Empty share text becomes 0; other text goes through Convert.ToInt32, which
                    // throws on anything that is not a whole number and then ends in
                    // AddCollateral's catch with the save-failed alert. Example: shares "50", "50"
                    // and "" give 50, 50 and 0.
                    Name = PropertyOwnerName1,
                    Address =PropertyOwnerAddress1,
                    Share =string.IsNullOrEmpty(PropertyOwnerShare1) ? 0 : Convert.ToInt32(PropertyOwnerShare1)
                },
                 new CollateralPropertyOwner{
                    Name = PropertyOwnerName2,
                    Address =PropertyOwnerAddress2,
                    Share =string.IsNullOrEmpty(PropertyOwnerShare2) ? 0 : Convert.ToInt32(PropertyOwnerShare2)
                },
                 new CollateralPropertyOwner{
                    Name = PropertyOwnerName3,
                    Address =PropertyOwnerAddress3,
                    Share =string.IsNullOrEmpty(PropertyOwnerShare3) ? 0 : Convert.ToInt32(PropertyOwnerShare3)
                }
            };
            return lstPropertyOwners;
        }
        /// <summary>
        /// Three fixed owner slots. SetCollateralInfo fills them from the first three stored
        /// owners, CollateralPropertyOwners turns them back into rows, and the partnership checks
        /// in AddCollateral require slots 1 and 2.
        /// </summary>
        private string _PropertyOwnerName1;
		public string PropertyOwnerName1
		{
			get { return _PropertyOwnerName1; }
			set { SetProperty(ref _PropertyOwnerName1, value); }
		}
		private string _PropertyOwnerName2;
		public string PropertyOwnerName2
		{
			get { return _PropertyOwnerName2; }
			set { SetProperty(ref _PropertyOwnerName2, value); }
		}
		private string _PropertyOwnerName3;
		public string PropertyOwnerName3
		{
			get { return _PropertyOwnerName3; }
			set { SetProperty(ref _PropertyOwnerName3, value); }
		}
        private string _PropertyOwnerAddress1;
		public string PropertyOwnerAddress1
		{
			get { return _PropertyOwnerAddress1; }
			set { SetProperty(ref _PropertyOwnerAddress1, value); }
		}
		private string _PropertyOwnerAddress2;
		public string PropertyOwnerAddress2
		{
			get { return _PropertyOwnerAddress2; }
			set { SetProperty(ref _PropertyOwnerAddress2, value); }
		}
		private string _PropertyOwnerAddress3;
		public string PropertyOwnerAddress3
		{
			get { return _PropertyOwnerAddress3; }
			set { SetProperty(ref _PropertyOwnerAddress3, value); }
		}
		/// <summary>
		/// Shares are kept as text so AddCollateral can compare them with "0" and look for a
		/// decimal point before any conversion.
		/// </summary>
		private string _PropertyOwnerShare1;
		public string PropertyOwnerShare1
		{
			get { return _PropertyOwnerShare1; }
			set { SetProperty(ref _PropertyOwnerShare1, value); }
		}
		private string _PropertyOwnerShare2;
		public string PropertyOwnerShare2
		{
			get { return _PropertyOwnerShare2; }
			set { SetProperty(ref _PropertyOwnerShare2, value); }
		}
		private string _PropertyOwnerShare3;
		public string PropertyOwnerShare3
		{
			get { return _PropertyOwnerShare3; }
			set { SetProperty(ref _PropertyOwnerShare3, value); }
        }
		/// <summary>
		/// Property fields kept outside SetPropertyValues: SetCollateralInfo loads them through
		/// null-conditional access, so they stay null when the record has no property details.
		/// </summary>
		private string _PropertyBearingNumber;
		public string PropertyBearingNumber
		{
			get { return _PropertyBearingNumber; }
			set { SetProperty(ref _PropertyBearingNumber, value); }
		}

		private string _Measuring;
		public string Measuring
		{
			get { return _Measuring; }
			set { SetProperty(ref _Measuring, value); }
		}

		private string _BoundedValues;
		public string BoundedValues
		{
			get { return _BoundedValues; }
			set { SetProperty(ref _BoundedValues, value); }
		}

        /// <summary>
        /// Validates the form, builds the payload for the selected type and sends it. Only the
        /// payload object for the current type is created, except the property block, which is also
        /// attached whenever IsPartnerShip is true. On a non-null response it goes back; on a null
        /// response or any exception it shows the same failure alert.
        /// </summary>
        private async void AddCollateral()
        {
            try
            {
                // Taps are ignored while a save or a pincode lookup is running.
                if (!IsLoading)
                {
                    CollateralPropertyDetails objproperty = null;
                    CollateralPolicyDetails objpolicy = null;
                    CollateralDebtors objdebtors = null;
                    CollateralPMME objpme = null;
                    CollateralMutualFunds objmutual = null;
                    CollateralFD objfd = null;
                    CollateralBonds objbonds = null;
                    CollateralShares objshares = null;
                    CollateralThirdPartyGuarantee objgurantree = null;
                    // Parsed before IsLoading is raised: text that is not a number throws here and
                    // goes straight to the catch, which clears IsLoading and shows the failure
                    // alert.
                    decimal ownership = (string.IsNullOrEmpty(Ownership) ? 0 : Convert.ToDecimal(Ownership));
                    IsLoading = true;


                    // Validation stops at the first failure, clearing IsLoading before the alert
                    // so the user can correct the field and tap again. The order is category,
                    // owner name, ownership choice, percentage, percentage above 100, value,
                    // partner owners, then the checks for the current type.
                    if (CategoryIndex == -1)
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert(string.Empty, "Please Select Type Of Property", "Ok");
                        return;
                    }
                    if (string.IsNullOrEmpty(OwnerName))
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Owner Name", "Ok");
                        return;
                    }
                    if (OwnershipIndex == -1)
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert(string.Empty, "Please Select Ownership", "Ok");
                        return;
                    }
                    if (string.IsNullOrEmpty(Ownership))
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Ownership Percentage", "Ok");
                        return;
                    }
                    // Only the upper bound is checked, against the number parsed above: "100.5" is
                    // refused and "100" passes.
                    if (ownership > 100)
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert(string.Empty, "Ownership percentage shoud between 0 to 100", "Ok");
                        return;
                    }
                    if (string.IsNullOrEmpty(CollateralValue))
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Value", "Ok");
                        return;
                    }

                    if (OwnershipIndex == 0 || IsPartnerShip)
					{
						// Partner rules apply only when partnership is chosen. Owners 1 and 2 each
						// need a name, an address and a share other than "0"; owner 3 is optional.
						if (IsPartnerShip && OwnershipIndex == 1)
						{
							if (string.IsNullOrEmpty(PropertyOwnerName1))
							{
								IsLoading = false;
								await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Property Owner1 Name", "Ok");
								return;
							}
							if (string.IsNullOrEmpty(PropertyOwnerAddress1))
							{
								IsLoading = false;
								await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Property Owner1 Address", "Ok");
								return;
							}
							if (string.IsNullOrEmpty(PropertyOwnerShare1))
							{
								IsLoading = false;
								await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Property Owner1 Share", "Ok");
								return;
							}
							if (PropertyOwnerShare1 == "0")
							{
								IsLoading = false;
								await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Property Owner1 Share Greater than 0", "Ok");
								return;
							}

							if (string.IsNullOrEmpty(PropertyOwnerName2))
							{
								IsLoading = false;
								await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Property Owner2 Name", "Ok");
								return;
							}
							if (string.IsNullOrEmpty(PropertyOwnerAddress2))
							{
								IsLoading = false;
								await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Property Owner2 Address", "Ok");
								return;
							}
							if (string.IsNullOrEmpty(PropertyOwnerShare2))
							{
								IsLoading = false;
								await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Property Owner2 Share", "Ok");
								return;
							}
							if (PropertyOwnerShare2 == "0")
							{
								IsLoading = false;
								await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Property Owner2 Share Greater than 0", "Ok");
								return;
							}
							// The decimal and sum checks run only when all three shares are
							// filled. Example: 50, 30 and 20 sum to 100 and pass, while 50, 30 and
							// 25 sum to 105 and are refused; with the third share empty, as in 60
							// and 30, neither check applies.
							if (!string.IsNullOrEmpty(PropertyOwnerShare1) && !string.IsNullOrEmpty(PropertyOwnerShare2) && !string.IsNullOrEmpty(PropertyOwnerShare3))
							{
								// A decimal point in any share is refused before the integer
								// conversion below, which would otherwise throw.
								if (PropertyOwnerShare1.Contains(".") || PropertyOwnerShare2.Contains(".") || PropertyOwnerShare3.Contains("."))
								{
									IsLoading = false;
									await Application.Current.MainPage.DisplayAlert("Alert", "Decimals values are not allowed.", "Ok");
									return;
								}
								if ((Convert.ToInt32(PropertyOwnerShare1) + Convert.ToInt32(PropertyOwnerShare2) + Convert.ToInt32(PropertyOwnerShare3)) != 100)
								{
									IsLoading = false;
									await Application.Current.MainPage.DisplayAlert("Alert", "Sum Of All share must be 100", "Ok");
									return;
								}
							}
						}
					}

                    // Type-specific checks; only the branch for the current CollateralIndex runs.
                    if (CollateralIndex == 0)
                    {
                        if (PropertyStatusIndex == -1)
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Select Property Status", "Ok");
                            return;
                        }
                        // Exactly six characters are required, the same length that starts the
                        // lookup in PinCodeValueChanged.
                        if (PINCode.Length != 6)
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Correct pincode", "Ok");
                            return;
                        }
                    }
                    else if (CollateralIndex == 1)
                    {
                        // After refusing the range, StartDate is reset to the current time so the
                        // picker shows a fresh value.
                        if (StartDate > EndDate)
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Start date must be less than end Date", "Ok");
                            StartDate = DateTime.Now;
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(PremiumAmount)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Premium Amount", "Ok");
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(CurrentValue)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Current Value", "Ok");
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(MatureValue)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Mature Value", "Ok");
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(NoOfUnits)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter No.Of Units", "Ok");
                            return;
                        }
                    }
                    else if (CollateralIndex == 2)
                    {
						// Checks follow the guarantee category; rates above 100 are refused for
						// the bank, personal and corporate groups.
						if (CategoryIndex == 0)
						{
							if (string.IsNullOrEmpty(Convert.ToString(BankCurrency)))
							{
								IsLoading = false;
								await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Currency", "Ok");
								return;
							}
							if (string.IsNullOrEmpty(Convert.ToString(BankRate)))
							{
								IsLoading = false;
								await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Rate percentage", "Ok");
								return;
							}
                            if(BankRate>100)
                            {
                                IsLoading = false;
                                await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter rate value less than or equal to 100", "Ok");
                                return;
                            }
							if (string.IsNullOrEmpty(Convert.ToString(BankAmount)))
							{
								IsLoading = false;
								await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter amount", "Ok");
								return;
							}

						}
						else if (CategoryIndex == 1)
						{
							if (string.IsNullOrEmpty(Convert.ToString(PersonalCurrency)))
							{
								IsLoading = false;
								await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Currency", "Ok");
								return;
							}
							if (string.IsNullOrEmpty(Convert.ToString(PersonalRate)))
							{
								IsLoading = false;
								await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Rate percentage", "Ok");
								return;
							}
                            if (PersonalRate > 100)
                            {
                                IsLoading = false;
                                await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter rate value less than or equal to 100", "Ok");
                                return;
                            }
							if (string.IsNullOrEmpty(Convert.ToString(PersonalAmount)))
							{
								IsLoading = false;
								await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter amount", "Ok");
								return;
							}

						}
						else if (CategoryIndex == 2)
						{
							if (string.IsNullOrEmpty(Convert.ToString(CorporateCurrency)))
							{
								IsLoading = false;
								await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Currency", "Ok");
								return;
							}
							if (string.IsNullOrEmpty(Convert.ToString(CorporateRate)))
							{
								IsLoading = false;
								await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Rate percentage", "Ok");
								return;
							}
                            if (CorporateRate > 100)
                            {
                                IsLoading = false;
                                await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter a value less than or equal to 100", "Ok");
                                return;
                            }
							if (string.IsNullOrEmpty(Convert.ToString(CorporateAmount)))
							{
								IsLoading = false;
								await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter amount", "Ok");
								return;
							}

						}
						else if (CategoryIndex == 3)
						{
							if (string.IsNullOrEmpty(Convert.ToString(GovCurrency)))
							{
								IsLoading = false;
								await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Currency", "Ok");
								return;
							}
							if (string.IsNullOrEmpty(Convert.ToString(GovRate)))
							{
								IsLoading = false;
								await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Rate percentage", "Ok");
								return;
							}
							if (string.IsNullOrEmpty(Convert.ToString(GovAmount)))
							{
								IsLoading = false;
								await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter amount", "Ok");
								return;
							}

						}
					}
                    else if (CollateralIndex == 3)
                    {
                        if (string.IsNullOrEmpty(Convert.ToString(DueDate)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please select Next DueDate", "Ok");
                            return;
                        }
                    }
                    else if (CollateralIndex == 4)
                    {
                        if (string.IsNullOrEmpty(Convert.ToString(Quantity)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Quantity", "Ok");
                            return;
                        }
                    }
                    else if (CollateralIndex == 5)
                    {
                        if (string.IsNullOrEmpty(Convert.ToString(CIFNO)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter CIF Number", "Ok");
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(FolioNo)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Folio Number", "Ok");
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(ISINNumber)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter ISIN Number", "Ok");
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(MNumOfUnits)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter No.of Units", "Ok");
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(MMatureVal)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Mature Value", "Ok");
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(MTotalVal)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Total Value", "Ok");
                            return;
                        }
                    }
                    else if (CollateralIndex == 6)
                    {
                        if (string.IsNullOrEmpty(Convert.ToString(FDCIFNO)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter CIF Number", "Ok");
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(FDCurrency)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Currency", "Ok");
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(FDBalance)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter balance", "Ok");
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(FDRate)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Rate Percentage", "Ok");
                            return;
                        }
                        // FD rate is an int, so 100 passes and 101 is refused.
                        if (FDRate > 100)
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter rate value less than or equal to 100", "Ok");
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(FDAccNumber)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Account Number", "Ok");
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(FDAvailBal)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Available Balance for Utilisation", "Ok");
                            return;
                        }
                    }
                    else if (CollateralIndex == 7)
                    {
                        if (string.IsNullOrEmpty(Convert.ToString(BondsNoOfUnits)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter No.Of Units", "Ok");
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(BondsCIFNO)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter CIF Number", "Ok");
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(BondsValue)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter value", "Ok");
                            return;
                        }
                    }
                    else if (CollateralIndex == 8)
                    {
                        if (string.IsNullOrEmpty(Convert.ToString(ShareEquity)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Equity", "Ok");
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(ShareCurrPrice)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Current Price", "Ok");
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(FaceValue)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter face value", "Ok");
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(MarketPrice)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter market price", "Ok");
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(ShareChange)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter change percentage", "Ok");
                            return;
                        }
                        // Change percentage above 100 is refused; lower values, including negative
                        // ones, pass this check.
                        if (ShareChange > 100)
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter change percentage less than or equal to 100", "Ok");
                            return;
                        }
                        if (string.IsNullOrEmpty(Convert.ToString(Volume)))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Volume", "Ok");
                            return;
                        }

                    }

                    // Property block with the three owner rows, sent for the property type and
                    // also for any type while IsPartnerShip is true. Optional pickers send 0 at -1
                    // and otherwise the key at their position, e.g. StateIndex 3 sends
                    // lstStates.ElementAt(3).Key; empty text fields send 0.
                    if (CollateralIndex == 0 || IsPartnerShip)
                    {
                        objproperty = new CollateralPropertyDetails
                        {
                            DateOfRegistration = RegistrationDate,
                            PropertyAge = string.IsNullOrEmpty(PropertyAge) ? 0 : Convert.ToDecimal(PropertyAge),
                            ReferenceNo = PropertyRefNo,
                            PropertyAddress = Address,
                            PropertyStatus = PropertyStatusIndex != -1 ? lstPropertyStatus.ElementAt(PropertyStatusIndex).Key : 0,
                            NoOfUnits = string.IsNullOrEmpty(NoOfFloors) ? 0 : Convert.ToDecimal(NoOfFloors),
                            PropertyArea = PropertyArea,
                            ImpairmentReference = ImpairmentIndex != -1 ? lstImpairment.ElementAt(ImpairmentIndex).Key : 0,
                            GovtValue = GovtValue,
                            DistressedValuation = DistressedValuation,
                            IsConsiderForValuation = IsValuation,
                            East = East,
                            West = West,
                            North = North,
                            South = South,
                            PattaIssuingProperty = RegisteredByIndex != -1 ? lstRegisteredBy.ElementAt(RegisteredByIndex).Key : 0,
                            Remarks = Remarks,
                            CompletionStatusId = CompletionStatusIndex != -1 ? lstCompletionStatus.ElementAt(CompletionStatusIndex).Key : 0,
                            StateId = StateIndex != -1 ? lstStates.ElementAt(StateIndex).Key : 0,
                            Town = City,
                            Area = Area,
                            AddressLine1 = AddressLine1,
                            Location = LocationIndex != -1 ? lstLocations.ElementAt(LocationIndex).Key : 0,
                            PostCode = string.IsNullOrEmpty(PINCode) ? 0 : Convert.ToInt32(PINCode),
							PropBearingNo=PropertyBearingNumber,
                            Measuring = Measuring,
                            Bounded = BoundedValues,
                            lstCollateralPropertyOwner =CollateralPropertyOwners()
                        };
                    }
                    // Insurance payload; the premium frequency picker sends 0 when nothing is
                    // chosen.
                    if (CollateralIndex == 1)
                    {
                        objpolicy = new CollateralPolicyDetails
                        {
                            ProviderName = ProviderName,
                            Policy_CertificateTitle = PolicyCertificate,
                            ReferenceNo = ReferenceNo,
                            StartDate = StartDate,
                            EndDate = EndDate,
                            NoOfUnits = NoOfUnits,
                            PremiumAmount = PremiumAmount,
                            PremiumFrequency = PremiumFrncyIndex != -1 ? lstPremiumFrequency.ElementAt(PremiumFrncyIndex).Key : 0,
                            MatureValue = MatureValue,
                            CurrentValue = CurrentValue,
                            BeneficiaryDetails = BeneficiaryDtls,
                            NomineeDetails = NomineeDtls,
                            Remarks = Remarks
                        };
                    }
                    // Guarantee payload for categories 0 to 3; category 4 sends none. All four
                    // groups are copied, so fields of unselected groups go out with whatever they
                    // currently hold.
                    if (CollateralIndex == 2 && CategoryIndex != -1 && CategoryIndex != 4)
                    {
                        objgurantree = new CollateralThirdPartyGuarantee()
                        {
                            BankGuarCollateralRefNo = BankCollateral,
                            BankTypeId = BankTypeIndex != -1 ? lstBankTypes.ElementAt(BankTypeIndex).Key : 0,
                            BankDetails = BankDtls,
                            ValidUpTo = ValidUpTo,
                            BankGuarCurrency = BankCurrency,
                            BankGuarRate = BankRate,
                            BankGuarAmount = BankAmount,
                            BankGuarantee = BankGuarantee,
                            PersonalGuarProviderName = PersonalProvider,
                            Director = DirectorName,
                            PersonalGuarCurrency = PersonalCurrency,
                            PersonalGuarRate = PersonalRate,
                            PersonalGuarAmount = PersonalAmount,
                            PersonalCollateralRefNo = PersonalCollateral,
                            CorporateProviderName = CorporateProvider,
                            CorporateCollateralRefNo = CorporateCollateral,
                            CorporateGuarAmount = CorporateAmount,
                            CorporateGuarCurrency = CorporateCurrency,
                            CorporateGuarRate = CorporateRate,
                            Guarantee = GuaranteeName,
                            GovtProviderName = GovProvider,
                            GovtCollateralRefNo = GovCollateral,
                            GovtGuarAmount = GovAmount,
                            GovtGuarCurrency = GovCurrency,
                            GovtGuarRate = GovRate
                        };
                    }
                    // Debtors payload; it repeats OwnerName from the common details and sends 0
                    // for an unchosen term.
                    if (CollateralIndex == 3)
                    {
                        objdebtors = new CollateralDebtors
                        {
                            OwnerName = OwnerName,
                            Term = TermIndex != -1 ? lstTerms.ElementAt(TermIndex).Key : 0,
                            Description = Description,
                            DateOfSubmission = SubmissionDate,
                            NextDueDate = DueDate,
                            CollateralRefNo = CollateralRefNo
                        };
                    }
                    // PMME payload; the type picker sends 0 when nothing is chosen.
                    if (CollateralIndex == 4)
                    {
                        objpme = new CollateralPMME
                        {
                            CollateralRefNo = PCollateralRefNo,
                            PurchaseDate = PurchaseDate,
                            SerialNumber = SerialNo,
                            Quantity = Quantity,
                            Type = TypeIndex != -1 ? lstTypes.ElementAt(TypeIndex).Key : 0,
                            Description = PDescription,
                            Remarks = Remarks
                        };
                    }
                    // Mutual fund payload built from the M-prefixed properties.
                    if (CollateralIndex == 5)
                    {
                        objmutual = new CollateralMutualFunds()
                        {
                            CollateralRefNo = MCollateralRefNo,
                            MutualFundName = FundName,
                            FolioNo = FolioNo,
                            CIFNumber = CIFNO,
                            NoOfUnits = MNumOfUnits,
                            TotalValue = MTotalVal,
                            ISINNumber = ISINNumber,
                            Remarks = Remarks,
                            MatureValue = MMatureVal,
                            IssuedBy = IssuedBy
                        };
                    }
                    // FD payload built from the FD-prefixed properties.
                    if (CollateralIndex == 6)
                    {
                        objfd = new CollateralFD()
                        {
                            CollateralRefNo = FDCollateralRefNo,
                            CIFNumber = FDCIFNO,
                            CustomerName = CustomerName,
                            Currency = FDCurrency,
                            Balance = FDBalance,
                            Rate = FDRate,
                            AccountNumber = FDAccNumber,
                            AvailableBalanceForUtilisation = FDAvailBal,
                            AccountExpiryDate = AccExpiryDate,
                            Remarks = Remarks
                        };
                    }
                    if (CollateralIndex == 7)
                    {
                        objbonds = new CollateralBonds()
                        {
                            CollateralRefNo = BondsCollateralRefNo,
                            CIFNumber = BondsCIFNO,
                            NumberOfUnits = BondsNoOfUnits,
                            Value = BondsValue,
                            Remarks = Remarks
                        };
                    }
                    if (CollateralIndex == 8)
                    {
                        objshares = new CollateralShares()
                        {
                            CollateralRefNo = ShareCollateralRefNo,
                            Equity = ShareEquity,
                            Company = SharesCompanyName,
                            FaceValue = FaceValue,
                            CurrentPrice = ShareCurrPrice,
                            MarketPrice = MarketPrice,
                            ChangePercentage = ShareChange,
                            Volume = Volume
                        };
                    }

                    // The whole record is serialized once and sent together. CollateralID decides
                    // add or update, the category id comes from the list built for the current
                    // type, and the organisation and user ids are parsed from AppConstants, so
                    // non-numeric values there throw and end in the catch.
                    var response = await CRMCalls.AddorUpdateCollateral(JsonConvert.SerializeObject(new Collateral
                    {
                        CollateralId = CollateralID,
                        StatusId = 0,
                        LeadDetailId = LeadDtlsID,
                        OrganizationId = int.Parse(AppConstants.organisation_id),
                        CreatedBy = int.Parse(AppConstants.user_id),
                        CollateralTypeId = lstcollateralTypes.ElementAt(CollateralIndex).Key,
                        CollateralCategoryTypeId = lstCategoryTypes.ElementAt(CategoryIndex).Key,
                        CreatedOn = DateTime.Now,
                        Remarks = Remarks,
                        objCollateralDetails = new CollateralDetails
                        {
                            OwnerName = OwnerName,
                            OwnerShip = lstOwnerShipTypes.ElementAt(OwnershipIndex).Key,
                            OwnerShipPercentage = string.IsNullOrEmpty(Ownership) ? 0 : Convert.ToDecimal(Ownership),
                            PartnershipDetails = PartnershipDetails,
                            Value = string.IsNullOrEmpty(CollateralValue) ? 0 : Convert.ToDecimal(CollateralValue),
                            Remarks = Remarks,
							OwnerOfProperty = (OwnerProp)(OwnerOfPropertyindex+1),
                            objCollateralPropertyDetails = objproperty,
                            objCollateralPolicyDetails = objpolicy,
                            objCollateralPMME = objpme,
                            objCollateralMutualFunds = objmutual,
                            objCollateralFD = objfd,
                            objCollateralBonds = objbonds,
                            objCollateralDebtors = objdebtors,
                            objCollateralShares = objshares,
                            objCollateralThirdPartyGuarantee = objgurantree
                        }
                    }));

                    // Any non-null response counts as success and returns to the previous page; a
                    // null response clears IsLoading and shows the failure alert.
                    if (response != null)
                    {
                        IsLoading = false;
                        NavigationParameters parms = new NavigationParameters() { { "LeadId", LeadDtlsID } };
                        await _navigationService.GoBackAsync();
                    }
                    else
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("Alert", "Failed to create collateral for Lead", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                // IsLoading is cleared before the alert so the user can try again; the exception
                // is reported to App Center Crashes tagged with the save call.
                IsLoading = false;
                await Application.Current.MainPage.DisplayAlert("Alert", "Failed to create collateral for Lead", "Ok");
                var attributes = new Dictionary<string, string>
            {
                {nameof(LeadCollateralCreationPageViewModel),
                    nameof(CRMCalls.AddorUpdateCollateral)}
            };
                Crashes.TrackError(ex, attributes);
            }
        }
        /// <summary>
        /// Asks for confirmation and then leaves for the login page; does nothing while a save or
        /// lookup is running.
        /// </summary>
        private async void LogoutClicked()
        {
            if (!IsLoading)
            {
                if (await Application.Current.MainPage.DisplayAlert(string.Empty, "Are you sure you want to logout?", "Yes", "No"))
                {
                    // An absolute navigation URI makes Prism replace the whole navigation stack,
                    // so the user cannot go back into this page after logging out.
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
            }
        }
        /// <summary>
        /// Copies the fields shared by all types from the loaded record. It expects CollateralItem
        /// and its DecrCollateralDetails to be set, as the first lines dereference them directly.
        /// </summary>
        private void SetCollateralInfo()
        {
            OwnerName = CollateralItem.DecrCollateralDetails.OwnerName;
            // Stored ids count from 1 and picker positions from 0, so ownership 1 becomes position
            // 0 (sole) and 2 becomes position 1 (partnership).
            OwnershipIndex = CollateralItem.DecrCollateralDetails.OwnerShip - 1;
            var value = CollateralItem.DecrCollateralDetails.Value;
            CollateralValue = Convert.ToString(CollateralItem.DecrCollateralDetails.Value);
            PartnershipDetails = CollateralItem.DecrCollateralDetails.PartnershipDetails;
            Remarks = CollateralItem.Remarks;
            var ownership = CollateralItem.DecrCollateralDetails.OwnerShipPercentage;
            Ownership = Convert.ToString(CollateralItem.DecrCollateralDetails.OwnerShipPercentage);
            OwnerOfPropertyindex = (int)CollateralItem.DecrCollateralDetails.OwnerOfProperty-1;
            PropertyBearingNumber = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails?.PropBearingNo;
            Measuring = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails?.Measuring;
            BoundedValues = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails?.Bounded;
            // Owner slots are filled only when the record carries property details with a
            // non-empty owner list.
            if (CollateralItem?.DecrCollateralDetails?.objCollateralPropertyDetails?.lstCollateralPropertyOwner is not null)
			{
				if (CollateralItem?.DecrCollateralDetails?.objCollateralPropertyDetails?.lstCollateralPropertyOwner?.Count > 0)
				{
					// Only the first three stored owners reach the form; any further entries are
					// ignored and would not be sent back on save.
					for (int i = 0; i < CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.lstCollateralPropertyOwner.Count; i++)
					{
						if (i == 0)
						{
							PropertyOwnerName1 = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.lstCollateralPropertyOwner[i].Name;
							PropertyOwnerAddress1 = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.lstCollateralPropertyOwner[i].Address;
							// A null share becomes an empty slot rather than the text "0", so the
							// partner checks ask for a share again.
							PropertyOwnerShare1 = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.lstCollateralPropertyOwner[i].Share is not null ? $"{CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.lstCollateralPropertyOwner[i].Share}" : string.Empty;
						}
						if (i == 1)
						{
							PropertyOwnerName2 = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.lstCollateralPropertyOwner[i].Name;
							PropertyOwnerAddress2 = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.lstCollateralPropertyOwner[i].Address;
							PropertyOwnerShare2 = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.lstCollateralPropertyOwner[i].Share is not null ? $"{CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.lstCollateralPropertyOwner[i].Share}" : string.Empty;

						}
						if (i == 2)
						{
							PropertyOwnerName3 = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.lstCollateralPropertyOwner[i].Name;
							PropertyOwnerAddress3 = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.lstCollateralPropertyOwner[i].Address;
							PropertyOwnerShare3 = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.lstCollateralPropertyOwner[i].Share is not null ? $"{CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.lstCollateralPropertyOwner[i].Share}" : string.Empty;
						}
					}

				}
			}
		}

        /// <summary>
        /// Copies the stored property details into the form. Picker ids are shifted down by one,
        /// and any exception, such as missing property details, is reported instead of thrown,
        /// leaving the remaining fields as they were.
        /// </summary>
        private void SetPropertyValues()
        {
            try
            {
                RegistrationDate = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.DateOfRegistration;
                // Stored status 1 becomes position 0; a stored 0 becomes -1, which shows no
                // selection and is sent back as 0.
                PropertyStatusIndex = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.PropertyStatus - 1;
                PropertyRefNo = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.ReferenceNo;
                var nofloors = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.NoOfUnits;
                NoOfFloors = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.NoOfUnits.ToString();
                PropertyArea = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.PropertyArea;
                ImpairmentIndex = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.ImpairmentReference - 1;
                var age = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.PropertyAge;
                PropertyAge = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.PropertyAge.ToString();
                RegisteredByIndex = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.PattaIssuingProperty - 1;
                CompletionStatusIndex = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.CompletionStatusId - 1;
                GovtValue = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.GovtValue;
                DistressedValuation = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.DistressedValuation;
                IsValuation = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.IsConsiderForValuation;
                East = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.East;
                West = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.West;
                North = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.North;
                South = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.South;
                StateIndex = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.StateId - 1;
                City = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.Town;
                Address = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.PropertyAddress;
                AddressLine1 = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.AddressLine1;
                Area = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.Area;
                // PostCode is checked for null, and a missing code leaves the pincode entry empty
                // rather than showing text.
                PINCode = (CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.PostCode == null ? string.Empty : CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.PostCode.ToString());
                LocationIndex = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.Location - 1;
                // Replaces the Remarks that SetCollateralInfo loaded from the top-level record
                // with the one kept in the details.
                Remarks = CollateralItem.DecrCollateralDetails.Remarks;
            }
            catch (Exception ex)
            {
                // Failure is written to the console and reported to App Center Crashes with this
                // method's name.
                Console.Write("Exception:SetPropertyValues");
                var attributes = new Dictionary<string, string>
            {
                {nameof(LeadCollateralCreationPageViewModel),
                    nameof(SetPropertyValues)}
            };
                Crashes.TrackError(ex, attributes);
            }
        }
        /// <summary>
        /// Copies the stored policy details into the insurance fields; the premium frequency id is
        /// shifted down by one, and a failure is reported rather than thrown.
        /// </summary>
        private void SetInsuranceValues()
        {
            try
            {
                ProviderName = CollateralItem.DecrCollateralDetails.objCollateralPolicyDetails.ProviderName;
                PolicyCertificate = CollateralItem.DecrCollateralDetails.objCollateralPolicyDetails.Policy_CertificateTitle;
                StartDate = CollateralItem.DecrCollateralDetails.objCollateralPolicyDetails.StartDate;
                EndDate = CollateralItem.DecrCollateralDetails.objCollateralPolicyDetails.EndDate;
                ReferenceNo = CollateralItem.DecrCollateralDetails.objCollateralPolicyDetails.ReferenceNo;
                BeneficiaryDtls = CollateralItem.DecrCollateralDetails.objCollateralPolicyDetails.BeneficiaryDetails;
                NomineeDtls = CollateralItem.DecrCollateralDetails.objCollateralPolicyDetails.NomineeDetails;
                PremiumAmount = CollateralItem.DecrCollateralDetails.objCollateralPolicyDetails.PremiumAmount;
                PremiumFrncyIndex = CollateralItem.DecrCollateralDetails.objCollateralPolicyDetails.PremiumFrequency - 1;
                CurrentValue = CollateralItem.DecrCollateralDetails.objCollateralPolicyDetails.CurrentValue;
                MatureValue = CollateralItem.DecrCollateralDetails.objCollateralPolicyDetails.MatureValue;
                NoOfUnits = CollateralItem.DecrCollateralDetails.objCollateralPolicyDetails.NoOfUnits;
                Remarks = CollateralItem.DecrCollateralDetails.Remarks;
            }
            catch (Exception ex)
            {
                Console.Write("Exception:SetInsuranceValues");
                var attributes = new Dictionary<string, string>
            {
                {nameof(LeadCollateralCreationPageViewModel),
                    nameof(SetInsuranceValues)}
            };
                Crashes.TrackError(ex, attributes);
            }
        }
        /// <summary>
        /// Copies only the guarantee group matching CategoryIndex, so CollateralTypeChanged sets
        /// that index first. Category 4 or -1 loads nothing.
        /// </summary>
        private void SetThirdPartyValues()
        {
            try
            {
                if (CategoryIndex == -1)
                    return;
                if (CategoryIndex == 0)
                {
                    BankGuarantee = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.BankGuarantee;
                    BankTypeIndex = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.BankTypeId - 1;
                    BankDtls = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.BankDetails;
                    ValidUpTo = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.ValidUpTo;
                    BankCurrency = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.BankGuarCurrency;
                    BankRate = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.BankGuarRate;
                    BankAmount = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.BankGuarAmount;
                    BankCollateral = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.BankGuarCollateralRefNo;
                    Remarks = CollateralItem.DecrCollateralDetails.Remarks;
                }
                else if (CategoryIndex == 1)
                {
                    PersonalProvider = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.PersonalGuarProviderName;
                    DirectorName = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.Director;
                    PersonalCurrency = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.PersonalGuarCurrency;
                    PersonalRate = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.PersonalGuarRate;
                    PersonalAmount = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.PersonalGuarAmount;
                    PersonalCollateral = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.PersonalCollateralRefNo;
                    Remarks = CollateralItem.DecrCollateralDetails.Remarks;
                }
                else if (CategoryIndex == 2)
                {
                    CorporateProvider = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.CorporateProviderName;
                    GuaranteeName = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.Guarantee;
                    CorporateCurrency = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.CorporateGuarCurrency;
                    CorporateRate = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.CorporateGuarRate;
                    CorporateAmount = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.CorporateGuarAmount;
                    CorporateCollateral = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.CorporateCollateralRefNo;
                    Remarks = CollateralItem.DecrCollateralDetails.Remarks;
                }
                else if (CategoryIndex == 3)
                {
                    GovProvider = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.GovtProviderName;
                    GovCurrency = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.GovtGuarCurrency;
                    GovRate = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.GovtGuarRate;
                    GovAmount = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.GovtGuarAmount;
                    GovCollateral = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.GovtCollateralRefNo;
                    Remarks = CollateralItem.DecrCollateralDetails.Remarks;
                }
            }
            catch (Exception ex)
            {
                Console.Write("Exception:SetThirdPartyValues");
                var attributes = new Dictionary<string, string>
            {
                {nameof(LeadCollateralCreationPageViewModel),
                    nameof(SetThirdPartyValues)}
            };
                Crashes.TrackError(ex, attributes);
            }
        }
        /// <summary>
        /// Copies the stored debtor details; the term id is shifted down by one for the picker.
        /// </summary>
        private void SetDebtorsValues()
        {
            try
            {
                Description = CollateralItem.DecrCollateralDetails.objCollateralDebtors.Description;
                TermIndex = CollateralItem.DecrCollateralDetails.objCollateralDebtors.Term - 1;
                SubmissionDate = CollateralItem.DecrCollateralDetails.objCollateralDebtors.DateOfSubmission;
                DueDate = CollateralItem.DecrCollateralDetails.objCollateralDebtors.NextDueDate;
                CollateralRefNo = CollateralItem.DecrCollateralDetails.objCollateralDebtors.CollateralRefNo;
                Remarks = CollateralItem.DecrCollateralDetails.Remarks;
            }
            catch (Exception ex)
            {
                Console.Write("Exception:SetDebtorsValues");
                var attributes = new Dictionary<string, string>
            {
                {nameof(LeadCollateralCreationPageViewModel),
                    nameof(SetDebtorsValues)}
            };
                Crashes.TrackError(ex, attributes);
            }
        }
        /// <summary>
        /// Copies the stored PMME details; the type id is shifted down by one for the picker.
        /// </summary>
        private void SetPMMEValues()
        {
            try
            {
                PCollateralRefNo = CollateralItem.DecrCollateralDetails.objCollateralPMME.CollateralRefNo;
                PurchaseDate = CollateralItem.DecrCollateralDetails.objCollateralPMME.PurchaseDate;
                SerialNo = CollateralItem.DecrCollateralDetails.objCollateralPMME.SerialNumber;
                Quantity = CollateralItem.DecrCollateralDetails.objCollateralPMME.Quantity;
                TypeIndex = CollateralItem.DecrCollateralDetails.objCollateralPMME.Type - 1;
                PDescription = CollateralItem.DecrCollateralDetails.objCollateralPMME.Description;
                Remarks = CollateralItem.DecrCollateralDetails.Remarks;
            }
            catch (Exception ex)
            {
                Console.Write("Exception:SetPMMEValues");
                var attributes = new Dictionary<string, string>
            {
                {nameof(LeadCollateralCreationPageViewModel),
                    nameof(SetPMMEValues)}
            };
                Crashes.TrackError(ex, attributes);
            }
        }
        /// <summary>
        /// Copies the stored mutual fund details into the M-prefixed properties.
        /// </summary>
        private void SetMutualFundsValues()
        {
            try
            {
                IssuedBy = CollateralItem.DecrCollateralDetails.objCollateralMutualFunds.IssuedBy;
                FundName = CollateralItem.DecrCollateralDetails.objCollateralMutualFunds.MutualFundName;
                CIFNO = CollateralItem.DecrCollateralDetails.objCollateralMutualFunds.CIFNumber;
                MCollateralRefNo = CollateralItem.DecrCollateralDetails.objCollateralMutualFunds.CollateralRefNo;
                FolioNo = CollateralItem.DecrCollateralDetails.objCollateralMutualFunds.FolioNo;
                ISINNumber = CollateralItem.DecrCollateralDetails.objCollateralMutualFunds.ISINNumber;
                MNumOfUnits = CollateralItem.DecrCollateralDetails.objCollateralMutualFunds.NoOfUnits;
                MMatureVal = CollateralItem.DecrCollateralDetails.objCollateralMutualFunds.MatureValue;
                MTotalVal = CollateralItem.DecrCollateralDetails.objCollateralMutualFunds.TotalValue;
                Remarks = CollateralItem.DecrCollateralDetails.Remarks;
            }
            catch (Exception ex)
            {
                Console.Write("Exception:SetMutualFundsValues");
                var attributes = new Dictionary<string, string>
            {
                {nameof(LeadCollateralCreationPageViewModel),
                    nameof(SetMutualFundsValues)}
            };
                Crashes.TrackError(ex, attributes);
            }
        }
        /// <summary>
        /// Copies the stored FD details into the FD-prefixed properties.
        /// </summary>
        private void SetFDValues()
        {
            try
            {
                FDCollateralRefNo = CollateralItem.DecrCollateralDetails.objCollateralFD.CollateralRefNo;
                FDCIFNO = CollateralItem.DecrCollateralDetails.objCollateralFD.CIFNumber;
                CustomerName = CollateralItem.DecrCollateralDetails.objCollateralFD.CustomerName;
                FDCurrency = CollateralItem.DecrCollateralDetails.objCollateralFD.Currency;
                AccExpiryDate = CollateralItem.DecrCollateralDetails.objCollateralFD.AccountExpiryDate;
                FDBalance = CollateralItem.DecrCollateralDetails.objCollateralFD.Balance;
                FDRate = CollateralItem.DecrCollateralDetails.objCollateralFD.Rate;
                FDAccNumber = CollateralItem.DecrCollateralDetails.objCollateralFD.AccountNumber;
                FDAvailBal = CollateralItem.DecrCollateralDetails.objCollateralFD.AvailableBalanceForUtilisation;
                Remarks = CollateralItem.DecrCollateralDetails.Remarks;
            }
            catch (Exception ex)
            {
                Console.Write("Exception:SetFDValues");
                var attributes = new Dictionary<string, string>
            {
                {nameof(LeadCollateralCreationPageViewModel),
                    nameof(SetFDValues)}
            };
                Crashes.TrackError(ex, attributes);
            }
        }
        /// <summary>
        /// Copies the stored bond details into the Bonds-prefixed properties.
        /// </summary>
        private void SetBondsValues()
        {
            try
            {
                BondsCollateralRefNo = CollateralItem.DecrCollateralDetails.objCollateralBonds.CollateralRefNo;
                BondsCIFNO = CollateralItem.DecrCollateralDetails.objCollateralBonds.CIFNumber;
                BondsNoOfUnits = CollateralItem.DecrCollateralDetails.objCollateralBonds.NumberOfUnits;
                BondsValue = CollateralItem.DecrCollateralDetails.objCollateralBonds.Value;
                Remarks = CollateralItem.DecrCollateralDetails.Remarks;
            }
            catch (Exception ex)
            {
                Console.Write("Exception:SetBondsValues");
                var attributes = new Dictionary<string, string>
            {
                {nameof(LeadCollateralCreationPageViewModel),
                    nameof(SetBondsValues)}
            };
                Crashes.TrackError(ex, attributes);
            }
        }
        /// <summary>
        /// Copies the stored share details into the share properties.
        /// </summary>
        private void SetSharesValues()
        {
            try
            {
                SharesCompanyName = CollateralItem.DecrCollateralDetails.objCollateralShares.Company;
                ShareEquity = CollateralItem.DecrCollateralDetails.objCollateralShares.Equity;
                ShareCurrPrice = CollateralItem.DecrCollateralDetails.objCollateralShares.CurrentPrice;
                FaceValue = CollateralItem.DecrCollateralDetails.objCollateralShares.FaceValue;
                MarketPrice = CollateralItem.DecrCollateralDetails.objCollateralShares.MarketPrice;
                ShareChange = CollateralItem.DecrCollateralDetails.objCollateralShares.ChangePercentage;
                Volume = CollateralItem.DecrCollateralDetails.objCollateralShares.Volume;
                ShareCollateralRefNo = CollateralItem.DecrCollateralDetails.objCollateralShares.CollateralRefNo;
                Remarks = CollateralItem.DecrCollateralDetails.Remarks;
            }
            catch (Exception ex)
            {
                Console.Write("Exception:SetSharesValues");
                var attributes = new Dictionary<string, string>
            {
                {nameof(LeadCollateralCreationPageViewModel),
                    nameof(SetSharesValues)}
            };
                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Fills City and the state picker from the pincode once six characters are entered.
        /// </summary>
        async void PinCodeValueChanged()
        {
            try
            {
                // Skipped while a save or another lookup is running, and for any length other than
                // six.
                if (PINCode.Length == 6 && !IsLoading)
                {
                    IsLoading = true;
                    try
                    {
                        // Convert.ToInt32 throws on non-digit text; the inner catch reports it,
                        // and IsLoading is still cleared below.
                        var AreasJSON = await CRMCalls.GetCustomerAddressByPinCode(Convert.ToInt32(PINCode));
                        if (AreasJSON != null)
                        {
                            var lstAreas = JsonConvert.DeserializeObject<List<Area>>(AreasJSON);
                            if (lstAreas != null && lstAreas.Count > 0)
                            {
                                // Only the first returned area is used: its town fills City and
                                // its state name picks the state position by case-insensitive
                                // match. No match gives -1, which clears the state picker.
                                City = lstAreas.FirstOrDefault().Town;
                                StateIndex = States.FindIndex(x => x.Equals(lstAreas.FirstOrDefault().State, StringComparison.OrdinalIgnoreCase));
                            }
                            else
                            {
                                // An empty list clears City and the state picker after the alert;
                                // a null response changes nothing.
                                await Application.Current.MainPage.DisplayAlert(string.Empty, "No address found for given pincode", "Ok");
                                City = "";
                                StateIndex = -1;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        var attributes = new Dictionary<string, string>
            {
                {nameof(LeadCollateralCreationPageViewModel),
                    "APIPinCodeValueChanged"}
            };
                        Crashes.TrackError(ex, attributes);
                    }
                    // Cleared after the inner try and catch, so a failed lookup does not leave the
                    // page blocked.
                    IsLoading = false;
                }
            }
            catch (Exception ex)
            {
                // Outer catch for anything outside the lookup itself, such as a null PINCode,
                // reported under this method's name.
                var attributes = new Dictionary<string, string>
            {
                {nameof(LeadCollateralCreationPageViewModel),
                    nameof(PinCodeValueChanged)}
            };
                Crashes.TrackError(ex, attributes);
            }
        }
        #endregion
    }
}
