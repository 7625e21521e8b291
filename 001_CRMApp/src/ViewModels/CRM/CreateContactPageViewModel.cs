/*
 * View model for creating an individual customer contact: it gathers the contact's details,
 * validates them and posts them to the CRM service. The constructor fills the salutation, gender,
 * state and country pickers from enums and starts loading centres. OnNavigatingTo reads the
 * navigation parameters (picker result, lead, enquiry, Aadhaar scan), then loads validation
 * regexes, organisation UDFs, country address UDFs, tags and KYC document slots, and tells the
 * page through MessagingCenter which extra sections to build. SaveContact checks the fields in a
 * fixed order, rejects Aadhaar or PAN numbers that already belong to a customer, asks for
 * confirmation, builds a CustomerModal and sends it to the create endpoint or the lead endpoint
 * depending on LeadId. IsLoading doubles as a busy flag that blocks overlapping pincode lookups,
 * duplicate checks and saves.
 */
using CRMApp.Interfaces;
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels.CRM
{
    /// <summary>
    /// Prism calls the INavigationAware methods around navigation. Only OnNavigatingTo does any
    /// work here.
    /// </summary>
    public class CreateContactPageViewModel : BindableBase, INavigationAware
    {
        #region Variables
        readonly INavigationService _navigationService;
        /// <summary>
        /// Both default to 0. A LeadId of 0 sends the save to CreateContact, and any other value
        /// sends it to SaveNewContactForLead. A BorrowerTypeId of 1 also sets GuarantorTypeId to 1.
        /// </summary>
        int LeadId, BorrowerTypeId;
        bool isfromenquiry;
        Enquiries enquirydetails;
        /// <summary>
        /// Validation regexes parsed from the service. SaveContact picks them by position with
        /// ElementAt, not by key, so the order of entries in the returned JSON decides which
        /// pattern checks which field.
        /// </summary>
        Dictionary<int, string> lstValidations = new Dictionary<int, string>();
        /// <summary>
        /// Each dictionary maps an id to display text. The matching picker shows the Values in the
        /// same order, so picker index n maps back to its id through ElementAt(n).
        /// </summary>
        Dictionary<int, string> lstcenters = new Dictionary<int, string>();
        Dictionary<int, string> salutations = new Dictionary<int, string>();
        Dictionary<int, string> genders = new Dictionary<int, string>();
        Dictionary<int, string> states = new Dictionary<int, string>();
        /// <summary>
        /// Tags from the service. Their names fill Tags, and their ids are looked up by name when
        /// saving.
        /// </summary>
        List<Tagging> lstTags = new List<Tagging>();
        #endregion

        #region Page members
        /// <summary>
        /// lstOrgUDF holds the organisation's UDF definitions. lstAnsOrgUDF holds the answered UDFs
        /// that SaveContact validates and reads with UserAns.
        /// </summary>
        public List<OrganizationUDF> lstOrgUDF = new List<OrganizationUDF>();
        public List<OrganizationUDF> lstAnsOrgUDF = new List<OrganizationUDF>();
        public List<OrganizationUDF> lstOrganisationUDF = new List<OrganizationUDF>();
        public List<CountryAddress> countryData = new List<CountryAddress>();
        /// <summary>
        /// Address fields used when IsAddrUDF is set. AddressKey 0 to 6 supply, in turn, address
        /// line, area, town, postcode, state id, landmark and police station.
        /// </summary>
        public List<CountryAddressJsonData> lstCountryAddressUDF = new List<CountryAddressJsonData>();
        public List<AddrDDl> lstCountryStates = new List<AddrDDl>();
        public List<AddrDDl> lstCountryTowns = new List<AddrDDl>();
        public List<AddrDDl> lstCountryAreas = new List<AddrDDl>();
        /// <summary>
        /// One slot per KYC document type. Only slots whose UploadFile is set are sent with the
        /// customer.
        /// </summary>
        public List<UploadDocument> lstDocs = new List<UploadDocument>();
        /// <summary>
        /// Names of the chosen tags. At save time each name becomes its TaggingId, and a name that
        /// is not in lstTags becomes 0.
        /// </summary>
        public List<string> tags = new List<string>();
        public List<string> lstCountry { get; set; }
        public ContactAccount AccountModel { get; } = new ContactAccount();
        /// <summary>
        /// isScanner is set once an Aadhaar scan result is applied. The duplicate flags keep the
        /// latest results of ValidateAadhaar and PanCardChanged.
        /// </summary>
        public bool isScanner, DuplicateAadhaar, DuplicatePan;
        public bool IsAddrUDF { get; set; }
        public string AadarCard { get; set; }
        public string PANCard { get; set; }
        /// <summary>
        /// Holds the concatenated country-UDF address. SaveContact fills it only while it is null,
        /// so an earlier value is kept.
        /// </summary>
        public class ContactAccount
        {
            public string BC_CONTACTADDRESSCONCAT { get; set; }
        }
        #endregion

        #region Properties
        string _title;
        public string Title { get { return _title; } set { SetProperty(ref _title, value); } }
        bool _isLoading;
        public bool IsLoading { get { return _isLoading; } set { SetProperty(ref _isLoading, value); } }
        List<string> _centers = new List<string>();
        public List<string> Centers { get { return _centers; } set { SetProperty(ref _centers, value); } }
        int _centerIndex = -1;
        public int CenterIndex { get { return _centerIndex; } set { SetProperty(ref _centerIndex, value); } }
        public List<string> Salutations { get; set; }
        int _salIndex = -1;
        public int SalIndex { get { return _salIndex; } set { SetProperty(ref _salIndex, value); } }
        public List<string> Genders { get; set; }
        int _genderIndex = -1;
        public int GenderIndex { get { return _genderIndex; } set { SetProperty(ref _genderIndex, value); } }
        string _fName;
        public string FirstName { get { return _fName; } set { SetProperty(ref _fName, value); } }
        string _middleName;
        public string MiddleName { get { return _middleName; } set { SetProperty(ref _middleName, value); } }
        string _lName;
        public string LastName { get { return _lName; } set { SetProperty(ref _lName, value); } }
        /// <summary>
        /// DOB starts at the current moment. MinDate and MaxDOBDate bound the date picker and are
        /// narrowed to a single year when a scan gives only a birth year.
        /// </summary>
        DateTime _dob = DateTime.Now;
        public DateTime DOB { get { return _dob; } set { SetProperty(ref _dob, value); } }
        DateTime minDate = new DateTime(1900, 1, 1);
        public DateTime MinDate { get { return minDate; } set { SetProperty(ref minDate, value); } }
        DateTime maxDOBDate = DateTime.Now;
        public DateTime MaxDOBDate { get { return maxDOBDate; } set { SetProperty(ref maxDOBDate, value); } }
        string _father;
        public string FatherName { get { return _father; } set { SetProperty(ref _father, value); } }
        string _mobileNumber;
        public string MobileNumber { get { return _mobileNumber; } set { SetProperty(ref _mobileNumber, value); } }
        string _email;
        public string Email { get { return _email; } set { SetProperty(ref _email, value); } }
        string _income;
        public string Income { get { return _income; } set { SetProperty(ref _income, value); } }
        string _passport;
        public string Passport { get { return _passport; } set { SetProperty(ref _passport, value); } }
        string _passportLabel = "Passport";
        public string PassportLabel { get { return _passportLabel; } set { SetProperty(ref _passportLabel, value); } }
        public List<string> States { get; set; }
        int _stateIndex = -1;
        public int StateIndex { get { return _stateIndex; } set { SetProperty(ref _stateIndex, value); } }
        string _pinCode;
        public string PinCode { get { return _pinCode; } set { SetProperty(ref _pinCode, value); } }
        string _city;
        public string City { get { return _city; } set { SetProperty(ref _city, value); } }
        string _address;
        public string Address { get { return _address; } set { SetProperty(ref _address, value); } }
        string _area;
        public string Area { get { return _area; } set { SetProperty(ref _area, value); } }
        string _landMark;
        public string LandMark { get { return _landMark; } set { SetProperty(ref _landMark, value); } }
        List<string> _tags = new List<string>();
        public List<string> Tags { get { return _tags; } set { SetProperty(ref _tags, value); } }
        /// <summary>
        /// Set to false after a scan, so name fields taken from the card cannot be edited.
        /// </summary>
        bool _nameEnable = true;
        public bool NameEnable { get { return _nameEnable; } set { SetProperty(ref _nameEnable, value); } }
        ImageSource _customerSource;
        public ImageSource CustomerImageSource { get { return _customerSource; } set { SetProperty(ref _customerSource, value); } }
        string _customerLbl;
        public string CustomerLbl { get { return _customerLbl; } set { SetProperty(ref _customerLbl, value); } }
        /// <summary>
        /// Base64 text of the resized customer photo. SaveContact refuses to save while it is
        /// empty.
        /// </summary>
        string CustomerString;
        /// <summary>
        /// True while the camera/gallery/cancel choice is on screen.
        /// </summary>
        bool _camAction;
        public bool CamAction { get { return _camAction; } set { SetProperty(ref _camAction, value); } }
        #endregion

        #region Commands
        public ICommand TapLogoutCommand { get; set; }
        public ICommand SearchCenterCommand { get; set; }
        public ICommand PincodeChanged { get; set; }
        public ICommand CaptureCustomerCommand { get; set; }
        public ICommand CameraSelected { get; set; }
        public ICommand GallerySelected { get; set; }
        public ICommand CancelSelected { get; set; }
        public ICommand SaveCommand { get; set; }
        #endregion

        /// <summary>
        /// Builds the pickers synchronously and starts loading centres. Everything else is loaded
        /// in OnNavigatingTo.
        /// </summary>
        public CreateContactPageViewModel(INavigationService navigationService)
        {
            Title = "Create Contact";
            _navigationService = navigationService;
            TapLogoutCommand = new Command(LogOut);
            SearchCenterCommand = new Command(SearchCenter);
            PincodeChanged = new Command(AreaCitySearch);
            CaptureCustomerCommand = new Command(() => CamAction = true);
            CameraSelected = new Command(() => PickPhoto(true));
            GallerySelected = new Command(() => PickPhoto(false));
            CancelSelected = new Command(() => CamAction = false);
            SaveCommand = new Command(SaveContact);

            // Salutation text is the enum member name, while gender and state text come from enum
            // descriptions.
            foreach (var val in Enum.GetValues(typeof(enumSalutations)))
                salutations.Add((int)val, val.ToString());
            Salutations = salutations.Select(a => a.Value).ToList();
            foreach (var val in Enum.GetValues(typeof(Gender)))
                genders.Add((int)val, AppConstants.GetEnumDescription((Enum)val).ToString());
            Genders = genders.Select(g => g.Value).ToList();
            foreach (var val in Enum.GetValues(typeof(States)))
                states.Add((int)val, AppConstants.GetEnumDescription((Enum)val).ToString());
            States = states.Select(a => a.Value).ToList();
            lstCountry = Enum.GetValues(typeof(Countries)).Cast<Enum>().Select(c => AppConstants.GetEnumDescription(c).ToString()).ToList();
            // Runs without being awaited, so Centers stays empty until the service call returns.
            GetCenters();
        }

        public void OnNavigatedFrom(INavigationParameters parameters) { }

        public void OnNavigatedTo(INavigationParameters parameters) { }

        /// <summary>
        /// Runs before the page appears and each time navigation returns to it. async void means
        /// callers do not wait for the service loads below.
        /// </summary>
        public async void OnNavigatingTo(INavigationParameters parameters)
        {
            // Coming back from PickerSearchPage: only the selected centre index is taken, and the
            // early return keeps the remaining data from being loaded again.
            if (parameters.ContainsKey("PickerResult"))
            {
                if ((bool)parameters["CenterPicker"])
                    CenterIndex = (int)parameters["PickerResult"];
                return;
            }
            if (parameters.ContainsKey("LeadId"))
                LeadId = int.Parse(parameters["LeadId"].ToString());
            if (parameters.ContainsKey("BorrowerTypeId"))
                BorrowerTypeId = int.Parse(parameters["BorrowerTypeId"].ToString());
            if (parameters.ContainsKey("IsFromEnquiry"))
                isfromenquiry = bool.Parse(parameters["IsFromEnquiry"].ToString());
            if (parameters.ContainsKey("EnquiryDetails"))
            {
                enquirydetails = parameters["EnquiryDetails"] as Enquiries;
                if (enquirydetails != null)
                {
                    FirstName = enquirydetails.Name;
                    LastName = enquirydetails.LastName;
                    // A mobile number of 0 or less leaves the field empty instead of showing "0".
                    MobileNumber = enquirydetails.Mobile > 0 ? enquirydetails.Mobile.ToString() : null;
                    Email = enquirydetails.Email;
                }
            }
            if (parameters.ContainsKey("ScanResult"))
            {
                try
                {
                    AData dl = parameters["ScanResult"] as AData;
                    isScanner = true;
                    AadarCard = dl.auid;
                    // The first word of the scanned name becomes FirstName and the remaining
                    // words, joined with spaces, become LastName. "A B C" gives "A" and "B C".
                    var list = dl.aname.Split(' ').ToList();
                    FirstName = list[0];
                    list.RemoveAt(0);
                    LastName = string.Join(" ", list);
                    // "M" or "Male" (any case) selects index 0 for both gender and salutation, and
                    // anything else selects 1. The first two members of each enum must therefore
                    // correspond.
                    GenderIndex = SalIndex = dl.agender == "M" || dl.agender.Equals("Male", StringComparison.InvariantCultureIgnoreCase) ? 0 : 1;
                    // Uses the guardian name when the care-of text is empty. Otherwise it drops
                    // the first four characters of the care-of text and trims the rest: "abcdXYZ "
                    // becomes "XYZ".
                    FatherName = string.IsNullOrEmpty(dl.aco) ? dl.agname : dl.aco.Substring(4).Trim();
                    PinCode = dl.apc;
                    City = dl.adist;
                    Area = dl.avtc;
                    // Joins only the non-empty parts. House "12" with an empty street and locality
                    // "L" gives "12, L".
                    Address = string.Join(", ", new[] { dl.ahouse, dl.astreet, dl.aloc }.Where(a => !string.IsNullOrEmpty(a)));
                    // FindIndex returns -1 when the scanned state matches no picker entry, which
                    // leaves the state unselected.
                    StateIndex = States.FindIndex(x => x.Equals(dl.astate, StringComparison.OrdinalIgnoreCase));
                    if (dl.adob != null)
                        DOB = DateTime.Parse(dl.adob);
                    else if (dl.ayob != null)
                    {
                        // With only a birth year, the picker is limited to that calendar year:
                        // year 1985 allows 1 Jan 1985 through 31 Dec 1985. The "DOB" message tells
                        // the page.
                        MinDate = new DateTime(int.Parse(dl.ayob), 1, 1);
                        MaxDOBDate = new DateTime(int.Parse(dl.ayob), 12, 31);
                        MessagingCenter.Send(this, "DOB");
                    }
                    NameEnable = false;
                }
                catch (Exception) { }
            }
            // These loads run one after another. An exception in any of them skips all the later
            // ones and is only reported to App Center.
            try
            {
                var regex = await CRMCalls.GetRegExValidators();
                if (regex != null)
                    lstValidations = JsonConvert.DeserializeObject<Dictionary<int, string>>(regex);
                var udf = await CRMCalls.GetAllCustomerUDFs(int.Parse(AppConstants.organisation_id));
                // A null response, or JSON that parses to null, leaves an empty list.
                // lstOrganisationUDF and AppConstants.OrgUdf then refer to that same list object.
                lstOrgUDF = udf != null ? JsonConvert.DeserializeObject<List<OrganizationUDF>>(udf) ?? new List<OrganizationUDF>() : new List<OrganizationUDF>();
                lstOrganisationUDF = lstOrgUDF;
                AppConstants.OrgUdf = lstOrgUDF;
                // Each message is sent only when there is data, so the page builds UDF,
                // address-UDF or KYC sections only when they are needed.
                if (lstOrgUDF.Count > 0)
                    MessagingCenter.Send(this, "OrgUDF");
                var addr = await CRMCalls.GetCountryAddressUDF(int.Parse(AppConstants.organisation_id));
                if (addr != null)
                {
                    countryData = JsonConvert.DeserializeObject<List<CountryAddress>>(addr) ?? new List<CountryAddress>();
                    if (countryData.Count > 0)
                        MessagingCenter.Send(this, "AddrUDF");
                }
                var json = await CRMCalls.GetTags(19);
                if (json != null)
                {
                    lstTags = JsonConvert.DeserializeObject<List<Tagging>>(json);
                    Tags = lstTags.Select(x => x.Name).ToList();
                }
                // KYCIndividualDocs is a comma-separated list of document type ids. "3,5" creates
                // two slots, each named after its type description with spaces replaced by
                // underscores and ".jpg" appended. A null list gives no slots, and a non-numeric
                // id throws into the catch below.
                lstDocs = AppConstants.loginModel.KYCIndividualDocs?.Split(',').Select(item => new UploadDocument
                {
                    DocumentTypeId = Int32.Parse(item),
                    EntityTypeId = EvtatoEntities.Customer,
                    UploadDate = DateTime.Now.Date,
                    DocumentName = AppConstants.GetEnumDescription((UploadDocumentTypes)Int32.Parse(item)).Replace(" ", "_") + ".jpg"
                }).ToList() ?? new List<UploadDocument>();
                if (lstDocs.Count > 0)
                    MessagingCenter.Send(this, "KYC");
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "CreateContactPageViewModel", "OnNavigatingTo" } });
            }
        }

        /// <summary>
        /// Loads centres as CentreId→CentreName. A duplicate CentreId makes ToDictionary throw, and
        /// the empty catch then leaves Centers unchanged.
        /// </summary>
        private async void GetCenters()
        {
            try
            {
                var json = await CRMCalls.GetCentresByBranchId(0);
                if (json != null)
                {
                    lstcenters = JsonConvert.DeserializeObject<List<CRMApp.Models.Centers.Centre>>(json).ToDictionary(x => x.CentreId, y => y.CentreName);
                    Centers = lstcenters.Select(x => x.Value).ToList();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Opens the search picker with all centre names. The chosen index comes back as
        /// PickerResult with CenterPicker=true and is handled at the top of OnNavigatingTo.
        /// </summary>
        private async void SearchCenter()
        {
            NavigationParameters navparams = new NavigationParameters();
            navparams.Add("IsPickerSearch", Centers);
            navparams.Add("CenterPicker", true);
            await _navigationService.NavigateAsync("PickerSearchPage", navparams);
        }

        /// <summary>
        /// Looks up town and state only for a 6-character pincode and only when no other lookup is
        /// running. Convert.ToInt32 throws on non-digits, and the catch ignores that.
        /// </summary>
        public async void AreaCitySearch()
        {
            if (PinCode?.Length == 6 && !IsLoading)
            {
                IsLoading = true;
                try
                {
                    var json = await CRMCalls.GetCustomerAddressByPinCode(Convert.ToInt32(PinCode));
                    var listAreas = json != null ? JsonConvert.DeserializeObject<List<Area>>(json) : null;
                    if (listAreas != null && listAreas.Count > 0)
                    {
                        // When a pincode returns several areas, only the first one supplies the
                        // town and state.
                        City = listAreas.FirstOrDefault().Town;
                        StateIndex = States.FindIndex(x => x.Equals(listAreas.FirstOrDefault().State, StringComparison.OrdinalIgnoreCase));
                    }
                    else
                        await Application.Current.MainPage.DisplayAlert("", "No address found for given pincode", "Ok");
                }
                catch (Exception) { }
                // This line sits outside the try, so the busy flag is cleared even when the lookup
                // fails.
                IsLoading = false;
            }
        }

        public async void ValidateAadhaar()
        {
            DuplicateAadhaar = await IsDuplicate(AadarCard, CustomerIdentifier.AadarCard, "Aadhaar");
        }

        public async void PanCardChanged()
        {
            // PAN is upper-cased before the check, so lowercase input matches stored numbers.
            DuplicatePan = await IsDuplicate(PANCard?.ToUpper(), CustomerIdentifier.PANCard, "PAN");
        }

        /// <summary>
        /// Returns true only when the service reports an existing customer. An empty number, a
        /// running lookup or an error all return false, so in those cases the save is not blocked.
        /// </summary>
        async System.Threading.Tasks.Task<bool> IsDuplicate(string number, CustomerIdentifier type, string name)
        {
            if (string.IsNullOrEmpty(number) || IsLoading)
                return false;
            try
            {
                IsLoading = true;
                string sResponse = await CRMCalls.GetCustomerByIdentifier(number, type);
                IsLoading = false;
                // The service signals "no customer" with either a null response or the literal
                // text "null".
                if (sResponse == null || sResponse == "null")
                    return false;
                var data = JsonConvert.DeserializeObject<CustomerDetails>(sResponse);
                // For a customer pending approval the user is only told. Otherwise the user may
                // open that customer's ContactViewPage. Both paths return true.
                if (data.StatusId == (int)CustomerStatus.PendingForApproval)
                    await Application.Current.MainPage.DisplayAlert("", $"A customer with this {name} Number already exists and it's in Pending for Approval", "Ok");
                else if (await Application.Current.MainPage.DisplayAlert("", $"A customer with this {name} Number already exists.Do You want to View", "Yes", "No"))
                    await _navigationService.NavigateAsync("ContactViewPage", new NavigationParameters { { "ContactId", data.CustomerId } });
                return true;
            }
            catch (Exception)
            {
                IsLoading = false;
                return false;
            }
        }

        /// <summary>
        /// Hides the chooser first, then takes a photo or picks one from the gallery. A missing
        /// camera or no photo access shows an alert and stops.
        /// </summary>
        private async void PickPhoto(bool camera)
        {
            CamAction = false;
            try
            {
                await CrossMedia.Current.Initialize();
                MediaFile file;
                if (camera)
                {
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await Application.Current.MainPage.DisplayAlert("No Camera", ":( No camera available.", "Ok");
                        return;
                    }
                    file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions { Directory = "Sample", Name = "Customer.jpg", PhotoSize = PhotoSize.Small, CompressionQuality = 100 });
                }
                else
                {
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        await Application.Current.MainPage.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "Ok");
                        return;
                    }
                    file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions { PhotoSize = PhotoSize.Small, CompressionQuality = 100 });
                }
                // A null file means the user cancelled, and the earlier photo is kept.
                if (file == null)
                    return;
                var data = new MemoryStream();
                // The bytes are copied out before the file is disposed. The platform IMediaService
                // then resizes them before they are turned into Base64.
                file.GetStream().CopyTo(data);
                file.Dispose();
                var bytes = DependencyService.Get<IMediaService>().ResizeImageBasedOnMegaPixels(data.ToArray());
                CustomerString = Convert.ToBase64String(bytes);
                // The factory returns a new stream every time, so the preview can be reloaded from
                // the same bytes.
                CustomerImageSource = ImageSource.FromStream(() => new MemoryStream(bytes));
                CustomerLbl = "Customer.jpg";
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Clears IsLoading before showing the message, so a failed check after a busy step does
        /// not leave the form locked. The alert is not awaited.
        /// </summary>
        async void Alert(string message)
        {
            IsLoading = false;
            await Application.Current.MainPage.DisplayAlert("", message, "Ok");
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, which is reported through
        /// Alert. Only after all checks pass and the user confirms is the customer posted.
        /// </summary>
        private async void SaveContact()
        {
            if (IsLoading)
                return;
            // The regex checks below need lstValidations, so nothing is saved until OnNavigatingTo
            // has loaded it.
            if (lstValidations == null || lstValidations.Count == 0) { Alert("Unable to load validations, please try again later"); return; }
            if (CenterIndex == -1) { Alert("Please select center"); return; }
            if (SalIndex == -1) { Alert("Please select salutation"); return; }
            if (GenderIndex == -1) { Alert("Please select gender"); return; }
            if (string.IsNullOrEmpty(FirstName)) { Alert("Please enter first name"); return; }
            // ElementAt(1) is the second entry in lstValidations. Last name, mobile, care of,
            // email and pincode likewise use positions 2, 3, 7, 8 and 17.
            if (!Regex.IsMatch(FirstName, lstValidations?.ElementAt(1).Value)) { Alert("Please enter valid first name"); return; }
            if (string.IsNullOrEmpty(LastName)) { Alert("Please enter last name"); return; }
            if (!Regex.IsMatch(LastName, lstValidations?.ElementAt(2).Value)) { Alert("Please enter valid last name"); return; }
            // DOB must lie between CustomerMaxAge and CustomerMinAge years before now, both ends
            // included. With a minimum of 18 and a maximum of 60, a date of birth 17 years ago
            // fails.
            if (!(DateTime.Now.AddYears(AppConstants.CustomerMaxAge * -1) <= DOB && DOB <= DateTime.Now.AddYears(AppConstants.CustomerMinAge * -1))) { Alert("Customer Age should be in range " + AppConstants.CustomerMinAge + "-" + AppConstants.CustomerMaxAge); return; }
            if (string.IsNullOrEmpty(FatherName)) { Alert("Please enter care of"); return; }
            if (!Regex.IsMatch(FatherName, lstValidations?.ElementAt(7).Value)) { Alert("Please enter valid care of"); return; }
            if (string.IsNullOrEmpty(MobileNumber)) { Alert("Please enter mobile number"); return; }
            if (!Regex.IsMatch(MobileNumber, lstValidations?.ElementAt(3).Value)) { Alert("Please enter valid mobile number"); return; }
            // Email is optional and is checked only when something was entered.
            if (!string.IsNullOrEmpty(Email) && !Regex.IsMatch(Email, lstValidations?.ElementAt(8).Value)) { Alert("Please enter valid email"); return; }
            // Without address UDFs the fixed state/pincode/city/area/address fields are required.
            // With them, each country address field is checked instead.
            if (!IsAddrUDF)
            {
                if (StateIndex == -1) { Alert("Please select state"); return; }
                if (string.IsNullOrEmpty(PinCode) || !Regex.IsMatch(PinCode, lstValidations?.ElementAt(17).Value)) { Alert("Please enter valid pincode"); return; }
                if (string.IsNullOrEmpty(City)) { Alert("Please enter city"); return; }
                if (string.IsNullOrEmpty(Area)) { Alert("Please enter area"); return; }
                if (string.IsNullOrEmpty(Address)) { Alert("Please enter address"); return; }
            }
            else
            {
                foreach (var item in lstCountryAddressUDF)
                {
                    // An entry whose IsRequired equals 0 must have an answer. Any answer given
                    // must match that entry's RegEx when one is set.
                    if (item.IsRequired == 0 && string.IsNullOrEmpty(item.userAns)) { Alert(item.LabelName + " is mandatory"); return; }
                    if (!string.IsNullOrEmpty(item.userAns) && !string.IsNullOrEmpty((string)item.RegEx) && !Regex.IsMatch(item.userAns, (string)item.RegEx)) { Alert(item.LabelName + " not in correct format"); return; }
                }
            }
            // Only UDFs whose name starts with "UDF" are checked here. Required == 0 again marks a
            // mandatory field, and the alert text is just the field label.
            foreach (var item in lstAnsOrgUDF.Where(x => x.UDF.Name.StartsWith("UDF")))
            {
                if (item.Required == 0 && string.IsNullOrEmpty(item.UserAns)) { Alert(item.UDFLabel); return; }
                if (!string.IsNullOrEmpty(item.UserAns) && !string.IsNullOrEmpty(item.RegExpression) && !Regex.IsMatch(item.UserAns, item.RegExpression)) { Alert(item.UDFLabel + " not in correct format"); return; }
            }
            // Answer of the organisation UDF with this exact name, or null when that UDF is
            // absent.
            string UDF(string name) => lstAnsOrgUDF.FirstOrDefault(x => x.UDF.Name == name)?.UserAns;
            // the KYC numbers are organisation UDFs (the scanned Aadhaar fills its UDF)
            AadarCard = UDF("AadarCard") ?? AadarCard;
            // A PAN UDF answer takes precedence over the PAN typed on the form. The result is
            // upper-cased, and null stays null.
            PANCard = (UDF("PANCard") ?? PANCard)?.ToUpper();
            // The PAN is checked only if the Aadhaar is not a duplicate, because || stops at the
            // first true result.
            if (await IsDuplicate(AadarCard, CustomerIdentifier.AadarCard, "Aadhaar") || await IsDuplicate(PANCard, CustomerIdentifier.PANCard, "PAN"))
                return;
            // The photo is checked last, after the duplicate lookups.
            if (string.IsNullOrEmpty(CustomerString)) { Alert("CustomerPhoto is mandatory"); return; }

            // Answer of the address UDF with this AddressKey, or null when there is none.
            string Key(int key) => lstCountryAddressUDF.FirstOrDefault(x => x.AddressKey == key)?.userAns;
            // Joins the non-empty address answers in Order sequence with ", ". The confirmation
            // dialog then shows this text.
            if (IsAddrUDF)
                AccountModel.BC_CONTACTADDRESSCONCAT = AccountModel.BC_CONTACTADDRESSCONCAT ?? string.Join(", ", lstCountryAddressUDF.OrderBy(x => x.Order).Select(x => x.userAns).Where(a => !string.IsNullOrEmpty(a)));
            if (!await Application.Current.MainPage.DisplayAlert("", IsAddrUDF ? $"Are you sure to send the details.\n{AccountModel.BC_CONTACTADDRESSCONCAT}" : "Are you sure to send the details.", "Yes", "No"))
                return;
            IsLoading = true;
            try
            {
                Location location = new Location();
                // If the location lookup fails, an empty Location object is sent instead.
                try { location = await GetGeoLocation.GetCurrentLocation(); } catch { }
                // Picker indices become ids through ElementAt. Postcode falls back to the fixed
                // literal when the address UDF gives none, and a missing or non-numeric state
                // answer becomes StateId 0. A non-numeric Income makes Convert.ToDecimal throw,
                // and the outer catch logs that without an alert.
                var model = new CustomerModal
                {
                    EntityType = (int)CustomerType.Individual,
                    CentreName = lstcenters.ElementAt(CenterIndex).Value,
                    CentreId = lstcenters.ElementAt(CenterIndex).Key,
                    lstCustomerCenterIds = new List<int> { lstcenters.ElementAt(CenterIndex).Key },
                    Salutation = salutations.ElementAt(SalIndex).Key,
                    Gender = genders.ElementAt(GenderIndex).Key,
                    FirstName = FirstName,
                    MiddleName = MiddleName,
                    LastName = LastName,
                    DOB = DOB,
                    FatherName = FatherName,
                    ContactNumber = Convert.ToInt64(MobileNumber),
                    Email = Email,
                    AnnualIncome = !string.IsNullOrEmpty(Income) ? Convert.ToDecimal(Income) : 0,
                    AadharCard = AadarCard,
                    PanCard = PANCard,
                    VoterId = UDF("VoterId"),
                    Passport = Passport,
                    AddressLine1 = IsAddrUDF ? Key(0) : Address,
                    Area = IsAddrUDF ? Key(1) : Area,
                    Town = IsAddrUDF ? Key(2) : City,
                    Postcode = IsAddrUDF ? Key(3) ?? "999999" : PinCode,
                    StateId = IsAddrUDF ? (int.TryParse(Key(4), out int st) ? st : 0) : states.ElementAt(StateIndex).Key,
                    Landmark = IsAddrUDF ? Key(5) : LandMark,
                    PoliceStation = IsAddrUDF ? Key(6) : null,
                    CountryId = IsAddrUDF && countryData.Count > 0 ? (int)countryData.First().CountryId : 0,
                    CustomerTags = tags.Select(t => lstTags.Where(x => x.Name == t).Select(y => y.TaggingId).FirstOrDefault()).ToList(),
                    UDF1 = UDF("UDF1"), UDF2 = UDF("UDF2"), UDF3 = UDF("UDF3"), UDF4 = UDF("UDF4"), UDF5 = UDF("UDF5"),
                    UDF6 = UDF("UDF6"), UDF7 = UDF("UDF7"), UDF8 = UDF("UDF8"), UDF9 = UDF("UDF9"),
                    CustomerDetail = new CustomerDetail(),
                    LeadDetailId = LeadId,
                    LoanBorrowerTypeId = BorrowerTypeId,
                    GuarantorTypeId = BorrowerTypeId == 1 ? 1 : 0,
                    location = location,
                    CustomerPhoto = CustomerString,
                    lstCustomerDocuments = lstDocs.Where(x => x.UploadFile != null).ToList(),
                    EnquiryId = isfromenquiry && enquirydetails != null ? enquirydetails.EnquiryId : 0
                };
                var body = JsonConvert.SerializeObject(model);
                // A contact with no lead uses CreateContact, and one tied to a lead uses
                // SaveNewContactForLead.
                string response = LeadId == 0 ? await CRMCalls.CreateContact(body) : await CRMCalls.SaveNewContactForLead(body);
                IsLoading = false;
                var data = response != null ? JsonConvert.DeserializeObject<CustomerResponseModel>(response) : null;
                // The save has failed when there is no objCustomer or when it carries an
                // ErrorMessage. The service's message is shown when there is one.
                if (data?.objCustomer == null || !string.IsNullOrEmpty(data.objCustomer.ErrorMessage))
                {
                    Alert(data?.objCustomer?.ErrorMessage ?? "Failed to create contact");
                    return;
                }
                // Clears the cached customer data in AppConstants after a successful save.
                AppConstants.customerData = null;
                if (LeadId == 0)
                {
                    // StatusId 2 produces the pending-approval message. Any other status shows the
                    // new CustomerId. The absolute URI then rebuilds the navigation stack with
                    // HomePage at the root.
                    await Application.Current.MainPage.DisplayAlert("", data.objCustomer.StatusId == 2 ? "Contact Created Successfully and pending for approval" : "Contact Created Successfully with ID " + data.objCustomer.CustomerId, "Ok");
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/HomePage");
                }
                else
                {
                    // For a lead, the "BorrowersList" message goes out before going back, so the
                    // previous page can refresh its borrowers.
                    MessagingCenter.Send(this, "BorrowersList");
                    await _navigationService.GoBackAsync();
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
                Crashes.TrackError(ex, new Dictionary<string, string> { { "CreateContactPageViewModel", "SaveContact" } });
            }
        }

        /// <summary>
        /// After confirmation, navigates with an absolute URI so the login page replaces the whole
        /// navigation stack.
        /// </summary>
        private async void LogOut()
        {
            if (await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
        }
    }
}
