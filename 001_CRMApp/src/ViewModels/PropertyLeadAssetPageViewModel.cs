/*
 * Backs a page where a user enters property asset details for a lead, checks them and sends them,
 * with up to two document photos, in one save call. The constructor turns several enums and the
 * category list into pairs: a dictionary from numeric key to text, and a list of that text for a
 * picker. At save time a picker's index is turned back into a key with ElementAt on the same
 * dictionary. Navigating to the page supplies the lead id and loads the document types, which
 * creates one pending upload entry per type. The capture commands record which of the two document
 * slots is the target, the camera or gallery command fills that slot's preview and base64 string,
 * and SubmitDetails copies those strings onto the entries for the chosen types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;
using CRMApp.Models.CRM;
using Newtonsoft.Json;
using CRMApp.UtilityComponents;
using Newtonsoft.Json.Linq;
using Plugin.Media;
using CRMApp.ServiceCalls;
using Microsoft.AppCenter.Crashes;
using System.IO;
using CRMApp.Interfaces;

namespace CRMApp.ViewModels
{
    /// <summary>
    /// Implements INavigationAware so Prism calls OnNavigatingTo with the parameters passed by the
    /// page that opens this one; of the three navigation hooks, only that one has a body here.
    /// </summary>
    public class PropertyLeadAssetPageViewModel : BindableBase, INavigationAware
    {        
        /// <summary>
        /// Injected by Prism through the constructor; used to go to the login page on logout and to
        /// the next page after a successful save.
        /// </summary>
        INavigationService _navigationService;

        #region Properties

        /// <summary>
        /// Busy flag shared by the pincode lookup, the save, the logout and the document load; each
        /// of them does its main work only while it is false, so a second tap during a call is
        /// ignored.
        /// </summary>
        public bool IsLoading { get { return _isLoading; } set { SetProperty(ref _isLoading, value); } }
        public bool ErrorVisible { get { return _errorVisible; } set { SetProperty(ref _errorVisible, value); } }
        public string ErrorMessage { get { return _errorMessage; } set { SetProperty(ref _errorMessage, value); } }
        /// <summary>
        /// Selected index in OwnershipSource; -1 means nothing is chosen and stops SubmitDetails.
        /// UpdateOwnershipValue reads it to lock or unlock the percentage.
        /// </summary>
        public int ownershipIndex { get { return _ownershipIndex; } set { SetProperty(ref _ownershipIndex, value); } }
        /// <summary>
        /// Index into CategorySource; the constructor sets it to 0 when at least one category
        /// loads, so the first category is chosen by default.
        /// </summary>
        public int CategoryIndex { get { return _CategoryIndex; } set { SetProperty(ref _CategoryIndex, value); } }
        public int PropertyStatusIndex { get { return _PropertyStatusIndex; } set { SetProperty(ref _PropertyStatusIndex, value); } }
        public int PropertyAreaIndex { get { return _PropertyAreaIndex; } set { SetProperty(ref _PropertyAreaIndex, value); } }
        public int LocationIndex { get { return _LocationIndex; } set { SetProperty(ref _LocationIndex, value); } }
        public int ImpairmentIndex { get { return _ImpairmentIndex; } set { SetProperty(ref _ImpairmentIndex, value); } }
        public int RegisterIndex { get { return _RegisterIndex; } set { SetProperty(ref _RegisterIndex, value); } }
        public int CompletionStatusIndex { get { return _CompletionStatusIndex; } set { SetProperty(ref _CompletionStatusIndex, value); } }
        public int StateIndex { get { return _StateIndex; } set { SetProperty(ref _StateIndex, value); } }
        public string comment { get { return _comment; } set { SetProperty(ref _comment, value); } }
        public string OwnerName { get { return _OwnerName; } set { SetProperty(ref _OwnerName, value); } }
        /// <summary>
        /// Ownership percentage. It is forced to 100 and locked when the first ownership option is
        /// picked, and reset to 0 for any other option. On save it is rejected only when negative.
        /// </summary>
        public decimal Ownership { get { return _Ownership; } set { SetProperty(ref _Ownership, value); } }
        public decimal Value { get { return _value; } set { SetProperty(ref _value, value); } }
        public string ReferenceNo { get { return _referenceNo; } set { SetProperty(ref _referenceNo, value); } }
        public string PartnershipDetails { get { return _partnershipDetails; } set { SetProperty(ref _partnershipDetails, value); } }
        public string PropertyArea { get { return _propertyArea; } set { SetProperty(ref _propertyArea, value); } }
        public string AreaDimensions { get { return _areaDimensions; } set { SetProperty(ref _areaDimensions, value); } }
        public decimal LandValue { get { return _landValue; } set { SetProperty(ref _landValue, value); } }
        public decimal PropertyAge { get { return _propertyAge; } set { SetProperty(ref _propertyAge, value); } }
        public decimal CoveredAreaValue { get { return _coveredAreaValue; } set { SetProperty(ref _coveredAreaValue, value); } }
        /// <summary>
        /// ConstructionValue and ConstructionArea are ints, while the other amounts are decimal;
        /// both are copied unchanged into the new construction fields on save.
        /// </summary>
        public int ConstructionValue { get { return _constructionValue; } set { SetProperty(ref _constructionValue, value); } }
        public int ConstructionArea { get { return _constructionArea; } set { SetProperty(ref _constructionArea, value); } }
        public decimal GovtValue { get { return _govtValue; } set { SetProperty(ref _govtValue, value); } }
        public decimal DistressedValuation { get { return _distressedValuation; } set { SetProperty(ref _distressedValuation, value); } }
        public string East { get { return _east; } set { SetProperty(ref _east, value); } }
        public string West { get { return _west; } set { SetProperty(ref _west, value); } }
        public string North { get { return _north; } set { SetProperty(ref _north, value); } }
        public string South { get { return _south; } set { SetProperty(ref _south, value); } }
        public decimal NoOfFloors { get { return _noOfFloors; } set { SetProperty(ref _noOfFloors, value); } }
        public string Title { get { return _title; } set { SetProperty(ref _title, value); } }
        public bool IsConsider { get { return _IsConsider; } set { SetProperty(ref _IsConsider, value); } }

        /// <summary>
        /// Text shown by the state picker, in the same order as the stateSource dictionary it was
        /// built from; the pincode lookup searches this list by name to set StateIndex.
        /// </summary>
        public List<string> StateSource { get { return _stateSource; } set { SetProperty(ref _stateSource, value); } }

        public List<string> CategorySource { get { return _CategorySource; } set { SetProperty(ref _CategorySource, value); } }

        public List<string> OwnershipSource { get { return _OwnershipSource; } set { SetProperty(ref _OwnershipSource, value); } }

        public List<string> PropertyStatusSource { get { return _PropertyStatusSource; } set { SetProperty(ref _PropertyStatusSource, value); } }

        public List<string> PropertyAreaSource { get { return _PropertyAreaSource; } set { SetProperty(ref _PropertyAreaSource, value); } }
        public List<string> ImpairmentSource { get { return _ImpairmentSource; } set { SetProperty(ref _ImpairmentSource, value); } }

        public List<string> RegisterSource { get { return _RegisterSource; } set { SetProperty(ref _RegisterSource, value); } }

        public List<string> CompletionStatusSource { get { return _CompletionStatusSource; } set { SetProperty(ref _CompletionStatusSource, value); } }

        public List<string> LocationSource { get { return _LocationSource; } set { SetProperty(ref _LocationSource, value); } }
        public String City { get { return _city; } set { SetProperty(ref _city, value); } }
        public String Address1 { get { return _address; } set { SetProperty(ref _address, value); } }
        public String Address2 { get { return _address2; } set { SetProperty(ref _address2, value); } }
        public String Area { get { return _area; } set { SetProperty(ref _area, value); } }
        public String PinCode { get { return _pincode; } set { SetProperty(ref _pincode, value); } }
        public String Landmark { get { return _landmark; } set { SetProperty(ref _landmark, value); } }
        public DateTime DateOfRegistration { get { return _dateOfRegistration; } set { SetProperty(ref _dateOfRegistration, value); } }
        /// <summary>
        /// Controls whether the ownership percentage can be edited; UpdateOwnershipValue turns it
        /// off for the first ownership option.
        /// </summary>
        public bool OwnershipEnabled { get { return _OwnershipEnabled; } set { SetProperty(ref _OwnershipEnabled, value); } }

        /// <summary>
        /// Document type descriptions in the order of lstAllCustomerDocTypes, so Doctype1 and
        /// Doctype2 index both this list and that dictionary.
        /// </summary>
        public List<string> Doctypes { get { return _docTypes; } set { SetProperty(ref _docTypes, value); } }
        
        /// <summary>
        /// Preview of the first document slot, set by the camera or gallery handler and replaced by
        /// RemoveDoc1.
        /// </summary>
        public ImageSource Doc1ImageSource { get { return _doc1Source; } set { SetProperty(ref _doc1Source, value); } }
        public ImageSource Doc2ImageSource { get { return _doc2Source; } set { SetProperty(ref _doc2Source, value); } }

        /// <summary>
        /// Selected indexes into Doctypes for the two slots; -1 means no type is chosen, which
        /// blocks capture and makes SubmitDetails skip that slot.
        /// </summary>
        public int Doctype1 { get { return doctype1; } set { SetProperty(ref doctype1, value); } }
        public int Doctype2 { get { return doctype2; } set { SetProperty(ref doctype2, value); } }
        /// <summary>
        /// True from a capture tap until the user chooses camera, gallery or cancel; each of those
        /// three commands sets it back to false.
        /// </summary>
        public bool CamAction { get { return _camAction; } set { SetProperty(ref _camAction, value); } }
        /// <summary>
        /// Runs the pincode lookup; the lookup acts only once the text has exactly six characters.
        /// </summary>
        public ICommand PincodeChanged { get; set; }
        public ICommand TapLogoutCommand { get; set; }
        /// <summary>
        /// Starts the save flow in SubmitDetails.
        /// </summary>
        public ICommand CompleteAssetCommand { get; set; }
        public ICommand OwnershipChanged { get; set; }
        public ICommand CameraSelected { get; set; }
        public ICommand GallerySelected { get; set; }
        public ICommand CancelSelected { get; set; }
        public ICommand DocType1Command { get; set; }
        public ICommand DocType2Command { get; set; }
        public ICommand CaptureDoc1Command { get; set; }
        public ICommand CaptureDoc2Command { get; set; }
        public ICommand Doc1RemoveCommand { get; set; }
        public ICommand Doc2RemoveCommand { get; set; }

        #endregion

        #region variables

        private bool _isLoading;
        private bool _errorVisible;
        private string _errorMessage;

        /// <summary>
        /// A value of -1 marks "nothing chosen". For ownership, category, location and state, -1
        /// stops SubmitDetails. For impairment and completion status, it only leaves the field
        /// unset.
        /// </summary>
        int _ownershipIndex = -1;
        int _CategoryIndex = -1;
        /// <summary>
        /// These three start at 0 rather than -1, so the first option of each list is preselected
        /// and sent unless the user picks another.
        /// </summary>
        int _PropertyStatusIndex;
        int _PropertyAreaIndex;
        int _LocationIndex = -1;
        int _ImpairmentIndex = -1;
        int _RegisterIndex;
        int _CompletionStatusIndex = -1;
        int _StateIndex = -1;

        /// <summary>
        /// Lead id read from the navigation parameters in OnNavigatingTo; it is sent as
        /// LeadDetailId and passed on to the next page.
        /// </summary>
        private int LeadId;
        private String _comment;
        private String _OwnerName;
        private decimal _Ownership;
        private decimal _value;
        private String _referenceNo;
        private string _partnershipDetails;
        private String _propertyArea;
        private string _areaDimensions;
        private decimal _landValue;
        private decimal _propertyAge;
        private decimal _coveredAreaValue;
        private int _constructionValue;
        private int _constructionArea;
        private decimal _govtValue;
        private decimal _distressedValuation;
        private String _east;
        private String _west;
        private String _north;
        private String _south;
        private decimal _noOfFloors;
        private String _title;
        private bool _IsConsider;

        List<String> _stateSource = new List<string>();

        List<String> _CategorySource = new List<string>();

        List<String> _OwnershipSource = new List<string>();

        List<String> _PropertyStatusSource = new List<string>();

        List<String> _PropertyAreaSource = new List<string>();

        List<String> _ImpairmentSource = new List<string>();

        List<String> _RegisterSource = new List<string>();

        List<String> _CompletionStatusSource = new List<string>();

        List<String> _LocationSource = new List<string>();

        private String _city;
        private String _address;
        private String _address2;
        private String _area;
        private String _pincode;
        private String _landmark;
        /// <summary>
        /// Defaults to the time the view model is created, so an untouched date picker sends that
        /// moment.
        /// </summary>
        DateTime _dateOfRegistration = DateTime.Now;
        /// <summary>
        /// Starts editable; only UpdateOwnershipValue changes it.
        /// </summary>
        private bool _OwnershipEnabled = true;

        /// <summary>
        /// Each dictionary maps a numeric key to its display text, and the matching public list
        /// holds the same texts in the same order. A picker index i therefore maps back to
        /// dictionary.ElementAt(i).Key. For example, if an enum holds the values 1, 2 and 4,
        /// picking the third entry sends 4, not 3.
        /// </summary>
        Dictionary<int, String> stateSource = new Dictionary<int, String>();
        Dictionary<int, String> categorySource = new Dictionary<int, String>();
        Dictionary<int, String> ownershipSource = new Dictionary<int, String>();
        Dictionary<int, String> propertyStatusSource = new Dictionary<int, String>();
        Dictionary<int, String> propertyAreaSource = new Dictionary<int, String>();
        Dictionary<int, String> impairmentSource = new Dictionary<int, String>();
        Dictionary<int, String> registerSource = new Dictionary<int, String>();
        Dictionary<int, String> completionStatusSource = new Dictionary<int, String>();
        Dictionary<int, String> locationSource = new Dictionary<int, String>();

        #endregion

        /// <summary>
        /// Lead details handed over by the previous page when present; the value is kept as given.
        /// </summary>
        LeadDetailsRootObject LeadDetails;

        /// <summary>
        /// Wires every command, then fills the picker sources. All of this runs before any
        /// navigation parameters arrive, so nothing here depends on the lead.
        /// </summary>
        public PropertyLeadAssetPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Asset Details";

            TapLogoutCommand = new Command(LogOut);
            PincodeChanged = new Command(AddressAreaCitySearch);
            CompleteAssetCommand = new Command(SubmitDetails);
            OwnershipChanged = new Command(UpdateOwnershipValue);

            CameraSelected = new Command(CameraChoosen);
            GallerySelected = new Command(GalleryChoosen);
            CancelSelected = new Command(CancelChoosen);

            DocType1Command = new Command(Doc1Selected);
            DocType2Command = new Command(Doc2Selected);

            CaptureDoc1Command = new Command(Doc1Capture);
            CaptureDoc2Command = new Command(Doc2Capture);
            Doc1RemoveCommand = new Command(RemoveDoc1);
            Doc2RemoveCommand = new Command(RemoveDoc2);


            // Enum.GetValues returns the members sorted by value, and GetEnumDescription supplies
            // the display text. Dictionary.Add throws if two members share a value, because the
            // same key would be added twice.
            foreach (var enumValue in Enum.GetValues(typeof(CRMApp.UtilityComponents.States)))
            {
                stateSource.Add((int)enumValue, CRMApp.UtilityComponents.AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            // The list is read out of the dictionary just filled, so its positions line up with
            // ElementAt on that dictionary as long as the dictionary is not changed later.
            StateSource = stateSource.Select(a => a.Value).ToList();

            foreach (var enumValue in Enum.GetValues(typeof(CRMApp.UtilityComponents.PropertyStatus)))
            {
                propertyStatusSource.Add((int)enumValue, CRMApp.UtilityComponents.AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            PropertyStatusSource = propertyStatusSource.Select(a => a.Value).ToList();

            foreach (var enumValue in Enum.GetValues(typeof(CRMApp.UtilityComponents.PropertyDimensionType)))
            {
                propertyAreaSource.Add((int)enumValue, CRMApp.UtilityComponents.AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            PropertyAreaSource = propertyAreaSource.Select(a => a.Value).ToList();

            foreach (var enumValue in Enum.GetValues(typeof(CRMApp.UtilityComponents.ChargeInterest)))
            {
                impairmentSource.Add((int)enumValue, CRMApp.UtilityComponents.AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            ImpairmentSource = impairmentSource.Select(a => a.Value).ToList();

            foreach (var enumValue in Enum.GetValues(typeof(CRMApp.UtilityComponents.Ownership)))
            {
                ownershipSource.Add((int)enumValue, CRMApp.UtilityComponents.AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            OwnershipSource = ownershipSource.Select(a => a.Value).ToList();

            foreach (var enumValue in Enum.GetValues(typeof(CRMApp.UtilityComponents.PattaIssuingProperty)))
            {
                registerSource.Add((int)enumValue, CRMApp.UtilityComponents.AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            RegisterSource = registerSource.Select(a => a.Value).ToList();

            foreach (var enumValue in Enum.GetValues(typeof(CRMApp.UtilityComponents.CompletionStatus)))
            {
                completionStatusSource.Add((int)enumValue, CRMApp.UtilityComponents.AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            CompletionStatusSource = completionStatusSource.Select(a => a.Value).ToList();
            
            foreach (var enumValue in Enum.GetValues(typeof(CRMApp.UtilityComponents.LocationTypes)))
            {
                locationSource.Add((int)enumValue, CRMApp.UtilityComponents.AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            LocationSource = locationSource.Select(a => a.Value).ToList();

            // The category list is fetched synchronously here. A null result or an empty list
            // leaves CategoryIndex at -1, so saving stops with the Category message.
            var jsonString = CRMCalls.GetAllCategories();
            if (jsonString != null)
            {
                var lstCategories = JsonConvert.DeserializeObject<List<CRMApp.Models.CRM.Category>>(jsonString.ToString());
                if (lstCategories.Count > 0)
                {
                    foreach (var item in lstCategories)
                    {
                        categorySource.Add(item.CategoryId, item.Name);
                    }
                    CategorySource = categorySource.Select(a => a.Value).ToList();
                    // Preselects the first category, so the category check in SubmitDetails passes
                    // without user action.
                    CategoryIndex = 0;
                }
            }

        }

        #region methods

        /// <summary>
        /// Called when the ownership picker changes. Index 0, the first member of the Ownership
        /// enum, sets the percentage to 100 and disables editing. Any other index, including -1,
        /// re-enables editing and resets the percentage to 0, discarding what was typed.
        /// </summary>
        public void UpdateOwnershipValue()
        {
            if (ownershipIndex == 0)
            {
                OwnershipEnabled = false;
                Ownership = 100;
            }
            else
            {
                OwnershipEnabled = true;
                Ownership = 0;
            }
        }
        /// <summary>
        /// Asks for confirmation and, on Yes, navigates to the login page with an absolute Prism
        /// URI, which replaces the whole navigation stack instead of pushing onto it.
        /// </summary>
        private async void LogOut()
        {
            if (!IsLoading)
            {
                bool answer = await Application.Current.MainPage.DisplayAlert("",
               "Are you sure you want to logout?", "Yes", "No");
                if (answer == true)
                {
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }

            }

        }
        /// <summary>
        /// Fills town and state from a six-character pincode. The first returned area supplies the
        /// town, and its state name is matched case-insensitively against StateSource. FindIndex
        /// gives -1 when no entry matches, which leaves the state picker empty. An empty result
        /// shows an alert and clears both fields.
        /// </summary>
        public async void AddressAreaCitySearch()
        {
            // Exactly six characters is the trigger; shorter or longer input makes the command do
            // nothing.
            if (PinCode.Length == 6)
            {
                if (!IsLoading)
                {
                    IsLoading = true;
                    try
                    {
                        // Convert.ToInt32 throws on non-digit text; that exception lands in the
                        // catch below, so no alert is shown and the fields keep their values.
                        var response = await CRMCalls.GetCustomerAddressByPinCode(Convert.ToInt32(PinCode));
                        if (response != null)
                        {
                            List<CRMApp.Models.CRM.Area> lstAreas = JsonConvert.DeserializeObject<List<CRMApp.Models.CRM.Area>>(response);
                            if (lstAreas != null && lstAreas.Count > 0)
                            {
                                City = lstAreas.FirstOrDefault().Town;
                                // The state text from the server must equal a state description
                                // apart from letter case, for example "kerala" matches "Kerala";
                                // any other spelling gives -1.
                                StateIndex = StateSource.FindIndex(x => x.Equals(lstAreas.FirstOrDefault().State, StringComparison.OrdinalIgnoreCase));
                            }
                            else
                            {
                                await Application.Current.MainPage.DisplayAlert("", "No address found for given pincode", "Ok");
                                City = "";
                                StateIndex = -1;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Reports the exception to App Center together with a view model and
                        // method name pair, so the error can be traced without any message shown
                        // to the user.
                        Dictionary<String, String> exceptionlist = new Dictionary<String, String>() { { "PropertyAssetPageViewModel", "AddressAreaCitySearch" } };
                        Crashes.TrackError(ex, exceptionlist);
                    }
                    // Placed after the try so that a failed lookup still clears the busy flag.
                    IsLoading = false;
                }
            }
        }
        /// <summary>
        /// Saves the form in this order: internet check, busy check, required-field checks, PIN
        /// length, attaching document strings, confirmation, then building and sending the model.
        /// Each failed check goes through DisplayError and returns at once, so only the first
        /// missing field is reported; an empty owner name, for example, gives "* Please provide
        /// Owner Name".
        /// </summary>
        public async void SubmitDetails()
        {
            // Checked before the busy flag and before any field, so an offline device gets this
            // alert even while another call is running.
            if (!CheckInternet.DoIHaveInternet())
            {
                await Application.Current.MainPage.DisplayAlert("SourceCloud!", "No Internet Connection", "Ok");
                return;
            }
            if (!IsLoading)
            {
                if (CategoryIndex == -1)
                {
                    DisplayError("Category"); return;
                }
                if (String.IsNullOrEmpty(OwnerName))
                {
                    DisplayError("Owner Name"); return;
                }
                if (ownershipIndex == -1)
                {
                    DisplayError("Ownership Index"); return;
                }
                // Only negative amounts are rejected; zero passes for both Ownership and Value.
                if (Ownership < 0)
                {
                    DisplayError("Ownership"); return;
                }
                if (Value < 0)
                {
                    DisplayError("Value"); return;
                }
                if (StateIndex == -1)
                {
                    DisplayError("State"); return;
                }
                if (String.IsNullOrEmpty(East))
                {
                    DisplayError("East"); return;
                }
                if (String.IsNullOrEmpty(West))
                {
                    DisplayError("West"); return;
                }
                if (String.IsNullOrEmpty(North))
                {
                    DisplayError("North"); return;
                }
                if (String.IsNullOrEmpty(South))
                {
                    DisplayError("South"); return;
                }
                if (String.IsNullOrEmpty(City))
                {
                    DisplayError("City Name"); return;
                }
                if (String.IsNullOrEmpty(Address1))
                {
                    DisplayError("Address Line1"); return;
                }
                if (String.IsNullOrEmpty(Address2))
                {
                    DisplayError("Address Line2"); return;
                }
                if (String.IsNullOrEmpty(Area))
                {
                    DisplayError("Area Name"); return;
                }
                if (String.IsNullOrEmpty(PinCode))
                {
                    DisplayError("PIN Code"); return;
                }
                if (LocationIndex == -1)
                {
                    DisplayError("Location"); return;
                }
                // Runs after the emptiness check, so it only sees non-empty codes; "56001" fails
                // here with the fixed length message. Only the length is checked, not whether the
                // characters are digits.
                if (PinCode.Length != 6)
                {
                    ErrorVisible = true;
                    ErrorMessage = "* PIN Code must be  6 digit number";
                    IsLoading = false;
                    return;
                }

                // Copies each slot's base64 string onto the pending upload whose DocumentTypeId is
                // the key of the chosen type. If both slots pick the same type, the second
                // assignment overwrites the first.
                if(Doctype1 != -1)
                {
                    lstDocs.Where(x => x.DocumentTypeId == lstAllCustomerDocTypes.ElementAt(Doctype1).Key).FirstOrDefault().UploadFile = Doc1String;
                }
                if(Doctype2 != -1)
                {
                    lstDocs.Where(x => x.DocumentTypeId == lstAllCustomerDocTypes.ElementAt(Doctype2).Key).FirstOrDefault().UploadFile = Doc2String;
                }

                // The busy flag is set before the confirmation dialog, so repeated taps while the
                // dialog is open are ignored; answering No clears the flag and returns.
                IsLoading = true;
                bool answer = await Application.Current.MainPage.DisplayAlert("SourceCloud",
                    "Are you sure to Save Details", "Yes", "No");
                if (answer == false)
                {
                    IsLoading = false;
                    return;
                }
                try
                {
                    PropertyLoanAssetModel propertyAssetDetail = new PropertyLoanAssetModel();
                    propertyAssetDetail.LeadDetailId = LeadId;
                    propertyAssetDetail.objPropertyAssetDetail = new PropertyAssetDetail();
                    // Picker indexes become keys here through ElementAt on the dictionary that
                    // built each list; the required ones were checked above to differ from -1.
                    propertyAssetDetail.objPropertyAssetDetail.PropertyCategoryTypeId = categorySource.ElementAt(CategoryIndex).Key;
                    propertyAssetDetail.objPropertyAssetDetail.OwnerName = OwnerName;
                    propertyAssetDetail.objPropertyAssetDetail.OwnerShip = ownershipSource.ElementAt(ownershipIndex).Key;
                    propertyAssetDetail.objPropertyAssetDetail.OwnerShipPercentage = Ownership;
                    propertyAssetDetail.objPropertyAssetDetail.Value = Value;
                    propertyAssetDetail.objPropertyAssetDetail.PartnershipDetails = PartnershipDetails;
                    propertyAssetDetail.objPropertyAssetDetail.DateOfRegistration = DateOfRegistration;
                    // Optional pickers: a -1 index leaves the property at its default instead of
                    // indexing the dictionary.
                    if (PropertyStatusIndex != -1)
                        propertyAssetDetail.objPropertyAssetDetail.PropertyStatus = propertyStatusSource.ElementAt(PropertyStatusIndex).Key;
                    propertyAssetDetail.objPropertyAssetDetail.ReferenceNo = ReferenceNo;
                    propertyAssetDetail.objPropertyAssetDetail.NoOfUnits = NoOfFloors;
                    propertyAssetDetail.objPropertyAssetDetail.PropertyArea = PropertyArea;
                    if (PropertyAreaIndex != -1)
                        propertyAssetDetail.objPropertyAssetDetail.PropertyDimensionTypeId = propertyAreaSource.ElementAt(PropertyAreaIndex).Key;
                    if (ImpairmentIndex != -1)
                        propertyAssetDetail.objPropertyAssetDetail.ImpairmentReference = impairmentSource.ElementAt(ImpairmentIndex).Key;
                    propertyAssetDetail.objPropertyAssetDetail.AreaDimension = AreaDimensions;
                    propertyAssetDetail.objPropertyAssetDetail.LandValue = LandValue;
                    propertyAssetDetail.objPropertyAssetDetail.PropertyAge = PropertyAge;
                    if (RegisterIndex != -1)
                        propertyAssetDetail.objPropertyAssetDetail.PattaIssuingProperty = registerSource.ElementAt(RegisterIndex).Key;
                    propertyAssetDetail.objPropertyAssetDetail.CoveredAreaValue = CoveredAreaValue;
                    propertyAssetDetail.objPropertyAssetDetail.NewConstructionArea = ConstructionArea;
                    propertyAssetDetail.objPropertyAssetDetail.NewConstructionAreaValue = ConstructionValue;
                    if (CompletionStatusIndex != -1)
                        propertyAssetDetail.objPropertyAssetDetail.CompletionStatusId = completionStatusSource.ElementAt(CompletionStatusIndex).Key;
                    propertyAssetDetail.objPropertyAssetDetail.GovtValue = GovtValue;
                    propertyAssetDetail.objPropertyAssetDetail.DistressedValuation = DistressedValuation;
                    propertyAssetDetail.objPropertyAssetDetail.IsConsiderForValuation = IsConsider;
                    propertyAssetDetail.objPropertyAssetDetail.East = East;
                    propertyAssetDetail.objPropertyAssetDetail.West = West;
                    propertyAssetDetail.objPropertyAssetDetail.North = North;
                    propertyAssetDetail.objPropertyAssetDetail.South = South;
                    // StateIndex may come from the user or from the pincode lookup; either way it
                    // points into stateSource's order.
                    propertyAssetDetail.objPropertyAssetDetail.StateId = stateSource.ElementAt(StateIndex).Key;
                    propertyAssetDetail.objPropertyAssetDetail.Town = City;
                    propertyAssetDetail.objPropertyAssetDetail.AddressLine1 = Address1;
                    propertyAssetDetail.objPropertyAssetDetail.AddressLine2 = Address2;
                    propertyAssetDetail.objPropertyAssetDetail.Area = Area;
                    propertyAssetDetail.objPropertyAssetDetail.PostCode = PinCode;
                    propertyAssetDetail.objPropertyAssetDetail.Location = locationSource.ElementAt(LocationIndex).Key;
                    propertyAssetDetail.objPropertyAssetDetail.Remarks = comment;
                    propertyAssetDetail.objPropertyAssetDetail.LandMark = Landmark;
                    // Entries whose UploadFile is null are left out of the request.
                    propertyAssetDetail.objPropertyAssetDetail.lstUploadedDocuments = lstDocs.Where(x => x.UploadFile != null).ToList();

                    // The whole model is serialized to JSON and sent in one call. The reply counts
                    // as a failure when it is null or contains the text "An error has occurred".
                    var jsonString = await CRMCalls.SavePropertyLoanAsset(JsonConvert.SerializeObject(propertyAssetDetail));
                    if (jsonString != null && !jsonString.Contains("An error has occurred"))
                    {
                        // On success the reply is parsed as a JSON object, read as
                        // LeadOtherDetailsModel, and passed with the lead id to the next page. A
                        // reply that is not a JSON object throws, and the catch shows the failure
                        // alert.
                        var res = JsonConvert.DeserializeObject<LeadOtherDetailsModel>(JObject.Parse(jsonString).ToString());
                        var navigationParams = new NavigationParameters();
                        navigationParams.Add("LeadId", propertyAssetDetail.LeadDetailId);
                        navigationParams.Add("LeadDetails", res);
                        await _navigationService.NavigateAsync("LeadOtherDetailsPage", navigationParams);
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("SourceCloud!", "Failed to submit details", "Ok");
                    }
                }
                catch
                {
                    await Application.Current.MainPage.DisplayAlert("SourceCloud!", "Failed to submit details", "Ok");
                }
                // Reached after both the success and the failure paths, so the busy flag is
                // cleared either way.
                IsLoading = false;
            }
        }
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Prism calls this before the page appears. Any parameters at all are expected to include
        /// LeadId. LeadDetails is optional, and the cast gives null if the value is of another
        /// type. The document types are loaded on each navigation to the page, whether or not
        /// parameters were passed.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                LeadId = int.Parse(parameters["LeadId"].ToString());


                if (parameters.ContainsKey("LeadDetails"))
                {
                    LeadDetails = parameters["LeadDetails"] as LeadDetailsRootObject;
                }
            }
            GetCustomerDocsMappings();
        }
        /// <summary>
        /// Shows "* Please provide " followed by the field label and clears the busy flag, so the
        /// user can submit again after correcting the field.
        /// </summary>
        private void DisplayError(String msg)
        {
            ErrorVisible = true;
            ErrorMessage = "* Please provide "+ msg;
            IsLoading = false;
        }

        /// <summary>
        /// Document type mappings from the last load; lstAllCustomerDocTypes and lstDocs are built
        /// from it.
        /// </summary>
        List<UploadDocumentTypesByProduct> uploadDocumentTypesByProduct;

        /// <summary>
        /// Fetches the upload document types for the product id passed below and builds both the
        /// picker list and one pending UploadDocument per type. Dictionary.Add throws on a repeated
        /// DocumentTypeId. The empty catch ends the load at that point, and the entries added so
        /// far are kept.
        /// </summary>
        private async void GetCustomerDocsMappings()
        {
            if (!IsLoading)
            {
                try
                {
                    // The product id is fixed in the call; every instance of this page asks for
                    // the same document type set.
                    var jsonString = await CRMCalls.GetAllUploadDocumentTypesByProductId(9);
                    if (jsonString != null)
                    {
                        uploadDocumentTypesByProduct = JsonConvert.DeserializeObject<List<CRMApp.Models.CRM.UploadDocumentTypesByProduct>>(jsonString.ToString());
                        foreach (var item in uploadDocumentTypesByProduct)
                        {
                            lstAllCustomerDocTypes.Add(item.DocumentTypeId, item.UploadDocumentTypes.Description);
                        }
                        // Built from the dictionary after it is filled, so a picker index here
                        // matches ElementAt on lstAllCustomerDocTypes.
                        Doctypes = lstAllCustomerDocTypes.Select(x => x.Value).ToList();

                        foreach (var item in lstAllCustomerDocTypes)
                        {
                            // Each entry holds the type key, today's date without the time, and a
                            // file name built from the type's description with spaces replaced by
                            // underscores; for example "Sale Deed" becomes "Sale_Deed.jpg".
                            // SubmitDetails fills UploadFile later.
                            lstDocs.Add(new UploadDocument
                            {
                                DocumentTypeId = item.Key,
                                EntityTypeId = EvtatoEntities.Property,
                                UploadDate = DateTime.Now.Date,
                                FromBulkAssets = true,
                                DocumentName = item.Value.Replace(" ", "_")+ ".jpg"
                            });
                            
                        }
                    }
                }
                catch (Exception)
                {
                }
                IsLoading = false;
            }
        }

        void Doc2Selected(object obj)
        {

        }

        void Doc1Selected(object obj)
        {

        }

        /// <summary>
        /// Requires a document type for slot 2 before capture. It then opens the camera or gallery
        /// choice and marks slot 2 as the target that CameraChoosen or GalleryChoosen will fill.
        /// </summary>
        private async void Doc2Capture(object obj)
        {
            if(Doctype2 == -1)
            {
                await Application.Current.MainPage.DisplayAlert("","Please select Document Type","Ok");
                return;
            }
            CamAction = true;
            if (CamAction)
            {
                isDoc1 = false;
                isDoc2 = true;
            }
        }

        /// <summary>
        /// Requires a type for slot 1, then marks slot 1 as the target; afterwards exactly one of
        /// isDoc1 and isDoc2 is true.
        /// </summary>
        private async void Doc1Capture(object obj)
        {
            if (Doctype1 == -1)
            {
                await Application.Current.MainPage.DisplayAlert("", "Please select Document Type","Ok");
                return;
            }
            CamAction = true;
            if (CamAction)
            {
                isDoc1 = true;
                isDoc2 = false;
            }
        }

        /// <summary>
        /// Closes the camera or gallery choice without changing the target slot or any image.
        /// </summary>
        void CancelChoosen(object obj)
        {
            CamAction = false;
        }

        /// <summary>
        /// Target slot flags set by the capture commands. Both start false, so the camera and
        /// gallery handlers do nothing before a capture command has run.
        /// </summary>
        bool isDoc1 = false;
        bool isDoc2 = false;
        /// <summary>
        /// Takes a photo for the slot chosen by the last capture command. It closes the chooser
        /// first and initializes the media plugin. It returns after an alert when no camera is
        /// available, and returns silently when the user cancels, which gives a null file. Any
        /// exception is ignored.
        /// </summary>
        private async void CameraChoosen()
        {
            try
            {
                CamAction = false;
                // Photos Capture/Pick
                var data = new MemoryStream();
                await CrossMedia.Current.Initialize();
                if (isDoc1)
                {
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await Application.Current.MainPage.DisplayAlert("No Camera", ":( No camera available.", "Ok");
                        return;
                    }

                    var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                    {
                        Directory = "Sample",
                        Name = "doc1.jpg",
                        PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small,
                        CompressionQuality=100,
                        CustomPhotoSize=100,
                        AllowCropping = true
                    });

                    if (file == null)
                        return;
                    // For slot 1 the photo bytes are copied into memory before the file is
                    // disposed, so the preview can be rebuilt from the byte array later.
                    file.GetStream().CopyTo(data);
                    file.Dispose();
                    var imageData = data.ToArray();
                    // The upload string is the base64 of the bytes after the platform
                    // IMediaService resizes them, while the preview below shows the bytes before
                    // resizing.
                    Doc1String = Convert.ToBase64String(DependencyService.Get<IMediaService>().ResizeImageBasedOnMegaPixels(imageData));
                    data.Dispose();
                    // The stream factory creates a new MemoryStream over the same bytes each time
                    // the image is loaded.
                    Doc1ImageSource = ImageSource.FromStream(() => new MemoryStream(imageData));
                }
                else if (isDoc2)
                {
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await Application.Current.MainPage.DisplayAlert("No Camera", ":( No camera available.", "Ok");
                        return;
                    }

                    var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                    {
                        Directory = "Sample",
                        Name = "doc2.jpg",
                        PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small,
                        CompressionQuality = 100,
                        CustomPhotoSize = 100,
                        AllowCropping = true
                    });

                    if (file == null)
                        return;
                    Doc2ImageSource = ImageSource.FromStream(() =>
                    {
                        var stream = file.GetStream();
                        file.GetStream().CopyTo(data);
                        file.Dispose();
                        var imageData = data.ToArray();
                        Doc2String = Convert.ToBase64String(DependencyService.Get<IMediaService>().ResizeImageBasedOnMegaPixels(imageData));
                        data.Dispose();
                        return stream;
                    });
                }
            }
            catch (Exception)
            {
                //Ignore
            }
         }
        /// <summary>
        /// Uses the same flow as CameraChoosen but picks an existing photo from the library. It
        /// shows an alert and returns when picking is not supported, and returns silently when the
        /// user cancels.
        /// </summary>
        private async void GalleryChoosen(object obj)
        {
            try
            {
                CamAction = false;
                //Choose From Photos
                var data = new MemoryStream();
                await CrossMedia.Current.Initialize();
                if (isDoc1)
                {
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        await Application.Current.MainPage.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "Ok");
                        return;
                    }
                    var file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                    {
                        PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small,
                        CompressionQuality=100,
                        CustomPhotoSize=100
                    });

                    if (file == null)
                        return;

                    Doc1ImageSource = ImageSource.FromStream(() =>
                    {
                        var stream = file.GetStream();
                        file.GetStream().CopyTo(data);
                        file.Dispose();
                        var imageData = data.ToArray();
                        Doc1String = Convert.ToBase64String(DependencyService.Get<IMediaService>().ResizeImageBasedOnMegaPixels(data.ToArray()));
                        data.Dispose();
                        return stream;
                    });
                }
                else if (isDoc2)
                {
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        await Application.Current.MainPage.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "Ok");
                        return;
                    }
                    var file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                    {
                        PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small,
                        CompressionQuality = 100,
                        CustomPhotoSize = 100
                    });

                    if (file == null)
                        return;

                    Doc2ImageSource = ImageSource.FromStream(() =>
                    {
                        var stream = file.GetStream();
                        file.GetStream().CopyTo(data);
                        file.Dispose();
                        var imageData = data.ToArray();
                        Doc2String = Convert.ToBase64String(DependencyService.Get<IMediaService>().ResizeImageBasedOnMegaPixels(data.ToArray()));
                        data.Dispose();
                        return stream;
                    });
                }
            }
            catch (Exception)
            {
                //Ignore
            }
        }
        /// <summary>
        /// Asks for confirmation before replacing slot 2's preview; nothing happens while the slot
        /// has no preview.
        /// </summary>
        private async void RemoveDoc2(Object obj)
        {
            if(Doc2ImageSource != null)
            {
                bool answer = await Application.Current.MainPage.DisplayAlert("",
                "Are you sure.You want to delete the Document", "Yes", "No");
                if (answer == true)
                {
                    Doc2ImageSource = ImageSource.FromFile("");
                }
                
            }
            
        }
        /// <summary>
        /// Asks for confirmation, then replaces slot 1's preview and sets Doc1String to null. With
        /// a null string, a chosen slot 1 type gets a null UploadFile and is dropped from the save
        /// request.
        /// </summary>
        private async void RemoveDoc1(Object obj)
        {
            if (Doc1ImageSource != null)
            {
                bool answer = await Application.Current.MainPage.DisplayAlert("",
                "Are you sure.You want to delete the Document", "Yes", "No");
                if (answer == true)
                {
                    Doc1ImageSource = ImageSource.FromFile("");
                    Doc1String = null;
                }
            }
        }

        List<String> _docTypes = new List<string>();
        /// <summary>
        /// Maps document type keys to their descriptions and is filled in GetCustomerDocsMappings;
        /// its order defines what Doctype1 and Doctype2 point to.
        /// </summary>
        Dictionary<int, String> lstAllCustomerDocTypes = new Dictionary<int, string>();
        /// <summary>
        /// Holds one pending upload per document type, created at load; SubmitDetails adds file
        /// data to it. It is a plain public field, not a bindable property.
        /// </summary>
        public List<UploadDocument> lstDocs = new List<UploadDocument>();

        ImageSource _doc1Source;
        ImageSource _doc2Source;
        /// <summary>
        /// Both slots start with no document type chosen.
        /// </summary>
        int doctype1=-1, doctype2=-1;
        bool _camAction;
        /// <summary>
        /// Base64 of the resized images for the two slots; both start empty and are set by the
        /// camera and gallery handlers.
        /// </summary>
        String Doc1String="", Doc2String="";
        #endregion
    }
}
