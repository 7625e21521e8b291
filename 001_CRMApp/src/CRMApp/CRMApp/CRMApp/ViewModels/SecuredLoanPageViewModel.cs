/*
 * View model behind a secured-loan property visit form. The constructor fills several picker
 * option lists from enum descriptions. OnNavigatingTo stores the task and lead ids passed in and,
 * when a saved record comes along, copies it into the bound properties, turning stored enum values
 * back into zero-based picker indexes. The save command checks the fields in a fixed order, reads
 * the device location and serializes a LeadDetailSecured. It posts that record, then alerts and
 * goes to MainPage on success. IsLoading is the busy flag shared by every save path, and
 * TaskDataId and EntityId stay 0 unless OnNavigatingTo received them first.
 */
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    /// <summary>
    /// Prism calls the INavigationAware members during navigation, so data passed to this page
    /// arrives through OnNavigatingTo rather than the constructor.
    /// </summary>
    public class SecuredLoanPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Kept from construction and used only after a successful save, to leave the form for
        /// MainPage.
        /// </summary>
        INavigationService _navigationService = null;

        public SecuredLoanPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            // Wraps the async void save handler so the page's save control can bind to it; the
            // command has no CanExecute, so repeated taps are held off by the IsLoading check
            // inside the handler.
            SaveSecuredLoanPage = new Xamarin.Forms.Command(SaveSecuredLoanPageClicked);

            // Each enum value is stored under its integer value with its description text; an enum
            // with two names for the same number would make Dictionary.Add throw here, and nothing
            // in the constructor catches it.
            foreach (var itemOwnershipName in Enum.GetValues(typeof(enumYorN)))
            {
                EnumYesOrNo.Add((int)itemOwnershipName, AppConstants.GetEnumDescription((Enum)itemOwnershipName).ToString());
            }
            // The picker shows only the descriptions, so a selected index is a position in this
            // list; the save and load code relies on position i matching enum value i + 1.
            OwnershipName = EnumYesOrNo.Select(a => a.Value).ToList();

            foreach (var itemTypeOfProperty in Enum.GetValues(typeof(enumPropertyTypes)))
            {
                EnumProperyType.Add((int)itemTypeOfProperty, AppConstants.GetEnumDescription((Enum)itemTypeOfProperty).ToString());
            }
            // Property types follow the same rule: picker index 0 is sent as enum value 1.
            TypeOfProperty = EnumProperyType.Select(a => a.Value).ToList();

            foreach (var itemConditionProperty in Enum.GetValues(typeof(enumConditionProp)))
            {
                EnumConditionProperty.Add((int)itemConditionProperty, AppConstants.GetEnumDescription((Enum)itemConditionProperty).ToString());
            }
            ConditionOfProperty = EnumConditionProperty.Select(a => a.Value).ToList();

            foreach (var itemAccesProperty in Enum.GetValues(typeof(enumAccessProp)))
            {
                EnumAccesProperty.Add((int)itemAccesProperty, AppConstants.GetEnumDescription((Enum)itemAccesProperty).ToString());
            }
            // The accessibility picker is bound to this list and its index is read back through
            // AccessibilityoFPropertyIndex.
            AccessibilityoFProperty = EnumAccesProperty.Select(a => a.Value).ToList();

            foreach (var itemTraceability in Enum.GetValues(typeof(enumTraceability)))
            {
                EnumTraceability.Add((int)itemTraceability, AppConstants.GetEnumDescription((Enum)itemTraceability).ToString());
            }
            Traceability = EnumTraceability.Select(a => a.Value).ToList();
            // Product categories use a different offset from the other pickers: the save code adds
            // 2 to the selected index, not 1.
            foreach (var itemProdCategory in Enum.GetValues(typeof(enumProdCategory)))
            {
                EnumProdCategory.Add((int)itemProdCategory, AppConstants.GetEnumDescription((Enum)itemProdCategory).ToString());
            }
            ProductCategory = EnumProdCategory.Select(a => a.Value).ToList();
        }
        /// <summary>
        /// Holds the record passed in as "SecuredData"; it is read once, to fill the form in
        /// OnNavigatingTo.
        /// </summary>
        LeadDetailSecured objLeadDetailSecured = null;
        SecuredLoanDTO objSecuredLoanDTO = new SecuredLoanDTO();
        /// <summary>
        /// Both are set only from navigation parameters; on save TaskDataId goes out as TaskDataId
        /// and EntityId as LeadDetailId.
        /// </summary>
        int TaskDataId, EntityId;
        /// <summary>
        /// Starts at the moment the view model is created, until a loaded record or the date picker
        /// replaces it.
        /// </summary>
        DateTime _DateOfVisit = DateTime.Now;
        public DateTime DateOfVisit
        {
            get { return _DateOfVisit; }
            set
            {
                SetProperty(ref _DateOfVisit, value);
            }
        }

        DateTime _MinDate;
        DateTime _MaxDate;
        /// <summary>
        /// The getter recomputes the value on every read and overwrites the backing field, so
        /// whatever the setter stores lasts only until the next read; the earliest allowed visit
        /// date is always four months before the current time.
        /// </summary>
        public DateTime MinDate
        {
            get
            {
                return _MinDate = DateTime.Now.AddMonths(-4);
            }
            set
            {
                SetProperty(ref _MinDate, value);
            }
        }


        /// <summary>
        /// Like MinDate, recomputed on each read; DateTime.Today is midnight of the current day, so
        /// the picker cannot go past today.
        /// </summary>
        public DateTime MaxDate
        {
            get
            {
                return _MaxDate = DateTime.Today;
            }
            set
            {
                SetProperty(ref _MaxDate, value);
            }
        }

        List<string> _ProductCategory = new List<string>();
        public List<string> ProductCategory
        {
            get { return _ProductCategory; }
            set
            {
                SetProperty(ref _ProductCategory, value);
            }
        }

        /// <summary>
        /// -1 means nothing is picked; the save handler treats -1 as a missing answer and stops
        /// with an alert.
        /// </summary>
        int _ProductCategoryIndex = -1;
        public int ProductCategoryIndex
        {
            get { return _ProductCategoryIndex; }
            set
            {
                SetProperty(ref _ProductCategoryIndex, value);
            }
        }

        List<string> _OwnershipName = new List<string>();
        public List<string> OwnershipName
        {
            get { return _OwnershipName; }
            set
            {
                SetProperty(ref _OwnershipName, value);
            }
        }

        /// <summary>
        /// Picker index for the yes/no ownership question; index 0 becomes enumYorN value 1 on
        /// save.
        /// </summary>
        int _OwnershipNameIndex = -1;
        public int OwnershipNameIndex
        {
            get { return _OwnershipNameIndex; }
            set
            {
                SetProperty(ref _OwnershipNameIndex, value);
            }
        }

        /// <summary>
        /// Option list for the address question; the save code maps its index onto enumYorN the
        /// same way as OwnershipNameIndex.
        /// </summary>
        List<string> _AddressMatchWithProperty = new List<string>();
        public List<string> AddressMatchWithProperty
        {
            get { return _AddressMatchWithProperty; }
            set
            {
                SetProperty(ref _AddressMatchWithProperty, value);
            }
        }

        int _AddressMatchWithPropertyIndex = -1;
        public int AddressMatchWithPropertyIndex
        {
            get { return _AddressMatchWithPropertyIndex; }
            set
            {
                SetProperty(ref _AddressMatchWithPropertyIndex, value);
            }
        }

        /// <summary>
        /// Free text, but it is sent through int.Parse on save, so it must hold a plain whole
        /// number that fits in an int.
        /// </summary>
        string _DistancefromBranch = "";
        public string DistancefromBranch
        {
            get { return _DistancefromBranch; }
            set
            {
                SetProperty(ref _DistancefromBranch, value);
            }
        }

        List<string> _BusinessSetup = new List<string>();
        public List<string> BusinessSetup
        {
            get { return _BusinessSetup; }
            set
            {
                SetProperty(ref _BusinessSetup, value);
            }
        }

        int _BusinessSetupindex = -1;
        public int BusinessSetupindex
        {
            get { return _BusinessSetupindex; }
            set
            {
                SetProperty(ref _BusinessSetupindex, value);
            }
        }

        List<string> _TypeOfProperty = new List<string>();
        public List<string> TypeOfProperty
        {
            get { return _TypeOfProperty; }
            set
            {
                SetProperty(ref _TypeOfProperty, value);
            }
        }

        int _TypeOfPropertyindex = -1;
        public int TypeOfPropertyindex
        {
            get { return _TypeOfPropertyindex; }
            set
            {
                SetProperty(ref _TypeOfPropertyindex, value);
            }
        }

        /// <summary>
        /// Square-footage entry, parsed to an int on save like DistancefromBranch.
        /// </summary>
        string _CommericalSpace = "";
        public string CommericalSpace
        {
            get { return _CommericalSpace; }
            set
            {
                SetProperty(ref _CommericalSpace, value);
            }
        }

        /// <summary>
        /// Property value text, also parsed with int.Parse on save; a number above int.MaxValue
        /// throws and ends in the generic error alert.
        /// </summary>
        string _ValueOfProperty = "";
        public string ValueOfProperty
        {
            get { return _ValueOfProperty; }
            set
            {
                SetProperty(ref _ValueOfProperty, value);
            }
        }

        List<string> _undertakingtakenfromCust = new List<string>();
        public List<string> undertakingtakenfromCust
        {
            get { return _undertakingtakenfromCust; }
            set
            {
                SetProperty(ref _undertakingtakenfromCust, value);
            }
        }

        int _undertakingtakenfromCustindex = -1;
        public int undertakingtakenfromCustindex
        {
            get { return _undertakingtakenfromCustindex; }
            set
            {
                SetProperty(ref _undertakingtakenfromCustindex, value);
            }
        }

        List<string> _CommercialSpaceBuilt = new List<string>();
        public List<string> CommercialSpaceBuilt
        {
            get { return _CommercialSpaceBuilt; }
            set
            {
                SetProperty(ref _CommercialSpaceBuilt, value);
            }
        }

        int _CommercialSpaceBuiltindex = -1;
        public int CommercialSpaceBuiltindex
        {
            get { return _CommercialSpaceBuiltindex; }
            set
            {
                SetProperty(ref _CommercialSpaceBuiltindex, value);
            }
        }

        List<string> _IsIsolatedProperty = new List<string>();
        public List<string> IsIsolatedProperty
        {
            get { return _IsIsolatedProperty; }
            set
            {
                SetProperty(ref _IsIsolatedProperty, value);
            }
        }

        int _IsIsolatedPropertyindex = -1;
        public int IsIsolatedPropertyindex
        {
            get { return _IsIsolatedPropertyindex; }
            set
            {
                SetProperty(ref _IsIsolatedPropertyindex, value);
            }
        }

        /// <summary>
        /// Sent as entered with no parsing; the only check is that it is not null or empty.
        /// </summary>
        string _IsorginalDoc = "";
        public string IsorginalDoc
        {
            get { return _IsorginalDoc; }
            set
            {
                SetProperty(ref _IsorginalDoc, value);
            }
        }


        /// <summary>
        /// Parsed to an int on save, so decimal or formatted amounts such as "1,00,000" fail and
        /// end in the generic error alert.
        /// </summary>
        string _MarketValueAsPerMoneybox = "";
        public string MarketValueAsPerMoneybox
        {
            get { return _MarketValueAsPerMoneybox; }
            set
            {
                SetProperty(ref _MarketValueAsPerMoneybox, value);
            }
        }

        List<string> _ConditionOfProperty = new List<string>();
        public List<string> ConditionOfProperty
        {
            get { return _ConditionOfProperty; }
            set
            {
                SetProperty(ref _ConditionOfProperty, value);
            }
        }

        int _ConditionOfPropertyIndex = -1;
        public int ConditionOfPropertyIndex
        {
            get { return _ConditionOfPropertyIndex; }
            set
            {
                SetProperty(ref _ConditionOfPropertyIndex, value);
            }
        }

        List<string> _AccessibilityoFProperty = new List<string>();
        public List<string> AccessibilityoFProperty
        {
            get { return _AccessibilityoFProperty; }
            set
            {
                SetProperty(ref _AccessibilityoFProperty, value);
            }
        }

        /// <summary>
        /// The backing field spelling differs from the public name, and the public
        /// AccessibilityoFPropertyIndex is what the save and load code read and write.
        /// </summary>
        int _AccessibilityoFPropertyindex = -1;
        public int AccessibilityoFPropertyIndex
        {
            get { return _AccessibilityoFPropertyindex; }
            set
            {
                SetProperty(ref _AccessibilityoFPropertyindex, value);
            }
        }

        List<string> _Traceability = new List<string>();
        public List<string> Traceability
        {
            get { return _Traceability; }
            set
            {
                SetProperty(ref _Traceability, value);
            }
        }

        int _Traceabilityindex = -1;
        public int Traceabilityindex
        {
            get { return _Traceabilityindex; }
            set
            {
                SetProperty(ref _Traceabilityindex, value);
            }
        }

        string _LandMark = "";
        public string LandMark
        {
            get { return _LandMark; }
            set
            {
                SetProperty(ref _LandMark, value);
            }
        }

        string _Remarks = "";
        public string Remarks
        {
            get { return _Remarks; }
            set
            {
                SetProperty(ref _Remarks, value);
            }
        }


        /// <summary>
        /// The save handler never reads this; it sends the Location it gets from the device
        /// instead.
        /// </summary>
        string _LatLong = "";
        public string LatLong
        {
            get { return _LatLong; }
            set
            {
                SetProperty(ref _LatLong, value);
            }
        }

        /// <summary>
        /// Busy flag for a save in progress; the handler exits at once while it is true, and every
        /// path that finishes an attempt sets it back to false.
        /// </summary>
        bool _IsLoading = false;
        public bool IsLoading
        {
            get { return _IsLoading; }
            set
            {
                SetProperty(ref _IsLoading, value);
            }
        }

        /// <summary>
        /// Cleared when a save attempt starts.
        /// </summary>
        bool _IsSecuredPage = true;
        public bool IsSecuredPage
        {
            get { return _IsSecuredPage; }
            set
            {
                SetProperty(ref _IsSecuredPage, value);
            }
        }

        public System.Windows.Input.ICommand SaveSecuredLoanPage { get; set; }

        /// <summary>
        /// These dictionaries map enum integer values to their descriptions and are only used to
        /// build the picker lists in the constructor.
        /// </summary>
        Dictionary<int, string> EnumYesOrNo = new Dictionary<int, string>();
        Dictionary<int, string> EnumProperyType = new Dictionary<int, string>();
        Dictionary<int, string> EnumConditionProperty = new Dictionary<int, string>();
        Dictionary<int, string> EnumAccesProperty = new Dictionary<int, string>();
        Dictionary<int, string> EnumTraceability = new Dictionary<int, string>();
        Dictionary<int, string> EnumProdCategory = new Dictionary<int, string>();
        /// <summary>
        /// async void, so exceptions cannot reach the caller; everything after the busy check sits
        /// in a try whose catch logs to App Center and shows a generic alert.
        /// </summary>
        private async void SaveSecuredLoanPageClicked()
        {
            // Guards against a second tap starting a parallel save while the first is still
            // awaiting alerts or the network.
            if (!IsLoading)
            {
                IsLoading = true;
                IsSecuredPage = false;
                try
                {
                    // Checks run in this fixed order and stop at the first gap, so the user sees
                    // one alert per tap; each branch clears IsLoading before returning or the form
                    // would stay busy.
                    if (ProductCategoryIndex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please select Product Category", "Ok");
                        IsLoading = false;
                        return;
                    }
                    if (OwnershipNameIndex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please select Does Ownership Name match with Applicant/Co-Applicant Name", "Ok");
                        IsLoading = false;
                        return;
                    }
                    if (AddressMatchWithPropertyIndex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please select Does Current Address/Business Address Match with Property", "Ok");
                        IsLoading = false;
                        return;
                    }
                    // IsNullOrEmpty lets whitespace or non-numeric text through; such text reaches
                    // int.Parse below, throws FormatException and lands in the outer catch.
                    if (string.IsNullOrEmpty(DistancefromBranch))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Property Distance from Branch", "Ok");
                        IsLoading = false;
                        return;
                    }
                    if (BusinessSetupindex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please select Does Applicant/Co-Applicant reside in the property or have business setup in the prperty", "Ok");
                        IsLoading = false;
                        return;
                    }
                    if (TypeOfPropertyindex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please select Type Of Property", "Ok");
                        IsLoading = false;
                        return;
                    }
                    if (string.IsNullOrEmpty(CommericalSpace))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Sq.ft of House/Commercial Space", "Ok");
                        IsLoading = false;
                        return;
                    }
                    if (string.IsNullOrEmpty(ValueOfProperty))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Value of Property as Per customer", "Ok");
                        IsLoading = false;
                        return;
                    }
                    if (undertakingtakenfromCustindex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please select If Demarkings No, Is undertaking taken from customer", "Ok");
                        IsLoading = false;
                        return;
                    }
                    if (CommercialSpaceBuiltindex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please select Does Property have a house/commercial space built", "Ok");
                        IsLoading = false;
                        return;
                    }
                    if (IsIsolatedPropertyindex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please select Is it an isolated property", "Ok");
                        IsLoading = false;
                        return;
                    }
                    // A text check rather than an index check, because this answer is free text
                    // bound to IsorginalDoc.
                    if (string.IsNullOrEmpty(IsorginalDoc))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Is orginal chain document for 13yrs available", "Ok");
                        IsLoading = false;
                        return;
                    }
                    if (string.IsNullOrEmpty(MarketValueAsPerMoneybox))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Market Value As Per Moneybox", "Ok");
                        IsLoading = false;
                        return;
                    }
                    if (ConditionOfPropertyIndex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please select Condition of Property", "Ok");
                        IsLoading = false;
                        return;
                    }
                    if (AccessibilityoFPropertyIndex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please select Accessibility oF Property", "Ok");
                        IsLoading = false;
                        return;
                    }
                    if (Traceabilityindex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please select Traceability", "Ok");
                        IsLoading = false;
                        return;
                    }
                    if (string.IsNullOrEmpty(LandMark))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please enter LandMark", "Ok");
                        IsLoading = false;
                        return;
                    }
                    if (string.IsNullOrEmpty(Remarks))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Remarks", "Ok");
                        IsLoading = false;
                        return;
                    }

                    // Location failure does not block the save: any exception from the lookup is
                    // swallowed and the freshly constructed Location is sent instead.
                    Location loca = new Location();
                    try
                    {
                        loca = await GetGeoLocation.GetCurrentLocation();
                    }
                    catch
                    {

                    }
                    // The whole record is serialized to JSON here and handed to the service as a
                    // string; the result is a string expected to be "true" or "false".
                    var result = await CRMCalls.SaveLeadSecuredData(JsonConvert.SerializeObject(new LeadDetailSecured
                    {
                        LeadDetailId = EntityId,
                        TaskDataId = TaskDataId,
                        objCAMSecuredDTO = new SecuredLoanDTO()
                        {
                            DateOfVisit = DateOfVisit,
                            ProductCategoryId = ProductCategoryIndex + 2,
                            OwnershipName = (enumYorN)(OwnershipNameIndex + 1),
                            AddressMatchWithProperty = (enumYorN)(AddressMatchWithPropertyIndex + 1),
                            DistancefromBranch = !string.IsNullOrEmpty(DistancefromBranch) ? int.Parse(DistancefromBranch) : 0,
                            BusinessSetup = (enumYorN)(BusinessSetupindex + 1),
                            TypeOfProperty = (enumPropertyTypes)(TypeOfPropertyindex + 1),
                            CommericalSpace = !string.IsNullOrEmpty(CommericalSpace) ? int.Parse(CommericalSpace) : 0,
                            ValueOfProperty = !string.IsNullOrEmpty(ValueOfProperty) ? int.Parse(ValueOfProperty) : 0,
                            undertakingtakenfromCust = (enumYorN)(undertakingtakenfromCustindex + 1),
                            CommercialSpaceBuilt = (enumYorN)(CommercialSpaceBuiltindex + 1),
                            IsIsolatedProperty = (enumYorN)(IsIsolatedPropertyindex + 1),
                            IsorginalDoc = IsorginalDoc,
                            MarketValueAsPerMoneybox = !string.IsNullOrEmpty(MarketValueAsPerMoneybox) ? int.Parse(MarketValueAsPerMoneybox) : 0,
                            ConditionOfProperty = (enumConditionProp)(ConditionOfPropertyIndex + 1),
                            AccessibilityoFProperty = (enumAccessProp)(AccessibilityoFPropertyIndex + 1),
                            Traceability = (enumTraceability)(Traceabilityindex + 1),
                            LandMark = LandMark,
                            Remarks = Remarks,
                            LatLong = loca
                        }
                    }));
                    // A null result and a "false" result both show the same retry message and keep
                    // the user on the form with its data.
                    if (result != null)
                    {
                        IsLoading = false;
                        // bool.Parse accepts "true" or "false" in any letter case with surrounding
                        // whitespace; any other text throws and is handled by the outer catch.
                        if (bool.Parse(result))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("Information", "Secured Loan details has been saved", "ok");
                            // Navigation happens only after the user dismisses the success alert,
                            // because the alert is awaited first.
                            await _navigationService.NavigateAsync($"MainPage");
                        }
                        else
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("Information", "Oops!Something went wrong.Please try again later.", "ok");
                        }
                    }
                    else
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("Information", "Oops!Something went wrong.Please try again later.", "ok");
                    }
                }
                catch (Exception tp)
                {
                    // The property pair tags the App Center error with this class and method so
                    // reports from this handler can be told apart.
                    Dictionary<string, string> eventProperties = new Dictionary<string, string>
                    {
                        {"SecuredLoanPageViewModel","SaveSecuredLoanPageClicked" }
                    };
                    Crashes.TrackError(tp, eventProperties);
                    IsLoading = false;
                    await Application.Current.MainPage.DisplayAlert("Information", "Oops!Something went wrong.Please try again later.", "ok");
                }
            }
            else
            {
                // Reached only when a save is already running.
                IsLoading = false;
            }
        }

        /// <summary>
        /// INavigationAware requires this member; nothing happens when leaving the page.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Also required by INavigationAware and left empty; loading happens earlier, in
        /// OnNavigatingTo.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {

        }

        /// <summary>
        /// Copies navigation data into the form before the page appears. The keys are matched
        /// exactly, so "EntityID" must be spelled with a capital ID by the caller.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            try
            {
                // With no parameters the ids stay 0 and the form keeps its constructor defaults,
                // so a later save sends LeadDetailId 0 and TaskDataId 0.
                if (parameters.Count > 0)
                {
                    // The cast unboxes, so the value must be a boxed int; a long or a string
                    // throws InvalidCastException, which the catch below logs, leaving the
                    // remaining keys unread.
                    if (parameters.ContainsKey("TaskDataId"))
                        TaskDataId = (int)parameters["TaskDataId"];
                    if (parameters.ContainsKey("EntityID"))
                        EntityId = (int)parameters["EntityID"];
                    if (parameters.ContainsKey("SecuredData"))
                    {
                        // as yields null when the value is another type, and the null-conditional
                        // check then skips the copy, leaving the form empty as for a new record.
                        objLeadDetailSecured = parameters["SecuredData"] as LeadDetailSecured;
                        if (objLeadDetailSecured?.objCAMSecuredDTO != null)
                        {
                            DateOfVisit = objLeadDetailSecured.objCAMSecuredDTO.DateOfVisit;
                            // Reverses the +2 offset used on save: ProductCategoryId 5 gives index
                            // 3, while an id of 0 or 1 is clamped to -1 so the picker shows
                            // nothing selected.
                            ProductCategoryIndex = Math.Max(objLeadDetailSecured.objCAMSecuredDTO.ProductCategoryId - 2, -1);

                            // Reverses the +1 offset without clamping: stored value 2 gives index
                            // 1, and a stored 0 gives -1, which the save check treats as
                            // unanswered.
                            OwnershipNameIndex = (int)objLeadDetailSecured.objCAMSecuredDTO.OwnershipName - 1;
                            AddressMatchWithPropertyIndex = (int)objLeadDetailSecured.objCAMSecuredDTO.AddressMatchWithProperty - 1;
                            // Numeric fields come back as text, so a stored 0 fills the box with
                            // "0" and passes the empty check on the next save.
                            DistancefromBranch = objLeadDetailSecured.objCAMSecuredDTO.DistancefromBranch.ToString();
                            BusinessSetupindex = (int)objLeadDetailSecured.objCAMSecuredDTO.BusinessSetup - 1;
                            TypeOfPropertyindex = (int)objLeadDetailSecured.objCAMSecuredDTO.TypeOfProperty - 1;
                            CommericalSpace = objLeadDetailSecured.objCAMSecuredDTO.CommericalSpace.ToString();
                            ValueOfProperty = objLeadDetailSecured.objCAMSecuredDTO.ValueOfProperty.ToString();
                            undertakingtakenfromCustindex = (int)objLeadDetailSecured.objCAMSecuredDTO.undertakingtakenfromCust - 1;
                            CommercialSpaceBuiltindex = (int)objLeadDetailSecured.objCAMSecuredDTO.CommercialSpaceBuilt - 1;
                            IsIsolatedPropertyindex = (int)objLeadDetailSecured.objCAMSecuredDTO.IsIsolatedProperty - 1;
                            // Null strings become empty so the bound entries get text, and the
                            // empty-field checks later catch them instead of null.
                            IsorginalDoc = objLeadDetailSecured.objCAMSecuredDTO.IsorginalDoc ?? string.Empty;
                            MarketValueAsPerMoneybox = objLeadDetailSecured.objCAMSecuredDTO.MarketValueAsPerMoneybox.ToString();
                            ConditionOfPropertyIndex = (int)objLeadDetailSecured.objCAMSecuredDTO.ConditionOfProperty - 1;
                            AccessibilityoFPropertyIndex = (int)objLeadDetailSecured.objCAMSecuredDTO.AccessibilityoFProperty - 1;
                            Traceabilityindex = (int)objLeadDetailSecured.objCAMSecuredDTO.Traceability - 1;
                            LandMark = objLeadDetailSecured.objCAMSecuredDTO.LandMark ?? string.Empty;
                            Remarks = objLeadDetailSecured.objCAMSecuredDTO.Remarks ?? string.Empty;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is only logged; properties already assigned before the exception
                // keep their new values.
                Dictionary<string, string> eventProperties = new Dictionary<string, string>
                { { "SecuredLoanPageViewModel","OnNavigatingTo" } };
                Crashes.TrackError(ex, eventProperties);
            }
        }
    }
}
