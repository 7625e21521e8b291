/*
 * Backs a lead-creation form. It fills picker lists from the login model, from enums and from CRM
 * service calls, and keeps each picker's chosen position in an index property where -1 means
 * nothing is chosen. On submit it turns those positions back into ids and posts a new or edited
 * lead. Picker changes run through commands that load dependent lists in a chain: branch loads
 * owners, centers and dealers; product loads loan types and schemes; loan type filters segments
 * and product categories; segment loads sub-segments; scheme decides whether the holiday cycle
 * shows. OnNavigatingTo fills the form from a customer, an existing lead, an enquiry or a
 * search-page pick, and several handlers share IsLoading as a busy flag that makes them skip their
 * work while it is set.
 */
using CRMApp.Interfaces;
using CRMApp.Models;
using CRMApp.Models.Centers;
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using CRMApp.Views;
using CRMApp.Views.CRM;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Geolocator;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels.CRM
{
    /// <summary>
    /// Implements Prism's navigation callbacks, but only OnNavigatingTo does work: it reads the
    /// parameters passed in before the page appears.
    /// </summary>
    public class LeadCreationPageViewModel : BindableBase,
                                             INavigationAware,
                                             INavigatedAware,
                                             INavigatingAware
    {
        #region PRISM
        /// <summary>
        /// Used for every page change made here: the picker search page, the borrowers list after a
        /// save, and the login page on logout.
        /// </summary>
        readonly INavigationService _navigationService;
        #endregion

        #region Booleans
        /// <summary>
        /// Set to true together with ErrorMessage by DisplayError, so a failed check shows one line
        /// naming the first missing field.
        /// </summary>
        private bool _errorVisible;
        public bool ErrorVisible
        {
            get { return _errorVisible; }
            set { SetProperty(ref _errorVisible, value); }
        }

        private string _errorMessage;
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { SetProperty(ref _errorMessage, value); }
        }
        #endregion
        #region Lists

        /// <summary>
        /// Loan type names for the chosen product, in loanTypes order, so LoanTypeIndex maps back
        /// to an id through loanTypes.ElementAt(LoanTypeIndex).Key.
        /// </summary>
        public List<string> LoanTypesSource
        {
            get { return _loanTypes; }
            set { SetProperty(ref _loanTypes, value); }
        }
        /// <summary>
        /// Scheme names in schemeTypes order. When this list is empty, GotoBorrowerCreationPage
        /// does not require a scheme.
        /// </summary>
        public List<string> SchemeTypesSource
        {
            get { return _schemeTypesSource; }
            set { SetProperty(ref _schemeTypesSource, value); }
        }
        /// <summary>
        /// Built in BranchChanged from the LeadOwners dictionary, so LeadOwnerIndex maps to an
        /// owner id through LeadOwners.ElementAt.
        /// </summary>
        public List<string> LeadOwnerNames
        {
            get { return _leadOwner; }
            set { SetProperty(ref _leadOwner, value); }
        }
        /// <summary>
        /// Role names in AppConstants.loginModel.CompanyRoles order, which lets BranchIndex index
        /// CompanyRoles directly to get the CompanyRoleId sent to the service calls.
        /// </summary>
        public List<string> BranchNames { get; set; }
        /// <summary>
        /// Filled once in the constructor from the products dictionary. It stays null when no
        /// LoanTypes description matches an organization product.
        /// </summary>
        public List<string> ProductTypes { get; set; }
        public List<string> LoanCategories { get; set; }
        /// <summary>
        /// Replaced as a whole rather than edited in place everywhere in this class. The lead
        /// source pickers and leadSources stay in step only because each replacement is built from
        /// leadSources right after that dictionary changes.
        /// </summary>
        public ObservableCollection<string> SourceTypes
        {
            get { return _sourceTypes; }
            set { SetProperty(ref _sourceTypes, value); }
        }
        /// <summary>
        /// Condition status names from LeadConditionStatus, in leadStatus order, so LeadStatusIndex
        /// maps to ConditionStatusId.
        /// </summary>
        public List<string> Statuses { get; set; }
        public List<string> SourceNamesSource
        {
            get { return _sourceNames; }
            set { SetProperty(ref _sourceNames, value); }
        }
        public List<string> LoanSegments
        {
            get { return _loanSegments; }
            set { SetProperty(ref _loanSegments, value); }
        }
        #endregion

        #region Strings
        /// <summary>
        /// Held as text from the entry field and parsed with decimal.Parse only at submit, where it
        /// must be greater than zero.
        /// </summary>
        public string LoanAmount
        {
            get { return _loanAmt; }
            set { SetProperty(ref _loanAmt, value); }
        }
        /// <summary>
        /// Loan tenure in months, held as text. At submit int.Parse must succeed and the value must
        /// lie between 1 and 450.
        /// </summary>
        public string Tenure
        {
            get { return _tenure; }
            set { SetProperty(ref _tenure, value); }
        }
        #endregion

        #region DateTime
        /// <summary>
        /// Defaults to the moment the view model was created. For an existing lead or an enquiry it
        /// is replaced by the stored follow-up date.
        /// </summary>
        public DateTime FollowupDate
        {
            get { return _followupDate; }
            set { SetProperty(ref _followupDate, value); }
        }
        #endregion

        #region Integers

        /// <summary>
        /// Position in BranchNames and therefore in CompanyRoles. Many calls read
        /// CompanyRoles[BranchIndex].CompanyRoleId, which throws while the index is -1, so the
        /// source and product handlers refuse to run until a branch is chosen.
        /// </summary>
        public int BranchIndex
        {
            get { return _branchIndex; }
            set { SetProperty(ref _branchIndex, value); }
        }
        public int ProductTypeIndex
        {
            get { return _productTypeIndex; }
            set { SetProperty(ref _productTypeIndex, value); }
        }
        public int SchemeIndex
        {
            get { return _schemeIndex; }
            set { SetProperty(ref _schemeIndex, value); }
        }
        public int LoanTypeIndex
        {
            get { return _loanTypeIndex; }
            set { SetProperty(ref _loanTypeIndex, value); }
        }
        public int LoanCategoryIndex
        {
            get { return _loanCategoryIndex; }
            set { SetProperty(ref _loanCategoryIndex, value); }
        }
        public int LeadOwnerIndex
        {
            get { return _leadOwnerIndex; }
            set { SetProperty(ref _leadOwnerIndex, value); }
        }
        /// <summary>
        /// Starts at 0, not -1, because its backing field has no initializer, so the first status
        /// is chosen until the user or a loaded lead picks another.
        /// </summary>
        public int LeadStatusIndex
        {
            get { return _leadStatusIndex; }
            set { SetProperty(ref _leadStatusIndex, value); }
        }
        public int LoanSegmentIndex
        {
            get { return _loanSegmentIndex; }
            set { SetProperty(ref _loanSegmentIndex, value); }
        }
        /// <summary>
        /// Position in SourceTypes and in leadSources. Both are rebuilt together, which keeps this
        /// index pointing at the same entry in each.
        /// </summary>
        public int SourceTypeIndex
        {
            get { return _sourceTypeIndex; }
            set { SetProperty(ref _sourceTypeIndex, value); }
        }
        public int SourceNameIndex
        {
            get { return _sourceNameIndex; }
            set { SetProperty(ref _sourceNameIndex, value); }
        }
        #endregion

        #region Bindings
        /// <summary>
        /// Busy flag shared by several handlers. A handler that finds it set skips its loading, so
        /// a second picker change made while a request is in flight has no effect on the lists.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }
        #endregion

        #region Min Date
        /// <summary>
        /// Captured once when the view model is built. Unlike Mindate, it does not move forward
        /// with the clock.
        /// </summary>
        public DateTime minFolowUpDate
        {
            get { return _minFolowUpDate; }
            set { SetProperty(ref _minFolowUpDate, value); }
        }
        #endregion

        #region Commands 
        /// <summary>
        /// Assigned in the constructor. The parameterless handlers are wrapped with Xamarin.Forms
        /// Command, which ignores any command parameter the view passes.
        /// </summary>
        public ICommand ProductTypeChangedCommand { get; set; }
        public ICommand SourceTypeChangedCommand { get; set; }
        public ICommand LoanTypeChangedCommand { get; set; }

        public ICommand NextCommand { get; set; }
        public ICommand TapSearchCommand { get; set; }
        public ICommand TapLogoutCommand { get; set; }
        public ICommand TapSettingsCommand { get; set; }
        public ICommand BranchTypeChanged { get; set; }
        public ICommand SearchBranchCommand { get; set; }
        public ICommand SearchCenterCommand { get; set; }
        public ICommand SearchLeadSourceCommand { get; set; }
        public ICommand SearchLeadSourceNameCommand { get; set; }
        public ICommand SearchDealerNameCommand { get; set; }
        public ICommand SchemeIndexChangedCommand { get; set; }
        public ICommand LoanSegmentChangedCommand { get; set; }

        #endregion

        #region Models
        /// <summary>
        /// Segments for the chosen loan type. LoanSegments is projected from this list in the same
        /// order, so LoanSegmentIndex indexes both and gives LoanSegmentId at submit.
        /// </summary>
        List<LoanSegmentVM> segmentModel = new List<LoanSegmentVM>();
        #endregion

        #region Tags
        /// <summary>
        /// Tag names read at submit. Each name becomes an id by matching it against the Name of an
        /// entry in lstTags.
        /// </summary>
        public List<string> tags = new List<string>();
        /// <summary>
        /// All tags returned by GetLeadTags. Tags is built from it, and at submit it supplies the
        /// name-to-id lookup.
        /// </summary>
        List<Tagging> lstTags = new List<Tagging>();
        /// <summary>
        /// Rebuilt from tags at submit whenever lstTags has entries, then sent as LeadTags.
        /// </summary>
        List<int> lstTaggindIds = new List<int>();
        /// <summary>
        /// Filled from an existing lead's taggings in OnNavigatingTo, before the "Hi" message is
        /// sent through MessagingCenter.
        /// </summary>
        public List<string> tagsselected = new List<string>();
        #endregion

        #region Properties
        bool _isLoading;
        /// <summary>
        /// Set from the IsFromEnquiry parameter and passed on unchanged to the borrowers list page.
        /// </summary>
        bool isfromenquiry = false;
        string _title;
        /// <summary>
        /// Stays -1 unless a LeadStatus parameter arrives. It is only forwarded to the next page
        /// and is not used to pick a status here.
        /// </summary>
        int LeadStatusId = -1;
        string _tenure;
        /// <summary>
        /// Id of the scheme whose holiday setting was last queried, in SchemeIndexChanged or in the
        /// existing-lead fill.
        /// </summary>
        int schemeid;
        /// <summary>
        /// Sent as LeadDetailId when saving. It is 0 for a new lead and the stored id when the form
        /// was opened with LeadDetails, so the same save call serves both cases.
        /// </summary>
        int check;
        List<string> _loanTypes = new List<string>();
        List<string> _schemeTypesSource = new List<string>();
        public List<string> _leadOwner = new List<string>();
        ObservableCollection<string> _sourceTypes = new ObservableCollection<string>();
        List<string> _sourceNames = new List<string>();
        List<string> _loanSegments = new List<string>();
        string _loanAmt = string.Empty;
        DateTime _followupDate = System.DateTime.Now;
        int _branchIndex = -1;
        int _productTypeIndex = -1;
        int _schemeIndex = -1;
        int _loanTypeIndex = -1;
        int _loanCategoryIndex = -1;
        int _leadOwnerIndex = -1;
        /// <summary>
        /// Has no initializer, unlike the other index fields, so its value is 0 rather than -1.
        /// </summary>
        int _leadStatusIndex;
        int _loanSegmentIndex = -1;
        int _sourceTypeIndex = -1;
        int _sourceNameIndex = -1;
        DateTime _minFolowUpDate = System.DateTime.Now;
        /// <summary>
        /// Scheme models from the last scheme request. schemeTypes is made from them keyed by
        /// SchemeId.
        /// </summary>
        public List<SchemeModel> schemeemodel = new List<SchemeModel>();
        public List<string> _centers = new List<string>();
        /// <summary>
        /// Centre id to name for the chosen branch. Centers is projected from it, and CenterIndex
        /// maps back to CentreId with ElementAt at submit.
        /// </summary>
        Dictionary<int, string> lstcenters = new Dictionary<int, string>();
        private int _centerIndex = -1;
        private List<string> _DealerNamesSource = new List<string>();
        private int _DealerNameIndex = -1;
        /// <summary>
        /// Dealers for the chosen branch. At submit the chosen dealer is found again by matching
        /// ContactName against DealerNamesSource[DealerNameIndex].
        /// </summary>
        public List<DealerModel> lstdealers = new List<DealerModel>();
        public List<string> Centers
        {
            get { return _centers; }
            set { SetProperty(ref _centers, value); }
        }
        public int CenterIndex
        {
            get { return _centerIndex; }
            set { SetProperty(ref _centerIndex, value); }
        }
        /// <summary>
        /// Names from the Days enum. At submit, HolidayCycleDayIndex, the picker position, is sent
        /// as the restricted day, or -1 when no day is picked.
        /// </summary>
        private List<string> _HolidayCycleDays = new List<string>();
        private int _HolidayCycleDayIndex = -1;
        private bool _DealerElementVisible;

        private List<string> _tags = new List<string>();
        private int _LoanSubSegmentIndex = -1;
        private int _ProductCategoryIndex = -1;
        private int _LoanPurposesIndex = -1;
        private List<string> _LoanSubSegments = new List<string>();
        private List<string> _ProductCategories = new List<string>();

        private List<string> _LoanPurposes = new List<string>();

        /// <summary>
        /// Sub-segments for the chosen segment. LoanSubSegmentIndex indexes this list directly at
        /// submit, so its order has to match LoanSubSegments.
        /// </summary>
        private List<LoanSubSegment> lstLoanSubsegments = new List<LoanSubSegment>();
        /// <summary>
        /// Every product category for the organization. LoanTypeChanged and the submit step both
        /// filter it by loan type, so ProductCategoryIndex points into the filtered sequence rather
        /// than into this full list.
        /// </summary>
        private List<ProductCategory> lstProductCategories = new List<ProductCategory>();
        private string _loanPurpose;
        /// <summary>
        /// Purposes of loan for the organization. LoanPurposesIndex indexes it directly to get
        /// PurposeOfLoanId at submit.
        /// </summary>
        private List<PurposeOfLoan> lstPurposeOfLoans = new List<PurposeOfLoan>();
        private bool _IsHolidayCycleVisible;
        private bool _IsLoanSubSegmentsVisible;
        private DateTime _Mindate;
        /// <summary>
        /// Replaced by each loan-types-by-product response. It carries both lstLoanTypes and the
        /// lstSegments that LoanTypeChanged filters.
        /// </summary>
        LeadBasicDetailsVM leadBasicDtls = new LeadBasicDetailsVM();
        private string _comfortableEMI;

        /// <summary>
        /// Each dictionary maps an id to the text shown in one picker. The visible list is built
        /// with Select over the dictionary, and ElementAt(index).Key later reads the id at the same
        /// position, so a dictionary must not change between building its list and reading the
        /// chosen index.
        /// </summary>
        Dictionary<int, string> LoanCats = new Dictionary<int, string>();
        Dictionary<int, string> leadSources = new Dictionary<int, string>();
        Dictionary<int, string> leadStatus = new Dictionary<int, string>();
        Dictionary<int, string> loanTypes = new Dictionary<int, string>();
        Dictionary<int, string> schemeTypes = new Dictionary<int, string>();
        Dictionary<int, string> SourceNames = new Dictionary<int, string>();
        Dictionary<int, string> products = new Dictionary<int, string>();
        Dictionary<int, string> LeadOwners = new Dictionary<int, string>();
        Dictionary<int, string> loansegments = new Dictionary<int, string>();
        /// <summary>
        /// Days enum value to enum name, built in the constructor.
        /// </summary>
        Dictionary<int, string> dictDays = new Dictionary<int, string>();

        public string LoanPurpose
        {
            get { return _loanPurpose; }
            set { SetProperty(ref _loanPurpose, value); }
        }
        public List<string> DealerNamesSource
        {
            get { return _DealerNamesSource; }
            set { SetProperty(ref _DealerNamesSource, value); }
        }
        public int DealerNameIndex
        {
            get { return _DealerNameIndex; }
            set { SetProperty(ref _DealerNameIndex, value); }
        }
        public bool DealerElementVisible
        {
            get { return _DealerElementVisible; }
            set { SetProperty(ref _DealerElementVisible, value); }
        }
        public List<string> HolidayCycleDays
        {
            get { return _HolidayCycleDays; }
            set { SetProperty(ref _HolidayCycleDays, value); }
        }

        public int HolidayCycleDayIndex
        {
            get { return _HolidayCycleDayIndex; }
            set { SetProperty(ref _HolidayCycleDayIndex, value); }
        }

        public bool IsHolidayCycleVisible
        {
            get { return _IsHolidayCycleVisible; }
            set { SetProperty(ref _IsHolidayCycleVisible, value); }
        }
        public List<string> Tags
        {
            get { return _tags; }
            set { SetProperty(ref _tags, value); }
        }
        public int LoanSubSegmentIndex
        {
            get { return _LoanSubSegmentIndex; }
            set { SetProperty(ref _LoanSubSegmentIndex, value); }
        }
        public int ProductCategoryIndex
        {
            get { return _ProductCategoryIndex; }
            set { SetProperty(ref _ProductCategoryIndex, value); }
        }
        public int LoanPurposesIndex
        {
            get { return _LoanPurposesIndex; }
            set { SetProperty(ref _LoanPurposesIndex, value); }
        }
        public List<string> LoanSubSegments
        {
            get { return _LoanSubSegments; }
            set { SetProperty(ref _LoanSubSegments, value); }
        }
        public List<string> ProductCategories
        {
            get { return _ProductCategories; }
            set { SetProperty(ref _ProductCategories, value); }
        }
        public List<string> LoanPurposes
        {
            get { return _LoanPurposes; }
            set { SetProperty(ref _LoanPurposes, value); }
        }
        public bool IsLoanSubSegmentsVisible
        {
            get { return _IsLoanSubSegmentsVisible; }
            set { SetProperty(ref _IsLoanSubSegmentsVisible, value); }
        }

        /// <summary>
        /// Every read stores DateTime.Today in the backing field and returns it, so the bound
        /// minimum is always the current date whatever was set before.
        /// </summary>
        public DateTime Mindate
        {
            get { return _Mindate = DateTime.Today; }
            set { SetProperty(ref _Mindate, value); }
        }

        public string ComfortableEMI
        {
            get { return _comfortableEMI; }
            set { SetProperty(ref _comfortableEMI, value); }
        }

        #endregion

        /// <summary>
        /// Builds the static picker lists and the commands, then starts the service-backed loads.
        /// GetVendorsLeadSource, GetProductCategories and GetPurposeofLoans are async void: the
        /// constructor returns as soon as each reaches its first await, and their lists fill in
        /// later.
        /// </summary>
        public LeadCreationPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Create Lead";
            ErrorMessage = "";
            try
            {
                // Project role names and product names from the login model; this throws if
                // loginModel or its lists are null, which skips everything after it in the try,
                // including the command assignments.
                BranchNames = CRMApp.UtilityComponents.AppConstants.loginModel.CompanyRoles.Select(a => a.RoleName).ToList();
                List<string> currentloanproducts = new List<string>();
                currentloanproducts = CRMApp.UtilityComponents.AppConstants.loginModel.OrganizationProducts.Select(a => a.ProductName).ToList();
                // Keeps only the LoanTypes values whose description is one of the organization's
                // product names, keyed by the enum's integer value. For example, if two of three
                // descriptions appear in OrganizationProducts, products gets those two entries in
                // enum order.
                foreach (var item in Enum.GetValues(typeof(LoanTypes)))
                {
                    if (currentloanproducts.Contains(AppConstants.GetEnumDescription((LoanTypes)item).ToString()))
                    {
                        products.Add((int)item, AppConstants.GetEnumDescription((LoanTypes)item).ToString());
                    }
                }
                // With no match ProductTypes is never assigned and stays null, which leaves the
                // product picker without items.
                if (products.Count > 0)
                {
                    ProductTypes = products.Select(a => a.Value).ToList();
                }

                // Every LoanCategory value is offered, keyed by its integer value, so
                // LoanCategoryIndex maps to LoanCategoryId through LoanCats.
                foreach (var item in Enum.GetValues(typeof(LoanCategory)))
                {
                    LoanCats.Add((int)item, AppConstants.GetEnumDescription((LoanCategory)item).ToString());
                }
                LoanCategories = LoanCats.Select(a => a.Value).ToList();

                foreach (var item in Enum.GetValues(typeof(Days)))
                {
                    dictDays.Add((int)item, item.ToString());
                }
                HolidayCycleDays = dictDays.Select(a => a.Value).ToList();
                // Status texts come from each value's description, while leadStatus keeps the
                // integer value as the ConditionStatusId sent at submit.
                foreach (var item in Enum.GetValues(typeof(LeadConditionStatus)))
                {
                    leadStatus.Add((int)item, AppConstants.GetEnumDescription((LeadConditionStatus)item).ToString());
                }
                Statuses = leadStatus.Select(a => a.Value).ToList();
               

                // Commands are created only after the lists above succeed; an exception earlier in
                // the try leaves these properties null.
                ProductTypeChangedCommand = new Command(ProductTypeChanged);
                LoanTypeChangedCommand = new Command(LoanTypeChanged);
                SourceTypeChangedCommand = new Command(SourceTypeChanged);
                NextCommand = new Command(GotoBorrowerCreationPage);
                TapSearchCommand = new Command(gotoSearchPage);
                TapLogoutCommand = new Command(LogOut);
                TapSettingsCommand = new Command(gotoPrintPage);
                BranchTypeChanged = new Command(BranchChanged);
                SearchBranchCommand = new Command(SearhBranchPicker);
                SearchCenterCommand = new Command(SearchCenter);
                SearchLeadSourceCommand = new Command(SearchLeadSource);
                SearchLeadSourceNameCommand = new Command(SearchLeadSourceName);
                SearchDealerNameCommand = new Command(SearchDealerName);
                SchemeIndexChangedCommand = new Command(SchemeIndexChanged);


                // Runs synchronously up to its first await and then returns, so the lead sources
                // arrive after construction has finished.
                GetVendorsLeadSource();

                LoanSegmentChangedCommand = new Command(LoanSegmentChanged);
                // Both loads start without waiting for each other or for the vendor sources, and
                // each replaces its own list when its response arrives.
                GetProductCategories();
                GetPurposeofLoans();
            }
            catch (Exception ex)
            {
                // The error is reported to App Center with an attribute keyed by this class name,
                // and construction finishes with whatever lists were built.
                Dictionary<string, string> attributes = new Dictionary<string, string>
                {
                    {nameof(LeadCreationPageViewModel), "GetLeadOwners" }
                };
                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Opens PickerSearchPage with the current dealer names and a DealerName flag. The chosen
        /// position comes back through OnNavigatingTo under PickerResult, and navigation errors are
        /// swallowed.
        /// </summary>
        private async void SearchDealerName(object obj)
        {
            try
            {
                var param = new NavigationParameters
                {
                    {"IsPickerSearch",DealerNamesSource },
                    {"DealerName",true }
                };

                await _navigationService.NavigateAsync("PickerSearchPage", param);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Same flow for lead source names, flagged LeadSourceName, so the returned position sets
        /// SourceNameIndex.
        /// </summary>
        private async void SearchLeadSourceName(object obj)
        {
            try
            {
                var param = new NavigationParameters
                {
                    {"IsPickerSearch",SourceNamesSource },
                    {"LeadSourceName",true }
                };

                await _navigationService.NavigateAsync("PickerSearchPage", param);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// SourceTypes is copied to a List before being passed; the null-conditional passes null if
        /// the collection is missing.
        /// </summary>
        private async void SearchLeadSource(object obj)
        {
            try
            {
                var param = new NavigationParameters
                {
                    {"IsPickerSearch",SourceTypes?.ToList() },
                    {"LeadSource",true }
                };

                await _navigationService.NavigateAsync("PickerSearchPage", param);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Loads lead sources from the vendor service and falls back to the LeadSource enum when
        /// that yields nothing.
        /// </summary>
        private async void GetVendorsLeadSource()
        {
            try
            {
                try
                {
                    JObject VendorsResponse = JObject.Parse(await CRMCalls.GetVendorsLeadSource());
                    // The response object is read as id-to-name pairs, so each property name is
                    // parsed as an int key.
                    leadSources = JsonConvert.DeserializeObject<Dictionary<int, string>>(VendorsResponse.ToString());
                    SourceTypes = new ObservableCollection<string>(leadSources.Select(a => a.Value));
                }
                catch (Exception vendorEx)
                {
                    // On any failure both the dictionary and the collection are emptied, so the
                    // enum fallback below always runs.
                    Crashes.TrackError(vendorEx);
                    leadSources = new Dictionary<int, string>();
                    SourceTypes = new ObservableCollection<string>();
                }

                // Covers both a failed call and a successful call that returned no sources.
                if (SourceTypes.Count == 0)
                {
                    List<string> currentloanproducts = new List<string>();

                    currentloanproducts = AppConstants.loginModel.OrganizationProducts.Select(a => a.ProductName).ToList();
                    foreach (var item in Enum.GetValues(typeof(LeadSource)))
                    {
                        leadSources.Add((int)item, AppConstants.GetEnumDescription((LeadSource)item).ToString());
                    }
                    // Removes the entries keyed 10 and 6 when the organization lacks the matching
                    // product. Remove returns false without throwing when the key is not present.
                    if (!currentloanproducts.Contains(AppConstants.GetEnumDescription(LoanTypes.GoldLoan).ToString()))
                    {
                        leadSources.Remove(10);
                    }
                    if (!currentloanproducts.Contains("BSP"))
                    {
                        leadSources.Remove(6);
                    }
                    SourceTypes = new ObservableCollection<string>(leadSources.Select(a => a.Value));
                }

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Passes the centre names of the current branch; the returned position sets CenterIndex.
        /// </summary>
        private async void SearchCenter(object obj)
        {
            try
            {
                var param = new NavigationParameters
                {
                    {"IsPickerSearch",Centers },
                    {"CenterPicker",true }
                };

                await _navigationService.NavigateAsync("PickerSearchPage", param);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Passes BranchNames; the returned position sets BranchIndex.
        /// </summary>
        private async void SearhBranchPicker(object obj)
        {
            try
            {
                var param = new NavigationParameters
                {
                    {"IsPickerSearch",BranchNames },
                    {"BranchPicker",true }
                };

                await _navigationService.NavigateAsync("PickerSearchPage", param);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Refilters segments and product categories for the chosen loan type and preselects a
        /// segment when one can be inferred.
        /// </summary>
        void LoanTypeChanged()
        {
            // With no loan type, the segment picker is emptied and cleared so an old segment
            // cannot be submitted.
            if (LoanTypeIndex == -1)
            {
                LoanSegments = new List<string>();
                LoanSegmentIndex = -1;
                return;
            }
            try
            {
                // Only segments whose LoanStateId equals the chosen loan type's key are kept. For
                // example, loan type key 3 keeps just the segments with LoanStateId 3.
                segmentModel = leadBasicDtls.lstSegments.Where(x => x.LoanStateId == loanTypes.ElementAt(LoanTypeIndex).Key).ToList();
                // Uses the same loan type filter as the submit step, so ProductCategoryIndex means
                // the same entry in both places.
                ProductCategories = lstProductCategories.Where(i => (int)i.LoanType == loanTypes.ElementAt(LoanTypeIndex).Key).Select(a => a.Productcategory).ToList();
                LoanSegments = segmentModel.Select(a => a.SubLoanType).ToList();
                if (LoanSegments != null)
                {
                    // An existing lead wins over an enquiry, and a single available segment is
                    // chosen automatically only when neither is present.
                    if (LeadDetails != null)
                    {
                        // If no segment has the lead's id, FirstOrDefault gives null and IndexOf
                        // returns -1, which leaves the picker unselected.
                        LoanSegmentIndex = segmentModel.IndexOf(segmentModel.Where(a => a.LoanSegmentId == LeadDetails.objLeadDetailForAPP.LoanSegmentId).FirstOrDefault());
                    }
                    else if (objEnquiries != null)
                    {
                        LoanSegmentIndex = segmentModel.IndexOf(segmentModel.Where(a => a.LoanSegmentId == objEnquiries.LoanSegmentId).FirstOrDefault());
                    }
                    else if (LoanSegments.Count == 1)
                    {
                        LoanSegmentIndex = 0;
                    }
                }
                else
                {
                    LoanSegmentIndex = -1;
                }
            }
            catch (Exception ex)
            {
                // Errors, such as ElementAt past the end of loanTypes, are only reported, and the
                // lists keep whatever was assigned before the failure.
                Dictionary<string, string> attributes = new Dictionary<string, string>
                                    {
                                        { nameof(LeadCreationPageViewModel), "GetLoanSegmentForLoanType" }
                                    };
                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Loads the source names for the chosen lead source within the chosen branch.
        /// </summary>
        async void SourceTypeChanged()
        {
            if (SourceTypeIndex == -1)
            {
                return;
            }
            // The branch is needed for CompanyRoleId, so the source choice is undone and the user
            // is told to pick a branch first.
            if (BranchIndex == -1)
            {
                await Application.Current.MainPage.DisplayAlert("", "Please select Branch", "Ok");
                SourceTypeIndex = -1;
                return;
            }
            IsLoading = false;
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    // Sends the lead source id at the chosen position together with the branch's
                    // CompanyRoleId, and reads the response as id-to-name pairs.
                    JObject GetSourceNameResp = JObject.Parse(await CRMCalls.GetSourceNameById(leadSources.ElementAt(SourceTypeIndex).Key, AppConstants.loginModel.CompanyRoles[BranchIndex].CompanyRoleId));
                    SourceNames = JsonConvert.DeserializeObject<Dictionary<int, string>>(GetSourceNameResp.ToString());
                    SourceNamesSource = SourceNames.Select(a => a.Value).ToList();
                    if (LeadDetails != null)
                    {
                        // For an existing lead the stored source name is matched ignoring case; no
                        // match gives -1.
                        SourceNameIndex = SourceNamesSource.FindIndex(x => x.Equals(LeadDetails.objLeadDetailForAPP.LeadSourceName, StringComparison.OrdinalIgnoreCase));
                    }
                }
                catch (Exception ex)
                {
                    Dictionary<string, string> attributes = new Dictionary<string, string>
                                    {
                                        { nameof(LeadCreationPageViewModel), "GetSourceNameById" }
                                    };
                    Crashes.TrackError(ex, attributes);
                }
                IsLoading = false;
            }
        }

        /// <summary>
        /// Same fetch as SourceTypeChanged, without the -1 checks or the busy flag, so both indexes
        /// must already be valid; any failure leaves the lists unchanged.
        /// </summary>
        async void BindSourceType()
        {
            try
            {
                JObject GetSourceNameResp = JObject.Parse(await CRMCalls.GetSourceNameById(leadSources.ElementAt(SourceTypeIndex).Key, AppConstants.loginModel.CompanyRoles[BranchIndex].CompanyRoleId));
                SourceNames = JsonConvert.DeserializeObject<Dictionary<int, string>>(GetSourceNameResp.ToString());
                SourceNamesSource = SourceNames.Select(a => a.Value).ToList();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Resets or reloads everything that depends on the product: dealer visibility, the lead
        /// sources for vehicle loans, the loan types and the schemes.
        /// </summary>
        async void ProductTypeChanged()
        {
            // Clearing the product empties schemes and loan types and hides the dealer picker;
            // segments are not cleared here.
            if (ProductTypeIndex == -1)
            {
                schemeTypes = new Dictionary<int, string>();
                SchemeTypesSource = new List<string>();
                SchemeIndex = -1;
                loanTypes = new Dictionary<int, string>();
                LoanTypesSource = new List<string>();
                LoanTypeIndex = -1;
                DealerElementVisible = false;
                return;
            }
            // Schemes are requested per branch, so a product cannot be chosen before a branch; the
            // choice is undone and an alert is shown.
            if (BranchIndex == -1)
            {
                await Application.Current.MainPage.DisplayAlert("", "Please select Branch", "Ok");
                ProductTypeIndex = -1;
                return;
            }

            // Only the vehicle loan product shows the dealer picker and narrows lead sources to
            // the user's own LeadSourceIds.
            if (products.ElementAt(ProductTypeIndex).Value == AppConstants.GetEnumDescription(LoanTypes.VehicleLoan).ToString())
            {
                DealerElementVisible = true;
                leadSources.Clear();
                List<string> currentloanproducts = new List<string>();
                currentloanproducts = AppConstants.loginModel.OrganizationProducts.Select(a => a.ProductName).ToList();
                // LeadSourceIds is a comma-separated id list. For example, "2,5" gives the keys 2
                // and 5, with texts from the LeadSource enum. A non-numeric or empty entry makes
                // int.Parse throw before the try below is reached.
                var leadsources = AppConstants.loginModel.LeadSourceIds.Split(',');
                foreach (var item in leadsources)
                {
                    leadSources.Add(int.Parse(item), AppConstants.GetEnumDescription((LeadSource)int.Parse(item)).ToString());
                }

                SourceTypes = new ObservableCollection<string>(leadSources.Select(a => a.Value));
            }
            else
            {
                DealerElementVisible = false;
            }
            // Skipped entirely while another handler is loading, which also leaves the loan type
            // and scheme lists from the earlier product.
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {

                    // Loan types and segments for the product arrive in one response, so
                    // leadBasicDtls is replaced here and later filtered by LoanTypeChanged.
                    JObject GetLoanTypesResp = JObject.Parse(await CRMCalls.GetLoanTypesByProduct(products.ElementAt(ProductTypeIndex).Key));
                    leadBasicDtls = JsonConvert.DeserializeObject<LeadBasicDetailsVM>(GetLoanTypesResp.ToString());
                    loanTypes = leadBasicDtls.lstLoanTypes;
                    LoanTypesSource = loanTypes.Select(a => a.Value).ToList();
                    if (LoanTypesSource != null)
                    {
                        if (LeadDetails != null)
                        {
                            // For an existing lead the stored LoanTypeId is looked up. If no key
                            // matches, FirstOrDefault returns a default pair whose Value is null,
                            // and IndexOf(null) gives -1.
                            LoanTypeIndex = LoanTypesSource.IndexOf(loanTypes.Where(a => a.Key == LeadDetails.objLeadDetailForAPP.LoanTypeId).FirstOrDefault().Value);
                        }
                        else
                        {
                            // Without an existing lead, a single loan type is chosen
                            // automatically; otherwise the index is left as it was.
                            if (LoanTypesSource.Count == 1)
                            {
                                LoanTypeIndex = 0;
                            }
                        }

                    }
                    else
                    {
                        LoanTypeIndex = -1;
                        LoanSegmentIndex = -1;
                        LoanSegments = new List<string>();
                    }
                    // Schemes depend on both the product id and the branch's CompanyRoleId; the
                    // response is a JSON array of scheme models.
                    JArray schemeTypesResp = JArray.Parse(await CRMCalls.GetSchemeTypesByProductType(products.ElementAt(ProductTypeIndex).Key, AppConstants.loginModel.CompanyRoles[BranchIndex].CompanyRoleId));
                    schemeemodel = JsonConvert.DeserializeObject<List<SchemeModel>>(schemeTypesResp.ToString());
                    schemeTypes.Clear();
                    // Rebuilds schemeTypes keyed by SchemeId; a repeated SchemeId makes
                    // ToDictionary throw, which is caught below.
                    schemeTypes = schemeemodel.ToDictionary(x => x.SchemeId, y => y.SchemeName);
                    SchemeTypesSource = schemeTypes.Select(a => a.Value).ToList();
                    if (LeadDetails != null)
                    {
                        // Matches the stored scheme name exactly, and case matters here, unlike
                        // the later case-insensitive match in OnNavigatingTo.
                        SchemeIndex = SchemeTypesSource.IndexOf(schemeTypes.Where(a => a.Value == LeadDetails.objLeadDetailForAPP.SchemeName).FirstOrDefault().Value);
                    }
                    else
                        SchemeIndex = -1;
                }
                catch (Exception ex)
                {
                    Dictionary<string, string> attributes = new Dictionary<string, string>
                                    {
                                        { nameof(LeadCreationPageViewModel), "ProductTypeChanged" }
                                    };
                    Crashes.TrackError(ex, attributes);
                }
                IsLoading = false;
            }
        }

        /// <summary>
        /// Validates the form in a fixed order, saves the lead, and on success opens the borrowers
        /// list for the new lead id.
        /// </summary>
        async void GotoBorrowerCreationPage()
        {
            if (!IsLoading)
            {
                // Nothing is checked or sent offline; a short toast is shown instead.
                var IsConnectedtoNetwork = CheckInternet.DoIHaveInternet();
                if (IsConnectedtoNetwork)
                {
                    // Checks stop at the first missing value, so only one field is named at a
                    // time. The order is branch, center, product, loan type, segment, category,
                    // product category, scheme, amount, tenure, owner, source type, source name,
                    // purpose and EMI.
                    if (BranchIndex == -1)
                    {
                        DisplayError("Branch name");
                        return;
                    }
                    if (CenterIndex == -1)
                    {
                        DisplayError("Center");
                        return;
                    }
                    if (ProductTypeIndex == -1)
                    {
                        DisplayError("Product Type");
                        return;
                    }
                    if (LoanTypeIndex == -1)
                    {
                        DisplayError("Loan Type");
                        return;
                    }
                    if (LoanSegmentIndex == -1)
                    {
                        DisplayError("LoanSegment");
                        return;
                    }
                    if (LoanCategoryIndex == -1)
                    {
                        DisplayError("Loan category");
                        return;
                    }
                    if (ProductCategoryIndex == -1)
                    {
                        DisplayError("ProductCategory");
                        return;
                    }
                    // A scheme is required only when the chosen product and branch returned at
                    // least one scheme.
                    if (SchemeTypesSource != null && SchemeTypesSource.Count > 0)
                    {
                        if (SchemeIndex == -1)
                        {
                            DisplayError("Scheme");
                            return;
                        }
                    }
                    if (string.IsNullOrEmpty(LoanAmount))
                    {
                        DisplayError("Proposed Amount");
                        return;
                    }
                    try
                    {
                        // decimal.Parse uses the current culture. For example, "0" or "-5" gives
                        // the greater-than-zero alert, while "abc" throws and shows "invalid
                        // Proposed amount".
                        if (decimal.Parse(LoanAmount) <= 0)
                        {
                            await Application.Current.MainPage.DisplayAlert("", "Proposed Amount should be greater than Zero", "Ok");
                            IsLoading = false;
                            return;
                        }
                    }
                    catch
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "invalid Proposed amount", "Ok");
                        IsLoading = false;
                        return;
                    }

                    if (string.IsNullOrEmpty(Tenure))
                    {
                        DisplayError("Loan Tenure");
                        return;
                    }
                    try
                    {
                        // For example, "12" passes, "0" and "451" give the range alert, and "12.5"
                        // throws in int.Parse and shows "invalid Tenure".
                        int tenure = int.Parse(Tenure);
                        if (tenure <= 0 || tenure > 450)
                        {
                            await Application.Current.MainPage.DisplayAlert("", "Loan Tenure(Months) should be in range 1-450", "Ok");
                            IsLoading = false;
                            return;
                        }
                    }
                    catch
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "invalid Tenure", "Ok");
                        IsLoading = false;
                        return;
                    }

                    if (LeadOwnerIndex == -1)
                    {
                        DisplayError("Owner name");
                        return;
                    }
                    // A missing status falls back to the first status instead of stopping the
                    // submit.
                    if (LeadStatusIndex == -1)
                    {
                        LeadStatusIndex = 0;
                    }
                    if (SourceTypeIndex == -1)
                    {
                        DisplayError("Source type");
                        return;
                    }
                    if (SourceNameIndex == -1)
                    {
                        DisplayError("Source name");
                        return;
                    }
                    if (LoanPurposesIndex == -1)
                    {
                        DisplayError("Loan Purpose");
                        return;
                    }
                    if (string.IsNullOrEmpty(ComfortableEMI))
                    {
                        DisplayError("Comfortable EMI");
                        return;
                    }
                    // This is a text comparison, so only the exact string "0" is rejected here.
                    if (ComfortableEMI == "0")
                    {
                        DisplayError("Comfortable EMI Greater than 0");
                        return;
                    }
                    // The user must confirm before anything is sent; answering No returns without
                    // changing the busy flag.
                    if (!await Application.Current.MainPage.DisplayAlert("SourceCloud", "Are you sure to submit details", "Yes", "No")) return;
                    IsLoading = true;
                    try
                    {
                        // An empty Location is kept if the position cannot be read, so a location
                        // failure does not stop the save.
                        Location geoLocation = new Location();
                        try
                        {
                            geoLocation = await GetGeoLocation.GetCurrentLocation();
                        }
                        catch
                        {

                        }
                        // Each chosen tag name becomes its TaggingId, or 0 when no tag has that
                        // name. When lstTags is empty, the id list is not rebuilt and keeps its
                        // previous contents.
                        if (lstTags.Count > 0)
                        {
                            lstTaggindIds.Clear();
                            foreach (var item in tags)
                            {
                                lstTaggindIds.Add(lstTags.Where(x => x.Name == item).Select(y => y.TaggingId).FirstOrDefault());
                            }
                        }

                        // Every index is turned back into an id by position in its source
                        // dictionary or list. The scheme and centre ids fall back to 0 when no
                        // choice was made, and the holiday day is sent as the picker position in a
                        // one-item list.
                        var LoanDetailsJson = new LeadCreationInput
                        {
                            AssetDetailId = 0,
                            CompanyRoleId = AppConstants.loginModel.CompanyRoles[BranchIndex].CompanyRoleId,
                            ConditionStatusId = leadStatus.ElementAt(LeadStatusIndex).Key,
                            FollowUpOn = FollowupDate,
                            LeadDetailId = check,
                            LoanSegmentId = segmentModel[LoanSegmentIndex].LoanSegmentId,
                            LeadOwnerId = LeadOwners.ElementAt(LeadOwnerIndex).Key,
                            LeadSourceDetailId = SourceNames.ElementAt(SourceNameIndex).Key,
                            LeadSourceId = leadSources.ElementAt(SourceTypeIndex).Key,
                            LeadSourceName = leadSources.ElementAt(SourceTypeIndex).Value,
                            LoanAmount = decimal.Parse(LoanAmount),
                            LoanCategoryId = LoanCats.ElementAt(LoanCategoryIndex).Key,
                            LoanTenure = int.Parse(Tenure),
                            LoanTypeId = loanTypes.ElementAt(LoanTypeIndex).Key,
                            OrganizationId = AppConstants.loginModel.orgId,
                            ProductTypeId = products.ElementAt(ProductTypeIndex).Key,
                            AppCustomerId = CustomerId,
                            SchemeId = SchemeIndex != -1 ? schemeTypes.ElementAt(SchemeIndex).Key : 0,
                            location = geoLocation,
                            CentreId = CenterIndex != -1 ? lstcenters.ElementAt(CenterIndex).Key : 0,
                            ComfortableEMI = !string.IsNullOrEmpty(this.ComfortableEMI) ? Convert.ToInt32(this.ComfortableEMI) : 0,
                            objLeadJSONViewModal = new LeadJSONViewModal
                            {
                                lstEMIDueDateRestrictedDaysOfWeek = new List<int> { (int)HolidayCycleDayIndex },
                            },
                            LeadTags = lstTaggindIds,
                        };
                        // The sub-segment id is set only when both a position and a loaded list
                        // exist; otherwise SubSegmentId keeps its default.
                        if (LoanSubSegmentIndex >= 0 && lstLoanSubsegments.Count > 0)
                            LoanDetailsJson.SubSegmentId = lstLoanSubsegments[LoanSubSegmentIndex].SubSegmentId;
                        // Applies the same loan type filter that LoanTypeChanged used to build
                        // ProductCategories, so the chosen position picks the same category.
                        if (ProductCategoryIndex >= 0 && lstProductCategories.Count > 0)
                        {
                            var filteredCategories = lstProductCategories.Where(i => (int)i.LoanType == loanTypes.ElementAt(LoanTypeIndex).Key).ToList();
                            LoanDetailsJson.ProductCategoryId = filteredCategories[ProductCategoryIndex].ProductCategoryId;

                        }
                        // LoanPurposesIndex has already been checked against -1, so this reads the
                        // chosen entry of lstPurposeOfLoans.
                        LoanDetailsJson.PurposeofLoan = lstPurposeOfLoans[LoanPurposesIndex].PurposeOfLoanId;
                        // For vehicle loans the chosen dealer's ContactId is sent, found by name.
                        // With no dealer picked, DealerNameIndex itself, -1, is sent as DealerId.
                        if (products.ElementAt(ProductTypeIndex).Value == AppConstants.GetEnumDescription(LoanTypes.VehicleLoan).ToString())
                        {
                            LoanDetailsJson.DealerId = DealerNameIndex!=-1? lstdealers.Where(a => a.ContactName == DealerNamesSource[DealerNameIndex]).FirstOrDefault().ContactId:DealerNameIndex;
                        }

                        // A null response means the save did not return anything; any non-null
                        // text is parsed as a LeadRootModel.
                        string LoanDetailsResponse = await CRMCalls.SaveLeadDetails(JsonConvert.SerializeObject(LoanDetailsJson));
                        if (LoanDetailsResponse != null)
                        {
                            JObject LoanDetailResponse = JObject.Parse(LoanDetailsResponse);
                            LeadRootModel leadData = JsonConvert.DeserializeObject<LeadRootModel>(LoanDetailResponse.ToString());
                            // A non-empty ErrorMessage from the service is shown as is, and the
                            // user stays on the form.
                            if (!string.IsNullOrEmpty(leadData.ErrorMessage))
                            {
                                IsLoading = false;
                                await Application.Current.MainPage.DisplayAlert("", leadData.ErrorMessage, "Ok");
                                return;
                            }
                            // The new lead id and the chosen product, loan type and segment name
                            // are handed to the borrowers list. LeadId is null when the response
                            // has no objLeadDetail.
                            NavigationParameters parameters = new NavigationParameters
                            {
                                { "LeadId", leadData.objLeadDetail?.LeadDetailId },
                                { "BorrowerTypeId", 0 },
                                { "ProductTypeId",products.ElementAt(ProductTypeIndex).Key.ToString()},
                                {"LoanType",loanTypes.ElementAt(LoanTypeIndex).Value },
                                {"LoanSegmentIndex",LoanSegments.ElementAt(LoanSegmentIndex) },
                                {"LeadDetails",LeadDetails },
                                {"LeadStatus",LeadStatusId},
                                {"IsFromEnquiry",isfromenquiry }
                            };
                            await _navigationService.NavigateAsync("LeadBorrowersListPage", parameters);
                        }
                        else
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("", "Failed to store lead information", "Ok");
                        }
                    }
                    catch (Exception ex)
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Failed to store the information", "Ok");
                        Dictionary<string, string> attributes = new Dictionary<string, string>
                        {
                            { nameof(LeadCreationPageViewModel), "SaveLeadDetails" }
                        };
                        Crashes.TrackError(ex, attributes);
                    }
                    // Reached after success, after a caught failure, and after a null response, so
                    // the busy flag is always cleared once a save attempt ends.
                    IsLoading = false;
                }
                else
                {
                    DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", "Short");
                }
            }
        }

        /// <summary>
        /// Shows "* Please provide " followed by the field name and clears the busy flag so the
        /// form can be submitted again.
        /// </summary>
        private void DisplayError(string msg)
        {
            ErrorVisible = true;
            ErrorMessage = "* Please provide " + msg;
            IsLoading = false;
        }

        async void LogOut()
        {
            if (!IsLoading)
            {
                if (await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
                {
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
            }
        }

        void gotoPrintPage()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                IsLoading = false;
            }

        }

        void gotoSearchPage()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                IsLoading = false;
            }
        }

        /// <summary>
        /// Reloads lead owners, centres and dealers for the chosen branch, and preselects the owner
        /// and centre when they are known.
        /// </summary>
        async void BranchChanged()
        {
            if (BranchIndex == -1)
            {
                return;
            }
            // The centre is cleared before the busy check, so a branch change always drops the old
            // centre even when the reload is skipped.
            CenterIndex = -1;

            if (!IsLoading)
            {
                try
                {
                    IsLoading = true;
                    // GetLeadOwners returns its text directly without await, so this request runs
                    // on the calling thread before the centre and dealer requests start.
                    string GetLeadOwnersResp = CRMCalls.GetLeadOwners(AppConstants.loginModel.CompanyRoles[BranchIndex].CompanyRoleId);
                    if (GetLeadOwnersResp != null)
                    {
                        JObject StatesListResp = JObject.Parse(GetLeadOwnersResp);
                        LeadOwners = JsonConvert.DeserializeObject<Dictionary<int, string>>(StatesListResp.ToString());
                        LeadOwnerNames = LeadOwners.Select(a => a.Value).ToList();
                        if (LeadOwnerNames.Count > 0)
                        {
                            try
                            {
                                if (LeadDetails != null)
                                {
                                    LeadOwnerIndex = LeadOwnerNames.FindIndex(x => x.Equals(LeadDetails.objLeadDetailForAPP.LeadOwner, StringComparison.OrdinalIgnoreCase));
                                }
                                else
                                {
                                    // A new lead defaults to the logged-in user. If the user is
                                    // not among the owners, the default pair's null Value gives
                                    // -1, not an exception, so the catch below is not reached.
                                    LeadOwnerIndex = LeadOwnerNames.IndexOf(LeadOwners.Where(a => a.Key == AppConstants.loginModel.UserId).FirstOrDefault().Value);
                                }
                            }
                            catch
                            {
                                // Only an exception during matching, such as a null LeadOwner on
                                // the loaded lead, falls back to the first owner.
                                LeadOwnerIndex = 0;
                            }
                        }
                    }
                    // The centre list is emptied before the response is read, so a failed or empty
                    // response leaves no centre to pick.
                    string GetCenterResponse = await CRMCalls.GetCentresByBranchId(AppConstants.loginModel.CompanyRoles[BranchIndex].CompanyRoleId);
                    lstcenters.Clear();
                    Centers = new List<string>();
                    if (GetCenterResponse != null)
                    {
                        List<Centre> lstCenters = JsonConvert.DeserializeObject<List<Centre>>(GetCenterResponse);
                        if (lstCenters.Count > 0)
                        {
                            lstcenters = lstCenters.ToDictionary(x => x.CentreId, y => y.CentreName);
                            Centers = lstcenters.Select(x => x.Value).ToList();
                            if (Centers.Count > 0)
                            {
                                // When the page was opened for a customer, that customer's centre
                                // is preselected by CenterId; otherwise the user has to choose
                                // one.
                                if (customerCenterViewModel != null)
                                {
                                    CenterIndex = Centers.IndexOf(lstcenters.Where(a => a.Key == this.customerCenterViewModel.CenterId).FirstOrDefault().Value);
                                }
                                else
                                    CenterIndex = -1;
                            }
                        }
                    }
                    // The old dealer list is cleared in place and then replaced with a new list
                    // when the response arrives.
                    string dealerresponse = await CRMCalls.GetDealer(AppConstants.loginModel.CompanyRoles[BranchIndex].CompanyRoleId);
                    DealerNamesSource.Clear();
                    if (dealerresponse != null)
                    {
                        lstdealers = JsonConvert.DeserializeObject<List<DealerModel>>(dealerresponse);
                        DealerNamesSource = lstdealers.Select(a => a.ContactName).ToList();
                    }
                }
                catch (Exception ex)
                {
                    Dictionary<string, string> attributes = new Dictionary<string, string>
                    {
                        { nameof(LeadCreationPageViewModel), "BranchChanged" }
                    };
                    Crashes.TrackError(ex, attributes);
                }
                IsLoading = false;
            };
        }

        /// <summary>
        /// Shows or hides the holiday cycle picker according to whether the chosen scheme has
        /// holiday management switched on.
        /// </summary>
        private async void SchemeIndexChanged()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    if (SchemeIndex != -1)
                    {
                        schemeid = schemeTypes.ElementAt(SchemeIndex).Key;

                        // The service answer is read with bool.Parse, which accepts "True" or
                        // "false" in any case. Any other text throws, and the catch below leaves
                        // the visibility unchanged.
                        var res = bool.Parse(await CRMCalls.IsHolidayManagementEnabled(schemeid));
                        if (res)
                        {
                            IsHolidayCycleVisible = true;
                        }
                        else
                        {
                            IsHolidayCycleVisible = false;
                        }
                    }
                    else
                    {
                        IsHolidayCycleVisible = false;
                    }
                }
                catch (Exception) { }
                IsLoading = false;
            }
        }
        /// <summary>
        /// Loads all tags for the fixed category 14 passed to GetTags. Tags is replaced only when
        /// at least one tag comes back.
        /// </summary>
        private async void GetLeadTags()
        {
            try
            {
                var res = await CRMCalls.GetTags(14);
                if (res != null)
                {
                    lstTags = JsonConvert.DeserializeObject<List<Tagging>>(res);
                    if(lstTags.Count>0)
                    Tags = lstTags.Select(x => x.Name).ToList();
                }
            }
            catch(Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string>
                    {
                        { nameof(LeadCreationPageViewModel), "GetLeadTags" }
                    };
                Crashes.TrackError(ex, attributes);
            }

        }
        /// <summary>
        /// Loads every product category for the organization. This unfiltered list is shown until
        /// LoanTypeChanged narrows it to one loan type.
        /// </summary>
        private async void GetProductCategories()
        {
            try
            {
                var res = await CRMCalls.GetProductCategoryByOrgId();
                if (!string.IsNullOrEmpty(res))
                {

                    JArray schemeTypesResp = JArray.Parse(res);
                    lstProductCategories = JsonConvert.DeserializeObject<List<ProductCategory>>(schemeTypesResp.ToString());
                    if (lstProductCategories != null && lstProductCategories.Count > 0)
                    {
                        this.ProductCategories = this.lstProductCategories.Select(a => a.Productcategory).ToList();
                         
                    }
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string>
                    {
                        { nameof(LeadCreationPageViewModel), "GetLoanSubsegments" }
                    };
                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Loads the loan purposes. Their order fixes what LoanPurposesIndex means at submit.
        /// </summary>
        private async void GetPurposeofLoans()
        {
            try
            {
                var res = await CRMCalls.GetPurposeOfLoanByOrgId();
                if (!string.IsNullOrEmpty(res))
                {

                    JArray schemeTypesResp = JArray.Parse(res);
                    lstPurposeOfLoans = JsonConvert.DeserializeObject<List<PurposeOfLoan>>(schemeTypesResp.ToString());
                    if (lstPurposeOfLoans != null && lstPurposeOfLoans.Count > 0)
                    {
                        LoanPurposes = lstPurposeOfLoans.Select(a => a.PurposeOfLoanName).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string>
                    {
                        { nameof(LeadCreationPageViewModel), "GetPurposeofLoans" }
                    };
                Crashes.TrackError(ex, attributes);
            }
        }
        /// <summary>
        /// Loads the sub-segments of the chosen segment and shows the sub-segment picker only when
        /// there are some.
        /// </summary>
        private async void LoanSegmentChanged()
        {
            try
            {
                // The current list is emptied in place first, so clearing the segment or a failed
                // load leaves no old sub-segments to choose from.
                this.LoanSubSegments.Clear();
                if (LoanSegmentIndex == -1)
                {
                    return;
                }
                if (!IsLoading)
                {
                    IsLoading = true;
                    try
                    {

                        // segmentModel is the list behind LoanSegments, so the same index gives
                        // the segment id to query.
                        var res = await CRMCalls.GetLoanSubSegmentsBySegmentId(this.segmentModel[LoanSegmentIndex].LoanSegmentId);
                        if (!string.IsNullOrEmpty(res))
                        {

                            JArray schemeTypesResp = JArray.Parse(res);
                            lstLoanSubsegments = JsonConvert.DeserializeObject<List<LoanSubSegment>>(schemeTypesResp.ToString());
                            if (lstLoanSubsegments != null && lstLoanSubsegments.Count > 0)
                            {
                                LoanSubSegments = lstLoanSubsegments.Select(a => a.SubSegment).ToList();
                                IsLoanSubSegmentsVisible = LoanSubSegments.Count > 0 ? true : false;
                            }
                            else
                            {
                                IsLoanSubSegmentsVisible = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Dictionary<string, string> attributes = new Dictionary<string, string>
                    {
                        { nameof(LeadCreationPageViewModel), "GetLoanSubsegments" }
                    };
                        Crashes.TrackError(ex, attributes);
                    }

                    IsLoading = false;
                }
            }
            catch (Exception ex)
            {
                
            }
        }
        /// <summary>
        /// Loads sub-segments for the segment id of an existing lead and preselects the stored
        /// sub-segment. It is only called when that lead has a LoanSubSegmentId, which the .Value
        /// below depends on.
        /// </summary>
        private async void GetLoanSubsegments(int loansegmentid)
        {
            try
            {
                var res = await CRMCalls.GetLoanSubSegmentsBySegmentId(loansegmentid);
                if (!string.IsNullOrEmpty(res))
                {

                    JArray schemeTypesResp = JArray.Parse(res);
                    this.lstLoanSubsegments = JsonConvert.DeserializeObject<List<LoanSubSegment>>(schemeTypesResp.ToString());
                    if (this.lstLoanSubsegments != null && this.lstLoanSubsegments.Count > 0)
                    {
                        this.LoanSubSegments = this.lstLoanSubsegments.Select(a => a.SubSegment).ToList();
                        if (LoanSubSegments.Count > 0)
                        {
                            this.IsLoanSubSegmentsVisible = true;
                        }
                        // No sub-segment with the stored id gives null from FirstOrDefault, and
                        // IndexOf(null) gives -1.
                        this.LoanSubSegmentIndex = this.LoanSubSegments.IndexOf(this.lstLoanSubsegments.Where(a => a.SubSegmentId == this.LeadDetails.objLeadDetailForAPP.LoanSubSegmentId.Value).Select(x => x.SubSegment).FirstOrDefault());
                    }
                }
            }
            catch (Exception ex)
            {
                
            }
        }
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }
        /// <summary>
        /// Copies of the five flags returned by PickerSearchPage; the first one that is true
        /// decides which index PickerResult sets.
        /// </summary>
        bool branch;
        bool center;
        bool leadSource;
        bool sourceName;
        bool dealerName;
        /// <summary>
        /// CustomerId is sent as AppCustomerId and stays 0 unless the page was opened with CustId.
        /// </summary>
        int LeadId, CustomerId;
        /// <summary>
        /// Loaded for a customer in OnNavigatingTo and read by BranchChanged to preselect that
        /// customer's centre.
        /// </summary>
        CustomerCenterViewModel customerCenterViewModel;
        /// <summary>
        /// Fills the form from whichever parameters arrive. CustId loads a customer, PickerResult
        /// applies a search-page pick, LeadDetails replays an existing lead, and EnquiryId replays
        /// an enquiry; LeadStatus and IsFromEnquiry are stored for the next page. Any exception in
        /// these steps is reported and stops the rest of the fill.
        /// </summary>
        public async void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                try
                {
                    // The customer's branch and proposed amount are preset; the branch is found by
                    // matching its BranchId to a CompanyRoleId.
                    if (parameters.ContainsKey("CustId"))
                    {
                        CustomerId = int.Parse(parameters["CustId"].ToString());
                        var response = await CRMCalls.GetProposedAmountForCustomer(CustomerId);
                        if (response != null)
                        {
                            JObject Response = JObject.Parse(response);
                            customerCenterViewModel = JsonConvert.DeserializeObject<CustomerCenterViewModel>(Response.ToString());
                            BranchIndex = BranchNames.IndexOf(AppConstants.loginModel.CompanyRoles.Where(a => a.CompanyRoleId == customerCenterViewModel.BranchId).FirstOrDefault().RoleName);
                            // Only the text before the first '.' is kept. For example, 25000.50
                            // becomes "25000".
                            LoanAmount = customerCenterViewModel.ProposedAmount.ToString().Split('.')[0];
                        }
                    }
                    else if (parameters.ContainsKey("PickerResult"))
                    {
                        // All five flag keys are read by cast, so a result missing any one of them
                        // throws and is caught below without applying the pick.
                        branch = (bool)parameters["BranchPicker"];
                        center = (bool)parameters["CenterPicker"];
                        leadSource = (bool)parameters["LeadSource"];
                        sourceName = (bool)parameters["LeadSourceName"];
                        dealerName = (bool)parameters["DealerName"];
                        if (branch)
                        {
                            BranchIndex = (int)parameters["PickerResult"];
                        }
                        else if (center)
                        {
                            CenterIndex = (int)parameters["PickerResult"];
                        }
                        else if (leadSource)
                        {
                            SourceTypeIndex = (int)parameters["PickerResult"];
                        }
                        else if (sourceName)
                        {
                            SourceNameIndex = (int)parameters["PickerResult"];
                        }
                        else if (dealerName)
                        {
                            DealerNameIndex= (int)parameters["PickerResult"];
                        }
                    }
                    // Replays an existing lead into the form in dependency order: branch, product,
                    // then the values that the branch and product handlers load.
                    if (parameters.ContainsKey("LeadDetails"))
                    {
                        this.LeadDetails = parameters["LeadDetails"] as LeadDetailsRootObject;
                        // The parameters are also stored in a static member of
                        // LeadDetailsTabbedPage, so that page type sees the same parameters.
                        LeadDetailsTabbedPage.parameters = parameters;
                        this.BranchIndex = AppConstants.loginModel.CompanyRoles.IndexOf(AppConstants.loginModel.CompanyRoles.Where(a => a.RoleName == this.LeadDetails.objLeadDetailForAPP.Branch).FirstOrDefault());
                        // No handler is called here; the pauses are the only thing that lets the
                        // lists filled by the branch and product handlers arrive before they are
                        // read. All the pauses together add up to 11 seconds.
                        await Task.Delay(2000);
                        await Task.Delay(2000);
                        // The product position is the position of the stored ProductTypeId among
                        // the keys of products; a product the organization no longer has gives -1.
                        this.ProductTypeIndex = products.Keys.ToList().IndexOf(LeadDetails.objLeadDetailForAPP.ProductTypeId);
                        await Task.Delay(2000);
                        this.LoanAmount = LeadDetails.objLeadDetailForAPP.LoanAmount.ToString();
                        this.LeadStatusIndex = leadStatus.Keys.ToList().IndexOf(LeadDetails.objLeadDetailForAPP.ConditionStatusId);
                        this.FollowupDate = LeadDetails.objLeadDetailForAPP.FollowUpOn;
                        await Task.Delay(1000);
                        this.Tenure = LeadDetails.objLeadDetailForAPP.LoanTenure.ToString();
                        this.LoanCategoryIndex = LoanCats.Keys.ToList().IndexOf(LeadDetails.objLeadDetailForAPP.LoanCategoryId);
                        this.check = LeadDetails.objLeadDetailForAPP.LeadDetailId;
                        await Task.Delay(2000);
                        // Matches the stored scheme name ignoring case against the list loaded
                        // during the pauses; no match gives -1.
                        this.SchemeIndex = SchemeTypesSource.FindIndex(x => x.Equals(LeadDetails.objLeadDetailForAPP.SchemeName, StringComparison.OrdinalIgnoreCase));

                        // The holiday setting is checked directly for the restored scheme. With
                        // SchemeIndex at -1, ElementAt throws and the visibility is left
                        // unchanged.
                        try
                        {
                            schemeid = schemeTypes.ElementAt(SchemeIndex).Key;
                            var res = bool.Parse(await CRMCalls.IsHolidayManagementEnabled(schemeid));
                            if (res)
                            {
                                IsHolidayCycleVisible = true;
                            }
                            else
                            {
                                IsHolidayCycleVisible = false;
                            }
                        }
                        catch { }
                        // Matches the stored centre name ignoring case against the centres loaded
                        // for the restored branch.
                        CenterIndex = Centers.FindIndex(x => x.Equals(LeadDetails.objLeadDetailForAPP.CentreName, StringComparison.OrdinalIgnoreCase));
                        await Task.Delay(1000);
                        // The source position is found by the text of the stored LeadSourceId; a
                        // missing id gives a null text and therefore -1.
                        SourceTypeIndex = SourceTypes.IndexOf(leadSources.Where(a => a.Key == LeadDetails.objLeadDetailForAPP.LeadSourceId).FirstOrDefault().Value);
                        LoanPurposesIndex = LeadDetails.objLeadDetailForAPP.PurposeofLoan.Value;
                        await Task.Delay(1000);
                        this.DealerNameIndex = this.DealerNamesSource.FindIndex(x => x.Equals(this.LeadDetails.objLeadDetailForAPP.DealerName,StringComparison.OrdinalIgnoreCase));
                        // Collects the name of each stored tagging into tagsselected, then sends
                        // the "Hi" message with this view model as sender to any MessagingCenter
                        // subscriber.
                        if (LeadDetails.objLeadDetailForAPP.LeadDetailTaggings.Count > 0)
                        {
                            foreach (var item in LeadDetails.objLeadDetailForAPP.LeadDetailTaggings)
                            {
                                tagsselected.Add(LeadDetails.objLeadDetailForAPP.LeadDetailTaggings.Where(a => a.TaggingId == item.TaggingId)
                                    .Select(y => y.objTagging.Name).FirstOrDefault());
                            }
                            MessagingCenter.Send(this, "Hi");
                        }
                        // Sub-segments are loaded for the stored segment id without awaiting, and
                        // they preselect the stored sub-segment when they arrive.
                        if (LeadDetails.objLeadDetailForAPP.LoanSubSegmentId.HasValue)
                        {
                            this.GetLoanSubsegments(this.LeadDetails.objLeadDetailForAPP.LoanSegmentId.Value);

                        }
                        // The category position is searched in whatever ProductCategories holds at
                        // this point; a category missing from that list gives -1.
                        if (LeadDetails.objLeadDetailForAPP.ProductCategoryId.HasValue)
                        {
                            this.ProductCategoryIndex = this.ProductCategories.IndexOf(this.lstProductCategories.Where(a => a.ProductCategoryId == LeadDetails.objLeadDetailForAPP.ProductCategoryId.Value).Select(x=>x.Productcategory).FirstOrDefault());
                        }
                        // Replaces the raw PurposeofLoan value assigned above with its real
                        // position in LoanPurposes.
                        if (LeadDetails.objLeadDetailForAPP.PurposeofLoan.HasValue)
                        {
                            LoanPurposesIndex = this.LoanPurposes.IndexOf(lstPurposeOfLoans.Where(a => a.PurposeOfLoanId == LeadDetails.objLeadDetailForAPP.PurposeofLoan.Value).Select(x => x.PurposeOfLoanName).FirstOrDefault());
                        }
                    }
                    if (parameters.ContainsKey("LeadStatus"))
                    {
                        LeadStatusId = (int)parameters["LeadStatus"];
                    }
                    if (parameters.ContainsKey("IsFromEnquiry"))
                    {
                        isfromenquiry = bool.Parse(parameters["IsFromEnquiry"].ToString());
                    }
                    // An enquiry id above 0 replays the enquiry. Unlike the lead path, it awaits
                    // the loan types and schemes instead of pausing.
                    if (parameters.ContainsKey("EnquiryId"))
                    {
                        EnquiryId = (int)parameters["EnquiryId"];
                        try
                        {
                            if (EnquiryId > 0)
                            {
                                try
                                {
                                    var res = await CRMCalls.GetEnquiryDetailsById(EnquiryId);
                                    if (res != null)
                                    {
                                        EnquiryQuestions enquiryQusAndAns = JsonConvert.DeserializeObject<EnquiryQuestions>(res);
                                        if (enquiryQusAndAns != null)
                                        {
                                            objEnquiries = enquiryQusAndAns.objEnquiry;
                                            if (objEnquiries != null)
                                            {
                                                this.ProductTypeIndex = products.Keys.ToList().IndexOf(objEnquiries.ProductTypeId);
                                                this.LoanAmount = objEnquiries.LoanAmount.ToString();
                                                this.SourceTypeIndex = SourceTypes.IndexOf(leadSources.Where(a => a.Key == (int)objEnquiries.LeadSource).FirstOrDefault().Value);
                                                this.FollowupDate = objEnquiries.FollowupDate.Value;
                                                // Loan types are loaded and awaited before
                                                // LoanTypeIndex is set, so the lookup on the next
                                                // line finds them.
                                                await GetLoanTypesandSegments();
                                                LoanTypeIndex = this.LoanTypesSource.IndexOf(loanTypes.Where(a => a.Key == objEnquiries.LoanTypeId).FirstOrDefault().Value);
                                                LoanSegmentIndex = this.segmentModel.IndexOf(this.segmentModel.Where(a => a.LoanSegmentId == objEnquiries.LoanSegmentId).FirstOrDefault());
                                                ProductCategoryIndex = this.ProductCategories.IndexOf(this.lstProductCategories.Where(a => a.ProductCategoryId == objEnquiries.ProductCategoryId.Value).Select(x => x.Productcategory).FirstOrDefault());
                                                this.LeadStatusIndex = this.leadStatus.ElementAt((int)objEnquiries.LeadType).Key;
                                                await GetSchemes();
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {

                                }
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
                catch (Exception ex)
                {
                    Dictionary<string, string> attributes = new Dictionary<string, string>
                    {
                        { nameof(LeadCreationPageViewModel), nameof(OnNavigatingTo) }
                    };
                    Crashes.TrackError(ex, attributes);
                }

            }
            // Runs on every arrival, with or without parameters, so the tag list is reloaded each
            // time the page is navigated to.
            GetLeadTags();
           
        }
        Enquiries enquirydetails;
        /// <summary>
        /// Set only from the LeadDetails parameter. Many handlers treat a non-null value as editing
        /// an existing lead.
        /// </summary>
        LeadDetailsRootObject LeadDetails;
        int EnquiryId;
        /// <summary>
        /// The enquiry being replayed. LoanTypeChanged uses its LoanSegmentId when no existing lead
        /// is loaded.
        /// </summary>
        Enquiries objEnquiries;
        /// <summary>
        /// Loads loan types for the enquiry's product rather than the picker's product.
        /// segmentModel receives every segment in the response, unfiltered by loan type.
        /// </summary>
        private async Task GetLoanTypesandSegments()
        {
            try
            {
                string GetLoanTypesResp = await CRMCalls.GetLoanTypesByProduct(objEnquiries.ProductTypeId);
                if (GetLoanTypesResp != null)
                {
                    JObject LoanTypesResp = JObject.Parse(GetLoanTypesResp);
                    leadBasicDtls = JsonConvert.DeserializeObject<LeadBasicDetailsVM>(LoanTypesResp.ToString());
                    segmentModel = leadBasicDtls.lstSegments;
                    loanTypes = leadBasicDtls.lstLoanTypes;
                    LoanTypesSource = loanTypes.Select(a => a.Value).ToList();
                }
            }
            catch (Exception ex)
            {

            }

        }
        /// <summary>
        /// Loads schemes for the enquiry's product and the current branch. While BranchIndex is -1,
        /// CompanyRoles[-1] throws, the catch below absorbs it, and the schemes keep their previous
        /// values.
        /// </summary>
        private async Task GetSchemes()
        {
            try
            {
                JArray schemeTypesResp = JArray.Parse(await CRMCalls.GetSchemeTypesByProductType(objEnquiries.ProductTypeId, AppConstants.loginModel.CompanyRoles[BranchIndex].CompanyRoleId));
                if (schemeTypes != null)
                {
                    schemeemodel = JsonConvert.DeserializeObject<List<SchemeModel>>(schemeTypesResp.ToString());
                    schemeTypes.Clear();
                    schemeTypes = schemeemodel.ToDictionary(x => x.SchemeId, y => y.SchemeName);
                    SchemeTypesSource = schemeTypes.Select(a => a.Value).ToList();
                }
            }
            catch (Exception ex)
            {

            }
        }
       
    }
}
