/*
 * Collects a new or edited customer's personal details on a form page, plus an organisation's
 * details when the entity type index is not 0. It validates the input and hands a built
 * CustomerModal to EmploymentDetailsPage. The constructor fills the picker lists from enums and
 * starts loading centres; OnNavigatingTo then reads the navigation parameters (picker result, lead
 * data, scan result, edit and enquiry flags) and starts the relation, custom-field, regex and tag
 * lookups. Each picker keeps a Dictionary of keys beside a List of display texts drawn from it in
 * the same order, and ElementAt turns a picker position back into a key. The built model is also
 * stored in, or copied into, the shared AppConstants.customerData.
 */
using CRMApp.Interfaces;
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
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

namespace CRMApp.ViewModels
{
    /// <summary>
    /// Of the three Prism navigation callbacks implemented here, only OnNavigatingTo does any work;
    /// OnNavigatedFrom and OnNavigatedTo are empty.
    /// </summary>
    public class CreateCustomerDetailsPageViewModel : BindableBase, INavigationAware, INavigatedAware, INavigatingAware
    {

        #region Variables

        /// <summary>
        /// Lead context received in OnNavigatingTo and forwarded unchanged to
        /// EmploymentDetailsPage. LeadId and BorrowerTypeId are also written into the built model
        /// as LeadDetailId and LoanBorrowerTypeId.
        /// </summary>
        string SelectedLoanType = string.Empty;
        int LeadId;
        int BorrowerTypeId;
        int ProductTypeId;
        string LoanSegmentIndex;
        /// <summary>
        /// Stays -1 unless a LeadStatus parameter arrives, and is forwarded as it is.
        /// </summary>
        int LeadStatusId = -1;
        /// <summary>
        /// Set from IsFromEnquiry. When true, the model's EnquiryId comes from enquirydetails, and
        /// both values are forwarded on Next.
        /// </summary>
        bool isfromenquiry = false;
        Enquiries enquirydetails = null;

        #endregion

        /// <summary>
        /// Busy flag bound by the view and also used as a guard. GotoEmployeePage,
        /// CompanyAreaCitySearch and GetOrgLevelUDF do nothing while it is set, and each clears it
        /// before it returns.
        /// </summary>
        bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        #region Properties
        private string companyCity;
        public string CompnyCity
        {
            get { return companyCity; }
            set { SetProperty(ref companyCity, value); }
        }
        public bool isScanner;
        private string companyAddr;
        public string CompnyAddress
        {
            get { return companyAddr; }
            set { SetProperty(ref companyAddr, value); }
        }
        /// <summary>
        /// Position in Relationsships. -1 means no relation is chosen and sends a null RelationId.
        /// </summary>
        int _RelationIndex = -1;
        public int RelationIndex
        {
            get { return _RelationIndex; }
            set { SetProperty(ref _RelationIndex, value); }
        }
        string companyArea;
        public String CompnyArea
        {
            get { return companyArea; }
            set { SetProperty(ref companyArea, value); }
        }
        string companyPincode;
        public String CompnyPinCode
        {
            get { return companyPincode; }
            set { SetProperty(ref companyPincode, value); }
        }
        /// <summary>
        /// Position in States for the company address. -1 blocks submission when the entity type
        /// index is not 0; the pincode lookup and the edit prefill set it.
        /// </summary>
        int selState = -1;
        public int SelState
        {
            get { return selState; }
            set { SetProperty(ref selState, value); }
        }
        bool _salIndexEnable = true;
        public bool SalIndexEnable { get { return _salIndexEnable; } set { SetProperty(ref _salIndexEnable, value); } }
        
        /// <summary>
        /// Salutation picker position. -1 blocks submission, and a scan sets it to 0 for male and 1
        /// otherwise, in step with GenderIndex.
        /// </summary>
        int _SalIndex = -1;
        public int SalIndex { get { return _SalIndex; } set { SetProperty(ref _SalIndex, value); } }
        string _fName;
        public string FirstName { get { return _fName; } set { SetProperty(ref _fName, value); } }
        string _lName;
        public string LastName { get { return _lName; } set { SetProperty(ref _lName, value); } }
        /// <summary>
        /// Starts at the moment of construction, so a DOB the user never changes fails the
        /// age-range check on Next unless CustomerMinAge is zero or less.
        /// </summary>
        DateTime _dob = DateTime.Now;
        public DateTime DOB { get { return _dob; } set { SetProperty(ref _dob, value); } }
        /// <summary>
        /// Relation names bound to the picker, built from the values of the relationsships
        /// dictionary below. A position in this list matches ElementAt at the same position in that
        /// dictionary.
        /// </summary>
        List<string> _Relationsships = new List<string>();

        public List<string> Relationsships { get { return _Relationsships; } set { SetProperty(ref _Relationsships, value); } }
        /// <summary>
        /// Relation id to relation name, as returned by GetAllRelationsByOrgId. It is cleared
        /// before each refill.
        /// </summary>
        Dictionary<int, string> relationsships = new Dictionary<int, string>();
        string _father;
        public string FatherName { get { return _father; } set { SetProperty(ref _father, value); } }
        string _income;
        public string Income { get { return _income; } set { SetProperty(ref _income, value); } }

        /// <summary>
        /// Key is the States enum value and value is its description. The public States list holds
        /// the same texts in the same order, so SelState indexes both.
        /// </summary>
        Dictionary<int, string> states = new Dictionary<int, string>();
        public List<string> States { get; set; }
        /// <summary>
        /// ContactTypeIndex 0 selects the plain customer form. Any other index adds the
        /// organisation fields and their checks, and is sent as the key at that position.
        /// </summary>
        Dictionary<int, string> contactType = new Dictionary<int, string>();
        public List<string> ContactType { get; set; }
        int contactTypeIndex;
        public int ContactTypeIndex { get { return contactTypeIndex; } set { SetProperty(ref contactTypeIndex, value); } }
        bool isIndividual;
        public bool IsIndividual { get { return isIndividual; } set { SetProperty(ref isIndividual, value); } }
        /// <summary>
        /// When true, Annual Income is required on Next. ContactTypeChanged sets it true only for
        /// index 0.
        /// </summary>
        bool _incomeField = true;
        public bool incomeField { get { return _incomeField; } set { SetProperty(ref _incomeField, value); } }
        string contactTypeText = "Customer Details:";
        public String ContactTypeText { get { return contactTypeText; } set { SetProperty(ref contactTypeText, value); } }
        string orgName;
        public string OrgName { get { return orgName; } set { SetProperty(ref orgName, value); } }
        DateTime incorporationDate = DateTime.Now;
        public DateTime IncorporationDate { get { return incorporationDate; } set { SetProperty(ref incorporationDate, value); } }
        string _orgPanNo;
        public string OrgPanNo { get { return _orgPanNo; } set { SetProperty(ref _orgPanNo, value); } }
        string _contactPAN;
        public string ContactPAN { get { return _contactPAN; } set { SetProperty(ref _contactPAN, value); } }
        DateTime maxDate = DateTime.Now;
        public DateTime MaxDate { get { return maxDate; } set { SetProperty(ref maxDate, value); } }
        string _landLine;
        public string LandLine { get { return _landLine; } set { SetProperty(ref _landLine, value); } }
        string _noOfEmp;
        public string NoOfEmp { get { return _noOfEmp; } set { SetProperty(ref _noOfEmp, value); } }
        string _companyEmail;
        public string CompanyEmail { get { return _companyEmail; } set { SetProperty(ref _companyEmail, value); } }
        string _gst;
        public string GST { get { return _gst; } set { SetProperty(ref _gst, value); } }

        /// <summary>
        /// Position in Centers, also set from the PickerResult returned by the centre search page.
        /// -1 blocks submission.
        /// </summary>
        int _centerIndex = -1;
        public int CenterIndex { get { return _centerIndex; } set { SetProperty(ref _centerIndex, value); } }
        public List<string> _centers = new List<string>();
        public List<string> Centers { get { return _centers; } set { SetProperty(ref _centers, value); } }
        /// <summary>
        /// Centre id to centre name, from GetCenters. ToDictionary replaces it whole; a duplicate
        /// CentreId makes ToDictionary throw, the catch clears IsLoading, and Centers keeps the
        /// empty list set just before.
        /// </summary>
        Dictionary<int, string> lstcenters = new Dictionary<int, string>();
        Dictionary<int, string> salutations = new Dictionary<int, string>();
        public List<String> Salutations { get; set; }

        /// <summary>
        /// Custom-field definitions from the server or from the edited customer. They are also
        /// published through AppConstants.OrgUdf together with an "OrgUDF" message.
        /// </summary>
        public List<OrganizationUDF> lstOrgUDF = new List<OrganizationUDF>();

        /// <summary>
        /// Answered custom fields. GotoEmployeePage checks the entries whose UDF name starts with
        /// "UDF" and copies the answers named UDF1 to UDF9 into the model.
        /// </summary>
        public List<OrganizationUDF> lstAnsOrgUDF = new List<OrganizationUDF>();

        Dictionary<int, string> genders = new Dictionary<int, string>();
        public List<String> Genders { get; set; }
        string _middleName;
        public string MiddleName { get { return _middleName; } set { SetProperty(ref _middleName, value); } }
        int _maritalIndex = -1;
        public int MaritalIndex { get { return _maritalIndex; } set { SetProperty(ref _maritalIndex, value); } }
        Dictionary<int, string> maritalStatus = new Dictionary<int, string>();
        public List<String> MaritalStatus { get; set; }
        int _casteIndex = -1;
        public int CasteIndex { get { return _casteIndex; } set { SetProperty(ref _casteIndex, value); } }
        Dictionary<int, string> castes = new Dictionary<int, string>();
        public List<String> Castes { get; set; }
        int _eduIndex = -1;
        public int EduIndex { get { return _eduIndex; } set { SetProperty(ref _eduIndex, value); } }

        List<string> _tags = new List<string>();
        public List<string> Tags { get { return _tags; } set { SetProperty(ref _tags, value); } }
        /// <summary>
        /// Tag names chosen by the user. On Next each one is looked up in lstTags to add its
        /// TaggingId to lstTaggindIds, while Tags holds every available name.
        /// </summary>
        public List<string> tags = new List<string>();
        /// <summary>
        /// Full tag records from GetTags, used to map a chosen name to its id.
        /// </summary>
        List<Tagging> lstTags = new List<Tagging>();
        List<int> lstTaggindIds = new List<int>();

        Dictionary<int, string> educationQual = new Dictionary<int, string>();
        public List<String> EducationQual { get; set; }
        int _languageIndex = -1;
        public int LanguageIndex { get { return _languageIndex; } set { SetProperty(ref _languageIndex, value); } }
        string _title;
        public string Title { get { return _title; } set { SetProperty(ref _title, value); } }
        int _genderIndex = -1;
        public int GenderIndex { get { return _genderIndex; } set { SetProperty(ref _genderIndex, value); } }
        /// <summary>
        /// Set only from a scan that carries a birth year: the first and last day of that year
        /// bound the date picker.
        /// </summary>
        DateTime minDate;
        public DateTime MinDate { get { return minDate; } set { SetProperty(ref minDate, value); } }
        DateTime maxDOBDate;
        public DateTime MaxDOBDate { get { return maxDOBDate; } set { SetProperty(ref maxDOBDate, value); } }
        /// <summary>
        /// A scan clears all six enable flags so scanned values stay fixed; editing a contact
        /// clears only the first-name, last-name and DOB flags.
        /// </summary>
        bool _salEnable = true;
        public bool SalEnable { get { return _salEnable; } set { SetProperty(ref _salEnable, value); } }
        bool _genderEnable = true;
        public bool GenderEnable { get { return _genderEnable; } set { SetProperty(ref _genderEnable, value); } }
        bool _nameEnable = true;
        public bool NameEnable { get { return _nameEnable; } set { SetProperty(ref _nameEnable, value); } }
        bool _lastEnable = true;
        public bool LastEnable { get { return _lastEnable; } set { SetProperty(ref _lastEnable, value); } }
        bool _dOBEnable = true;
        public bool DOBEnable { get { return _dOBEnable; } set { SetProperty(ref _dOBEnable, value); } }
        bool _fatherEnable = true;
        public bool FatherEnable { get { return _fatherEnable; } set { SetProperty(ref _fatherEnable, value); } }

        /// <summary>
        /// True when an existing contact is being edited. CustomerId and the corporate AddressId
        /// then come from customerModal instead of 0.
        /// </summary>
        public bool contactEdit;
        /// <summary>
        /// ContactRepairID when editing, or 0 when that parameter is null. It is sent as
        /// WorkflowData.WorkflowDataId.
        /// </summary>
        private int contactRepairWorkFlowId;
        ImageSource _CustomerSource;
        public ImageSource CustomerImageSource { get { return _CustomerSource; } set { SetProperty(ref _CustomerSource, value); } }
        /// <summary>
        /// Base64 of the resized customer photo. Next refuses to continue while it is empty.
        /// </summary>
        string _customer;
        public string CustomerString { get { return _customer; } set { SetProperty(ref _customer, value); } }
        string _customerlbl;
        public string CustomerLbl { get { return _customerlbl; } set { SetProperty(ref _customerlbl, value); } }
        Color _customerTextColor;
        public Color CustomerTextColor { get { return _customerTextColor; } set { SetProperty(ref _customerTextColor, value); } }
        Dictionary<int, string> languages = new Dictionary<int, string>();
        public List<String> Languages { get; set; }
        /// <summary>
        /// Last ScanResult received. It is reset to null when a navigation arrives without one and
        /// is forwarded as scanData.
        /// </summary>
        public AData scanData = null;
        /// <summary>
        /// Shows the photo source chooser; CaptureCustomer sets it and the three choice handlers
        /// clear it.
        /// </summary>
        bool _camAction;
        public bool CamAction { get { return _camAction; } set { SetProperty(ref _camAction, value); } }
        private bool _IsGalleryVisible;
        public bool IsGalleryVisible
        {
            get { return _IsGalleryVisible; }
            set { SetProperty(ref _IsGalleryVisible, value); }
        }

        #region Dependent Variables 

        /// <summary>
        /// Derived total of major and minor dependents, with null counted as 0. The two change
        /// commands and the edit prefill recompute it.
        /// </summary>
        private int? _NumberofDependents;

        public int? NumberofDependents
        {
            get
            {
                return _NumberofDependents;
            }
            set
            {
                SetProperty(ref _NumberofDependents, value);
            }
        }

        private int? _MajorDependents;

        public int? MajorDependents
        {
            get
            {
                return _MajorDependents;
            }
            set
            {
                SetProperty(ref _MajorDependents, value);
            }
        }

        private int? _MinorDependents;

        public int? MinorDependents
        {
            get
            {
                return _MinorDependents;
            }
            set
            {
                SetProperty(ref _MinorDependents, value);
            }
        }

        /// <summary>
        /// Copied from the login setting EnableNoOfDependencies in the constructor. When true, both
        /// dependent counts are required on Next.
        /// </summary>
        bool _IsDependentsEnabled;
        public bool IsDependentsEnabled
        {
            get
            {
                return _IsDependentsEnabled;
            }
            set
            {
                SetProperty(ref _IsDependentsEnabled, value);
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Customer loaded for editing, or null otherwise. It is forwarded as ContactEditModel.
        /// </summary>
        public CustomerModal customerModal;
        /// <summary>
        /// Regex patterns from GetRegExValidators. GotoEmployeePage reads them by position with
        /// ElementAt (1, 2, 7 and 17), not by key, and the whole dictionary is forwarded as Regex.
        /// </summary>
        Dictionary<int, string> lstValidations = new Dictionary<int, string>();
        /// <summary>
        /// Copy of CenterPicker from a returned picker result. Only a true value applies
        /// PickerResult to CenterIndex.
        /// </summary>
        private bool center;
        #region Commands

        public ICommand ContactTypeCommand { get; set; }
        public ICommand CompanyPincodeChanged { get; set; }
        public ICommand NextCommand { get; set; }
        public ICommand TapLogoutCommand { get; set; }
        private readonly INavigationService _navigationService;
        public ICommand CaptureCustomerCommand { get; set; }
        public ICommand CameraSelected { get; set; }
        public ICommand GallerySelected { get; set; }
        public ICommand CancelSelected { get; set; }
        public ICommand SearchCenterCommand { get; set; }
        public ICommand MajorDependentsChangedCommand { get; set; }
        public ICommand MinorDependentsChangedCommand { get; set; }


        #endregion

        /// <summary>
        /// Wires each command to its handler, then builds every enum-backed dictionary and display
        /// list before loading centres.
        /// </summary>
        public CreateCustomerDetailsPageViewModel(INavigationService navigationService)
        {
            Title = "Create Contact";
            _navigationService = navigationService;
            ContactTypeCommand = new Command(ContactTypeChanged);
            CompanyPincodeChanged = new Command(CompanyAreaCitySearch);
            TapLogoutCommand = new Command(LogOut);
            NextCommand = new Command(GotoEmployeePage);
            CaptureCustomerCommand = new Command(CaptureCustomer);
            CameraSelected = new Command(CameraChoosen);
            GallerySelected = new Command(GalleryChoosen);
            CancelSelected = new Command(CancelChoosen);
            SearchCenterCommand = new Command(SearchCenter);
            MajorDependentsChangedCommand = new Command(MajorDependentsChanged);
            MinorDependentsChangedCommand = new Command(MinorDependentsChanged);

            // Each loop below pairs a dictionary from enum integer to description with a display
            // list drawn from that dictionary. List position i and ElementAt(i) therefore come
            // from the same sequence.
            foreach (var val in Enum.GetValues(typeof(States)))
            {
                states.Add((int)val, AppConstants.GetEnumDescription((Enum)val).ToString());
            }
            States = states.Select(a => a.Value).ToList();
            // Salutations use the enum member name itself as display text, unlike the other lists,
            // which use the description.
            foreach (var val in Enum.GetValues(typeof(enumSalutations)))
            {
                salutations.Add((int)val, val.ToString());
            }
            Salutations = salutations.Select(a => a.Value).ToList();

            foreach (var val in Enum.GetValues(typeof(enumContactType)))
            {
                contactType.Add((int)val, AppConstants.GetEnumDescription((Enum)val).ToString());
            }
            ContactType = contactType.Select(c => c.Value).ToList();

            foreach (var val in Enum.GetValues(typeof(Gender)))
            {
                genders.Add((int)val, AppConstants.GetEnumDescription((Enum)val).ToString());
            }
            Genders = genders.Select(g => g.Value).ToList();

            foreach (var val in Enum.GetValues(typeof(MaritalStatus)))
            {
                maritalStatus.Add((int)val, AppConstants.GetEnumDescription((Enum)val).ToString());
            }
            MaritalStatus = maritalStatus.Select(g => g.Value).ToList();

            foreach (var val in Enum.GetValues(typeof(enumCaste)))
            {
                castes.Add((int)val, AppConstants.GetEnumDescription((Enum)val).ToString());
            }
            Castes = castes.Select(g => g.Value).ToList();


            foreach (var val in Enum.GetValues(typeof(EducationQualification)))
            {
                educationQual.Add((int)val, AppConstants.GetEnumDescription((Enum)val).ToString());
            }
            EducationQual = educationQual.Select(g => g.Value).ToList();

            foreach (var val in Enum.GetValues(typeof(Languages)))
            {
                languages.Add((int)val, AppConstants.GetEnumDescription((Enum)val).ToString());
            }
            Languages = languages.Select(g => g.Value).ToList();

            // GetCenters is async void, so the constructor returns before centres arrive.
            // IsLoading stays set while it runs.
            GetCenters();
            if (AppConstants.loginModel.EnableNoOfDependencies)
                IsDependentsEnabled = true;
        }

        /// <summary>
        /// Hides the photo source chooser without changing the current photo.
        /// </summary>
        private void CancelChoosen(object obj)
        {
            CamAction = false;
            IsGalleryVisible = false;
        }

        /// <summary>
        /// Opens PickerSearchPage with the centre names and the CenterPicker flag. The chosen
        /// position comes back to OnNavigatingTo as PickerResult together with CenterPicker.
        /// Navigation errors are swallowed.
        /// </summary>
        private async void SearchCenter(object obj)
        {
            try
            {
                NavigationParameters navparams = new NavigationParameters();
                navparams.Add("IsPickerSearch", Centers);
                navparams.Add("CenterPicker", true);
                await _navigationService.NavigateAsync("PickerSearchPage", navparams);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Hides the chooser, initialises the media plugin and lets the user pick an existing
        /// photo. It alerts and returns when picking is unsupported.
        /// </summary>
        private async void GalleryChoosen(object obj)
        {

            CamAction = false;
            IsGalleryVisible = false;
            MemoryStream data = new MemoryStream();
            await CrossMedia.Current.Initialize();
            try
            {

                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "Ok");
                    return;
                }
                var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.Small,
                    CompressionQuality = 100,
                    CustomPhotoSize = 100
                });
                // A cancelled pick yields null and leaves the previous photo and CustomerString
                // untouched.
                if (file == null)
                    return;
                // FromStream takes a factory that runs when the bound image asks for its data, so
                // CustomerString is filled at that point rather than when this method returns. The
                // file is opened twice: one stream is returned for display, and the other is
                // copied into data, resized by IMediaService and stored as Base64.
                CustomerImageSource = ImageSource.FromStream(() =>
                {
                    var stream = file.GetStream();
                    file.GetStream().CopyTo(data);
                    file.Dispose();
                    byte[] imageBytes = data.ToArray();
                    CustomerString = Convert.ToBase64String(DependencyService.Get<IMediaService>().ResizeImageBasedOnMegaPixels(imageBytes));
                    data.Dispose();
                    return stream;
                });
                // The label and blue colour mark a photo as attached.
                CustomerLbl = "Customer.jpg";
                CustomerTextColor = Color.Blue;


            }
            catch (Exception ex)
            {


            }
        }

        /// <summary>
        /// Takes a cropped photo named Customer.jpg. It alerts and returns when no camera is
        /// present or capture is unsupported, then feeds the result through the same display,
        /// resize and Base64 steps as the gallery path.
        /// </summary>
        async void CameraChoosen()
        {
            CamAction = false;
            IsGalleryVisible = false;
            MemoryStream data = new MemoryStream();
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await Application.Current.MainPage.DisplayAlert("No Camera", ":( No camera available.", "Ok");
                return;
            }

            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                Directory = "Sample",
                Name = "Customer.jpg",
                PhotoSize = PhotoSize.Small,
                CompressionQuality = 100,
                CustomPhotoSize = 100,
                AllowCropping = true
            });

            if (file == null)
                return;

            CustomerImageSource = ImageSource.FromStream(() =>
            {
                var stream = file.GetStream();
                file.GetStream().CopyTo(data);
                file.Dispose();
                byte[] imageBytes = data.ToArray();
                CustomerString = Convert.ToBase64String(DependencyService.Get<IMediaService>().ResizeImageBasedOnMegaPixels(imageBytes));
                data.Dispose();
                return stream;
            });
            CustomerLbl = "Customer.jpg";
            CustomerTextColor = Color.Blue;

        }
        /// <summary>
        /// Opens the photo source chooser; IsGalleryVisible follows CamAction, so both become true.
        /// </summary>
        void CaptureCustomer(object obj)
        {
            try
            {
                CamAction = true;
                IsGalleryVisible = CamAction ? true : false;
            }
            catch (Exception ex)
            {


            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters) { }

        public void OnNavigatedTo(INavigationParameters parameters)
        {

        }
        /// <summary>
        /// After confirmation, the absolute URI replaces the whole navigation stack with the login
        /// page.
        /// </summary>
        private async void LogOut()
        {
            if (await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }

        /// <summary>
        /// Runs on every arrival at the page, including the return from PickerSearchPage, so each
        /// block acts only when its key is present. It is async void: only the tag lookup is
        /// awaited, and the relation lookup is called without await, while the custom-field,
        /// edit-prefill and regex loads are started and left to finish on their own.
        /// </summary>
        public async void OnNavigatingTo(INavigationParameters parameters)
        {
            IsLoading = false;
            // PickerResult and CenterPicker arrive together from PickerSearchPage. CenterPicker is
            // read by a direct cast whenever PickerResult exists.
            if (parameters.ContainsKey("PickerResult"))
            {
                center = (bool)parameters["CenterPicker"];
                if (center)
                {
                    CenterIndex = (int)parameters["PickerResult"];
                }
            }

            if (parameters.ContainsKey("LeadStatus"))
            {
                LeadStatusId = (int)parameters["LeadStatus"];
            }
            if (parameters.ContainsKey("LeadId"))
            {
                // Parsing the ToString form accepts either a boxed int or a numeric string.
                LeadId = int.Parse(parameters["LeadId"].ToString());
            }
            if (parameters.ContainsKey("BorrowerTypeId"))
            {
                BorrowerTypeId = int.Parse(parameters["BorrowerTypeId"].ToString());
            }
            if (parameters.ContainsKey("LoanSegmentIndex"))
            {
                LoanSegmentIndex = parameters["LoanSegmentIndex"] as string;
            }

            if (parameters.ContainsKey("ProductTypeId"))
            {
                ProductTypeId = int.Parse(parameters["ProductTypeId"].ToString());
            }

            if (parameters.ContainsKey("LoanType"))
            {
                SelectedLoanType = parameters["LoanType"].ToString();
            }

            if (parameters.ContainsKey("ScanResult"))
            {
                // Any exception part-way through leaves the fields set so far, and scanData stays
                // assigned.
                try
                {
                    AData dl = parameters["ScanResult"] as AData;
                    scanData = dl;
                    // The first space-separated word becomes FirstName and the rest, rejoined with
                    // spaces, becomes LastName. For example, "A B C" gives "A" and "B C".
                    var list = dl.aname.Split(' ').ToList();
                    FirstName = list[0];
                    list.RemoveAt(0);
                    LastName = string.Join(" ", list);
                    // "M" or a case-insensitive "Male" selects position 0 in both the salutation
                    // and gender pickers; any other value selects position 1.
                    if (dl.agender == "M" || dl.agender.Equals("Male", StringComparison.InvariantCultureIgnoreCase))
                    {
                        SalIndex = 0;
                        GenderIndex = 0;
                    }
                    else
                    {
                        SalIndex = 1;
                        GenderIndex = 1;
                    }
                    // When aco is empty, agname is used. Otherwise everything after the first four
                    // characters of aco, trimmed, becomes the care-of name.
                    if (string.IsNullOrEmpty(dl.aco))
                        FatherName = dl.agname;
                    else
                        FatherName = dl.aco.Substring(4).Trim();
                    // A full date of birth is parsed directly. With only a year, the picker is
                    // limited to that year and a "DOB" message is sent with this view model as
                    // sender.
                    if (dl.adob != null)
                        DOB = DateTime.Parse(dl.adob);
                    else if (dl.ayob != null)
                    {
                        MinDate = new DateTime(int.Parse(dl.ayob), 1, 1);
                        MaxDOBDate = new DateTime(int.Parse(dl.ayob), 12, 31);
                        MessagingCenter.Send(this, "DOB");
                    }
                    // Scanned identity fields are locked against editing.
                    NameEnable = false;
                    LastEnable = false;
                    DOBEnable = false;
                    SalEnable = false;
                    GenderEnable = false;
                    FatherEnable = false;
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // Clearing scanData keeps a scan from an earlier visit from being forwarded again.
                scanData = null;
            }

            try
            {
                // Called without await, its result is parsed as a JSON array of relations. The
                // dictionary is cleared first because Add would throw on keys left from a previous
                // visit.
                var result = CRMCalls.GetAllRelationsByOrgId();
                if (result != null)
                {
                    JArray array = JArray.Parse(result);
                    var obj = JsonConvert.DeserializeObject<List<RelationsModel>>(array.ToString());
                    relationsships.Clear();
                    foreach (RelationsModel m in obj)
                    {
                        relationsships.Add(m.RelationId, m.RelationName);
                    }
                    Relationsships = relationsships.Select(a => a.Value).ToList();
                }
            }
            catch { }

            // Started without awaiting. It only loads when IsLoading is false, which the first
            // line of this method ensured.
            GetOrgLevelUDF();

            // With IsContactEdit present, ContactRepairID and ContactId must also be present.
            // ContactId is cast directly, and a null ContactRepairID becomes 0.
            if (parameters.ContainsKey("IsContactEdit"))
            {
                contactEdit = (bool)parameters["IsContactEdit"];
                contactRepairWorkFlowId = parameters["ContactRepairID"] != null ? (int)parameters["ContactRepairID"] : 0;
                var contactId = (int)parameters["ContactId"];
                PrepopulateCustomerDetails(contactId);
            }

            // Started without awaiting. lstValidations is replaced when the response arrives.
            GetRegexValidations();
            // tags 
            try
            {
                // Awaited, so the enquiry handling below runs only after the tag lookup finishes
                // or fails.
                var json = await CRMCalls.GetTags(19);
                if (json != null)
                {
                    lstTags = JsonConvert.DeserializeObject<List<Tagging>>(json);
                    // Tags is replaced only by a non-empty list, so an empty reply keeps the
                    // previous names.
                    if (lstTags.Count > 0)
                    {
                        Tags = lstTags.Select(x => x.Name).ToList();
                    }
                }

            }
            catch (Exception)
            {
                IsLoading = false;
            }

            // The enquiry flag is parsed from its string form. The enquiry's first and last names
            // prefill the form and can still be edited.
            if (parameters.ContainsKey("IsFromEnquiry"))
            {
                isfromenquiry = bool.Parse(parameters["IsFromEnquiry"].ToString());
            }
            if (parameters.ContainsKey("EnquiryDetails"))
            {
                enquirydetails = parameters["EnquiryDetails"] as Enquiries;
                if (enquirydetails != null)
                {
                    FirstName = enquirydetails.Name;
                    LastName = enquirydetails.LastName;
                }
            }
        }

        /// <summary>
        /// The reply is a JSON-encoded string holding the image URL, so it is deserialized to a
        /// string before being loaded as a URI. Empty URLs and failures leave the image unchanged.
        /// </summary>
        async void LoadCustomerImageAsycn(int DocId)
        {
            try
            {
                var json = await CRMCalls.GetCustDocURL(DocId);
                if (json != null)
                {
                    var strJson = JsonConvert.DeserializeObject<string>(json);
                    if (!string.IsNullOrEmpty(strJson))
                    {
                        CustomerImageSource = ImageSource.FromUri(new Uri(strJson));
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Loads custom-field definitions for the organisation unless IsLoading is already set. A
        /// non-empty list is published to AppConstants.OrgUdf with an "OrgUDF" message. An empty
        /// list, or a JSON null that deserializes to null, stores an empty list. A null reply
        /// leaves AppConstants.OrgUdf as it was.
        /// </summary>
        public async void GetOrgLevelUDF()
        {
            try
            {
                if (!IsLoading)
                {
                    IsLoading = true;
                    var json = await CRMCalls.GetAllCustomerUDFs(int.Parse(AppConstants.organisation_id));
                    if (json != null)
                    {
                        lstOrgUDF = JsonConvert.DeserializeObject<List<OrganizationUDF>>(json);
                        if (lstOrgUDF != null && lstOrgUDF.Count > 0)
                        {
                            AppConstants.OrgUdf = lstOrgUDF;
                            MessagingCenter.Send(this, "OrgUDF");
                        }
                        else
                        {
                            AppConstants.OrgUdf = new List<OrganizationUDF>();
                        }
                    }
                    IsLoading = false;
                }

            }
            catch (Exception ex)
            {
                IsLoading = false;
            }
            IsLoading = false;
        }

        /// <summary>
        /// Looks up the address only when the pincode has exactly six characters and nothing else
        /// is loading. The first matching area supplies the town, and its state name is matched
        /// case-insensitively against States, giving -1 when absent. An empty result alerts and
        /// clears the city and state.
        /// </summary>
        public async void CompanyAreaCitySearch()
        {
            if (CompnyPinCode.Length == 6 && !IsLoading)
            {

                IsLoading = true;
                try
                {
                    var json = await CRMCalls.GetCustomerAddressByPinCode(Convert.ToInt32(CompnyPinCode));
                    if (json != null)
                    {
                        var listAreas = JsonConvert.DeserializeObject<List<Area>>(json);
                        if (listAreas != null && listAreas.Count > 0)
                        {
                            CompnyCity = listAreas.FirstOrDefault().Town;
                            SelState = States.FindIndex(x => x.Equals(listAreas.FirstOrDefault().State, StringComparison.OrdinalIgnoreCase));
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("", "No address found for given pincode", "Ok");
                            CompnyCity = "";
                            SelState = -1;
                        }
                    }
                }
                catch (Exception ex)
                {
                }

                IsLoading = false;
            }
        }
        /// <summary>
        /// -1 means nothing is chosen and changes nothing. Any non-zero index sets IsIndividual
        /// true, drops the income requirement and shows the promoter heading; index 0 does the
        /// reverse.
        /// </summary>
        public void ContactTypeChanged()
        {
            if (ContactTypeIndex == -1) return;
            if (ContactTypeIndex != 0)
            {
                IsIndividual = true;
                incomeField = false;
                ContactTypeText = "Promoter Details:";
            }
            else
            {
                IsIndividual = false;
                incomeField = true;
                ContactTypeText = "Customer Details:";

            }
        }

        /// <summary>
        /// Requests centres with branch id 0. Centers is reset to an empty list first, so a null
        /// reply or an empty result leaves the picker empty rather than stale.
        /// </summary>
        private async void GetCenters()
        {
            try
            {
                IsLoading = true;
                var json = await CRMCalls.GetCentresByBranchId(0);
                lstcenters.Clear();
                Centers = new List<string>();
                if (json != null)
                {
                    var values = JsonConvert.DeserializeObject<List<CRMApp.Models.Centers.Centre>>(json);
                    if (values.Count > 0)
                    {
                        lstcenters = values.ToDictionary(x => x.CentreId, y => y.CentreName);
                        Centers = lstcenters.Select(x => x.Value).ToList();
                    }
                }
                IsLoading = false;
            }
            catch (Exception ex)
            {
                IsLoading = false;

            }
        }

        /// <summary>
        /// Validates the form in a fixed order, showing the first failure and clearing IsLoading
        /// before returning. It then builds the CustomerModal, stores it in
        /// AppConstants.customerData and navigates to EmploymentDetailsPage. Any exception clears
        /// IsLoading and the navigation does not happen.
        /// </summary>
        private async void GotoEmployeePage()
        {
            try
            {
                CustomerCorporateDetail corporateData = new CustomerCorporateDetail();
                if (!IsLoading)
                {
                    IsLoading = true;
                    // Organisation checks run first for any index other than 0: name, state, city,
                    // address, area and pincode presence, then the pincode pattern.
                    if (ContactTypeIndex != 0)
                    {
                        if (string.IsNullOrEmpty(OrgName))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("", "Organization Name", "Ok");
                            return;
                        }
                        if (selState == -1)
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("", "Please enter Company State", "Ok");
                            return;
                        }

                        if (string.IsNullOrEmpty(CompnyCity))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("", "please enter Company City", "Ok");
                            return;
                        }

                        if (string.IsNullOrEmpty(CompnyAddress))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("", "Please enter Company Address", "Ok");
                            return;
                        }

                        if (string.IsNullOrEmpty(CompnyArea))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("", "Please enter Company Area", "Ok");
                            return;
                        }

                        if (string.IsNullOrEmpty(CompnyPinCode))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("", "Please enter Company PIN Code", "Ok");
                            return;
                        }

                        // The pincode pattern is the dictionary entry at position 17 of
                        // lstValidations.
                        if (!String.IsNullOrEmpty(CompnyPinCode)) { if (!System.Text.RegularExpressions.Regex.IsMatch(CompnyPinCode, lstValidations?.ElementAt(17).Value)) { IsLoading = false; await Application.Current.MainPage.DisplayAlert("", "Please enter Valid PIN Code", "Ok"); return; } }

                    }
                    // A -1 index is not 0, so for -1 the organisation checks above have already
                    // run, and their messages can appear before this one.
                    if (ContactTypeIndex == -1)
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("", "Please select Entity Type", "Ok");
                        return;
                    }
                    if (CenterIndex == -1)
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("", "Please select center", "Ok");
                        return;
                    }
                    if (SalIndex == -1)
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("", "Please select salutation", "Ok");
                        return;
                    }
                    if (GenderIndex == -1)
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("", "Please select gender", "Ok");
                        return;
                    }
                    if (string.IsNullOrEmpty(FirstName))
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("", "Please enter first name", "Ok");
                        return;
                    }
                    if (string.IsNullOrEmpty(LastName))
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("", "Please enter last name", "Ok");
                        return;
                    }
                    // Income is required only while incomeField is true, that is, for entity type
                    // index 0.
                    if (incomeField && string.IsNullOrEmpty(Income))
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("", "Please Enter Annual Income", "Ok");
                        return;
                    }

                    // First name, last name and care-of are matched against the patterns at
                    // positions 1, 2 and 7 of lstValidations.
                    if (!string.IsNullOrEmpty(FirstName)) { if (!Regex.IsMatch(FirstName, lstValidations?.ElementAt(1).Value)) { IsLoading = false; await Application.Current.MainPage.DisplayAlert("", "Please enter valid first name", "Ok"); return; } }
                    if (!string.IsNullOrEmpty(LastName)) { if (!Regex.IsMatch(LastName, lstValidations?.ElementAt(2).Value)) { IsLoading = false; await Application.Current.MainPage.DisplayAlert("", "Please enter valid last name", "Ok"); return; } }
                    // A DateTime always converts to non-empty text, so the range check always
                    // runs. DOB must lie between today minus CustomerMaxAge years and today minus
                    // CustomerMinAge years, both ends included.
                    if (!string.IsNullOrEmpty(Convert.ToString(DOB))) { if (!(DateTime.Now.AddYears(AppConstants.CustomerMaxAge * -1) <= DOB && DOB <= DateTime.Now.AddYears(AppConstants.CustomerMinAge * -1))) { IsLoading = false; await Application.Current.MainPage.DisplayAlert("", $"Customer Age should be in range " + AppConstants.CustomerMinAge + "-" + AppConstants.CustomerMaxAge, "Ok"); return; } }
                    if (string.IsNullOrEmpty(FatherName))
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("", "Please enter care of", "Ok");
                        return;
                    }
                    if (!string.IsNullOrEmpty(FatherName)) { if (!Regex.IsMatch(FatherName, lstValidations?.ElementAt(7).Value)) { IsLoading = false; await Application.Current.MainPage.DisplayAlert("", "Please enter valid care of", "Ok"); return; } }
                    // CustomerString is set only once a chosen photo has been read through its
                    // image factory.
                    if (string.IsNullOrEmpty(CustomerString))
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("Alert", "CustomerPhoto is mandatory", "Ok");
                        return;
                    }

                    // Each chosen tag name maps to the first matching TaggingId, or to 0 when no
                    // tag has that name.
                    if (lstTags.Count > 0)
                    {
                        foreach (var item in tags)
                        {
                            lstTaggindIds.Add(lstTags.Where(x => x.Name == item).Select(y => y.TaggingId).FirstOrDefault());
                        }
                    }
                    // With dependents enabled, null counts block submission but zero is accepted.
                    if (IsDependentsEnabled)
                    {
                        if (MajorDependents == null)
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Major Dependents", "Ok");
                            return;
                        }
                        if (MinorDependents == null)
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Minor Dependents", "Ok");
                            return;
                        }
                    }
                    // Among fields whose UDF name starts with "UDF", an entry with Required equal
                    // to 0 and no answer stops submission with its label. A non-empty answer that
                    // fails its own RegExpression stops it with a format message.
                    if (lstAnsOrgUDF.Count > 0)
                    {
                        foreach (var item in lstAnsOrgUDF.Where(x => x.UDF.Name.StartsWith("UDF")).ToList())
                        {
                            if (item.Required == 0 && string.IsNullOrEmpty(item.UserAns))
                            {
                                IsLoading = false;
                                await Application.Current.MainPage.DisplayAlert("", item.UDFLabel, "Ok");
                                return;
                            }
                            else if (!string.IsNullOrEmpty(item.UserAns) && !string.IsNullOrEmpty(item.RegExpression) && !Regex.IsMatch(item.UserAns, item.RegExpression))
                            {
                                IsLoading = false;
                                await Application.Current.MainPage.DisplayAlert("", item.UDFLabel + " not in correct format", "Ok");
                                return;
                            }
                        }
                    }
                    // An empty organisation PAN skips the format check, but the duplicate check
                    // still runs.
                    if (ContactTypeIndex != 0)
                    {
                        if (!string.IsNullOrEmpty(OrgPanNo) && !Regex.IsMatch(OrgPanNo, AppUtils.RegexValidators.PANCardValidator))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("", "Organization PAN Card is not in Correct Format", "Ok");
                            return;
                        }

                        // Asks whether a contact with this PAN already exists for the entity type.
                        // A null reply lets submission continue.
                        var dupRes = await AppUtils.ValidateCustomerKYC(OrgPanNo, CustomerIdentifier.PANCard, ContactTypeIndex);

                        if (dupRes != null && dupRes.IsContactExists)
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("", $"A Organization with this PAN NO :{OrgPanNo} already exists.", "Ok");
                            return;
                        }

                        // When editing, the existing corporate AddressId is reused so the address
                        // is updated; otherwise 0 is sent. The state key is taken from states at
                        // position SelState.
                        Address objCorporateAddress = new Address
                        {
                            AddressId = contactEdit ? customerModal.objCustomerCorporateDetail.objCorporateAddress.AddressId : 0,
                            AddressLine1 = CompnyAddress,
                            Town = CompnyCity,
                            StateId = states.ElementAt(SelState).Key,
                            Area = CompnyArea,
                            Postcode = CompnyPinCode
                        };

                        corporateData = new CustomerCorporateDetail()
                        {
                            OrganizationName = OrgName,
                            IncorporationDate = IncorporationDate,
                            objCorporateAddress = objCorporateAddress,
                            PANNo = OrgPanNo
                        };


                    }
                    // A failed location lookup leaves the empty Location in place, and submission
                    // continues.
                    CRMApp.Models.CRM.Location location = new CRMApp.Models.CRM.Location();
                    try
                    {
                        location = await GetGeoLocation.GetCurrentLocation();
                    }
                    catch { IsLoading = false; }
                    // Education is optional: -1 sends null, and any other position sends the key
                    // at that position.
                    Models.CRM.CustomerDetail detail = new Models.CRM.CustomerDetail
                    {
                        EducationQualification = EduIndex != -1 ? educationQual.ElementAt(EduIndex).Key : (int?)null,

                    };
                    // Each picker position is turned into its key with ElementAt on the matching
                    // dictionary; optional pickers at -1 send null. UDF1 to UDF9 take the answer
                    // whose UDF name equals that exact text.
                    CustomerModal customerModel = new CustomerModal
                    {
                        CustomerId = contactEdit ? customerModal.CustomerId : 0,
                        EntityType = contactType.ElementAt(contactTypeIndex).Key,
                        CentreName = lstcenters.ElementAt(CenterIndex).Value,
                        Salutation = SalIndex == -1 ? (int?)null : salutations.ElementAt(SalIndex).Key,
                        Gender = GenderIndex == -1 ? (int?)null : genders.ElementAt(GenderIndex).Key,
                        FirstName = FirstName,
                        DOB = DOB,
                        MiddleName = MiddleName,
                        MaritalStatus = MaritalIndex != -1 ? maritalStatus.ElementAt(MaritalIndex).Key : (int?)null,
                        LastName = LastName,
                        AnnualIncome = !string.IsNullOrEmpty(Income) ? Convert.ToDecimal(Income) : 0,
                        FatherName = FatherName,
                        Caste = CasteIndex == -1 ? (int?)null : castes.ElementAt(CasteIndex).Key,
                        LanguageId = LanguageIndex == -1 ? (int?)null : languages.ElementAt(LanguageIndex).Key,
                        CustomerTags = lstTaggindIds,
                        UDF1 = lstAnsOrgUDF?.Any(x => x.UDF.Name.Contains("UDF1")) == true ? lstAnsOrgUDF?.Where(x => x.UDF.Name == "UDF1")?.FirstOrDefault()?.UserAns : null,
                        UDF2 = lstAnsOrgUDF?.Any(x => x.UDF.Name.Contains("UDF2")) == true ? lstAnsOrgUDF?.Where(x => x.UDF.Name == "UDF2")?.FirstOrDefault()?.UserAns : null,
                        UDF3 = lstAnsOrgUDF?.Any(x => x.UDF.Name.Contains("UDF3")) == true ? lstAnsOrgUDF?.Where(x => x.UDF.Name == "UDF3")?.FirstOrDefault()?.UserAns : null,
                        UDF4 = lstAnsOrgUDF?.Any(x => x.UDF.Name.Contains("UDF4")) == true ? lstAnsOrgUDF?.Where(x => x.UDF.Name == "UDF4")?.FirstOrDefault()?.UserAns : null,
                        UDF5 = lstAnsOrgUDF?.Any(x => x.UDF.Name.Contains("UDF5")) == true ? lstAnsOrgUDF?.Where(x => x.UDF.Name == "UDF5")?.FirstOrDefault()?.UserAns : null,
                        UDF6 = lstAnsOrgUDF?.Any(x => x.UDF.Name.Contains("UDF6")) == true ? lstAnsOrgUDF?.Where(x => x.UDF.Name == "UDF6")?.FirstOrDefault()?.UserAns : null,
                        UDF7 = lstAnsOrgUDF?.Any(x => x.UDF.Name.Contains("UDF7")) == true ? lstAnsOrgUDF?.Where(x => x.UDF.Name == "UDF7")?.FirstOrDefault()?.UserAns : null,
                        UDF8 = lstAnsOrgUDF?.Any(x => x.UDF.Name.Contains("UDF8")) == true ? lstAnsOrgUDF?.Where(x => x.UDF.Name == "UDF8")?.FirstOrDefault()?.UserAns : null,
                        UDF9 = lstAnsOrgUDF?.Any(x => x.UDF.Name.Contains("UDF9")) == true ? lstAnsOrgUDF?.Where(x => x.UDF.Name == "UDF9")?.FirstOrDefault()?.UserAns : null,
                        CustomerDetail = detail,
                        LeadDetailId = LeadId,
                        LoanBorrowerTypeId = BorrowerTypeId,
                        CentreId = lstcenters.ElementAt(CenterIndex).Key,
                        location = location,
                        CustomerPhoto = CustomerString,
                        RelationId = RelationIndex == -1 ? (int?)null : relationsships.ElementAt(RelationIndex).Key,
                        objCustomerCorporateDetail = corporateData,
                        NoOfDependencies = NumberofDependents,
                        MajorDependencies = MajorDependents,
                        MinorDependencies = MinorDependents,
                        EnquiryId = isfromenquiry ? enquirydetails.EnquiryId : 0
                    };

                    // For BorrowerTypeId 1, RelationToBorrower is cleared and GuarantorTypeId is
                    // set to 1.
                    if (BorrowerTypeId == 1)
                    {
                        customerModel.RelationToBorrower = null;
                        customerModel.GuarantorTypeId = 1;
                    }
                    // The centre list holds just the one chosen centre id.
                    customerModel.lstCustomerCenterIds = new System.Collections.Generic.List<int>();
                    customerModel.lstCustomerCenterIds.Add((int)customerModel.CentreId);

                    // The nested detail objects start empty, and only WorkflowData receives a
                    // value here: the repair workflow id, or 0.
                    customerModel.objPLAssetDetail = new Models.CRM.ObjPLAssetDetail();
                    customerModel.objPLAssetDetail.PLSalaryBorrower = new Models.CRM.PLSalaryBorrower();
                    customerModel.objPLAssetDetail.PLOrganizationBorrower = new Models.CRM.PLOrganizationBorrower();
                    customerModel.WorkflowData = new Models.CRM.WorkflowData();
                    customerModel.WorkflowData.WorkflowDataId = contactRepairWorkFlowId;


                    var nsp = new NavigationParameters();
                    nsp.Add("LeadId", LeadId);
                    nsp.Add("CustomerModel", customerModel);
                    nsp.Add("scanData", scanData);
                    nsp.Add("ContactEditModel", customerModal);
                    nsp.Add("IsContactEdit", contactEdit);
                    nsp.Add("ProductTypeId", ProductTypeId);
                    nsp.Add("LoanSegmentIndex", LoanSegmentIndex);
                    nsp.Add("LoanType", SelectedLoanType);
                    nsp.Add("LeadStatus", LeadStatusId);

                    // When shared data already exists, it is updated in place, so other holders of
                    // that object see the new values. Fields not copied in SaveTemporyData keep
                    // their earlier values there.
                    if (AppConstants.customerData != null)
                    {
                        SaveTemporyData(customerModel);
                    }
                    else
                    {
                        AppConstants.customerData = customerModel;
                    }


                    // The patterns and enquiry data travel on so the next page can use the same
                    // data.
                    nsp.Add("Regex", lstValidations);
                    if (isfromenquiry)
                    {
                        nsp.Add("IsFromEnquiry", isfromenquiry);
                        nsp.Add("EnquiryDetails", enquirydetails);
                    }
                    await _navigationService.NavigateAsync("EmploymentDetailsPage", nsp);
                    IsLoading = false;
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Copies the listed fields of data into the shared AppConstants.customerData, keeping the
        /// same object. UDF1 to UDF9 are recomputed from lstAnsOrgUDF instead of being read from
        /// data. Errors are swallowed, which can leave the copy partly done.
        /// </summary>
        private void SaveTemporyData(CustomerModal data)
        {
            try
            {
                AppConstants.customerData.CustomerId = data.CustomerId;
                AppConstants.customerData.EntityType = data.EntityType;
                AppConstants.customerData.CentreName = data.CentreName;
                AppConstants.customerData.Salutation = data.Salutation;
                AppConstants.customerData.Gender = data.Gender;
                AppConstants.customerData.FirstName = data.FirstName;
                AppConstants.customerData.DOB = data.DOB;
                AppConstants.customerData.MiddleName = data.MiddleName;
                AppConstants.customerData.MaritalStatus = data.MaritalStatus;
                AppConstants.customerData.LastName = data.LastName;
                AppConstants.customerData.AnnualIncome = data.AnnualIncome;
                AppConstants.customerData.FatherName = data.FatherName;
                AppConstants.customerData.RelationId = data.RelationId;
                AppConstants.customerData.Caste = data.Caste;
                AppConstants.customerData.LanguageId = data.LanguageId;
                AppConstants.customerData.CustomerTags = data.CustomerTags;
                AppConstants.customerData.UDF1 = lstAnsOrgUDF?.Any(x => x.UDF.Name.Contains("UDF1")) == true ? lstAnsOrgUDF?.Where(x => x.UDF.Name == "UDF1")?.FirstOrDefault()?.UserAns : null;
                AppConstants.customerData.UDF2 = lstAnsOrgUDF?.Any(x => x.UDF.Name.Contains("UDF2")) == true ? lstAnsOrgUDF?.Where(x => x.UDF.Name == "UDF2")?.FirstOrDefault()?.UserAns : null;
                AppConstants.customerData.UDF3 = lstAnsOrgUDF?.Any(x => x.UDF.Name.Contains("UDF3")) == true ? lstAnsOrgUDF?.Where(x => x.UDF.Name == "UDF3")?.FirstOrDefault()?.UserAns : null;
                AppConstants.customerData.UDF4 = lstAnsOrgUDF?.Any(x => x.UDF.Name.Contains("UDF4")) == true ? lstAnsOrgUDF?.Where(x => x.UDF.Name == "UDF4")?.FirstOrDefault()?.UserAns : null;
                AppConstants.customerData.UDF5 = lstAnsOrgUDF?.Any(x => x.UDF.Name.Contains("UDF5")) == true ? lstAnsOrgUDF?.Where(x => x.UDF.Name == "UDF5")?.FirstOrDefault()?.UserAns : null;
                AppConstants.customerData.UDF6 = lstAnsOrgUDF?.Any(x => x.UDF.Name.Contains("UDF6")) == true ? lstAnsOrgUDF?.Where(x => x.UDF.Name == "UDF6")?.FirstOrDefault()?.UserAns : null;
                AppConstants.customerData.UDF7 = lstAnsOrgUDF?.Any(x => x.UDF.Name.Contains("UDF7")) == true ? lstAnsOrgUDF?.Where(x => x.UDF.Name == "UDF7")?.FirstOrDefault()?.UserAns : null;
                AppConstants.customerData.UDF8 = lstAnsOrgUDF?.Any(x => x.UDF.Name.Contains("UDF8")) == true ? lstAnsOrgUDF?.Where(x => x.UDF.Name == "UDF8")?.FirstOrDefault()?.UserAns : null;
                AppConstants.customerData.UDF9 = lstAnsOrgUDF?.Any(x => x.UDF.Name.Contains("UDF9")) == true ? lstAnsOrgUDF?.Where(x => x.UDF.Name == "UDF9")?.FirstOrDefault()?.UserAns : null;
                AppConstants.customerData.CustomerDetail = data.CustomerDetail;
                AppConstants.customerData.LeadDetailId = data.LeadDetailId;
                AppConstants.customerData.LoanBorrowerTypeId = data.LoanBorrowerTypeId;
                AppConstants.customerData.CentreId = data.CentreId;
                AppConstants.customerData.location = data.location;
                AppConstants.customerData.CustomerPhoto = data.CustomerPhoto;
                AppConstants.customerData.objCustomerCorporateDetail = data.objCustomerCorporateDetail;
                AppConstants.customerData.NoOfDependencies = data.NoOfDependencies;
                AppConstants.customerData.MajorDependencies = data.MajorDependencies;
                AppConstants.customerData.MinorDependencies = data.MinorDependencies;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Replaces lstValidations with the id-to-pattern dictionary from the server. A null reply
        /// or a failure keeps the current dictionary.
        /// </summary>
        public async void GetRegexValidations()
        {
            try
            {
                var json = await CRMCalls.GetRegExValidators();
                if (json != null)
                {
                    lstValidations = JsonConvert.DeserializeObject<Dictionary<int, string>>(json);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Both change commands compute the same total: major and minor counts with null as 0. For
        /// example, 2 and null give 2.
        /// </summary>
        public async void MajorDependentsChanged()
        {
            try
            {
                NumberofDependents = (MajorDependents.HasValue ? MajorDependents.Value : 0) + (MinorDependents.HasValue ? MinorDependents.Value : 0);
            }
            catch (Exception ex)
            {

            }
        }
        public async void MinorDependentsChanged()
        {
            try
            {
                NumberofDependents = (MajorDependents.HasValue ? MajorDependents.Value : 0) + (MinorDependents.HasValue ? MinorDependents.Value : 0);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Fetches the customer by id and fills the form from it, setting IsLoading while it runs.
        /// Picker positions are filled from the stored values: ContactTypeIndex from EntityType,
        /// and SalIndex, GenderIndex, MaritalIndex, CasteIndex, LanguageIndex and EduIndex each
        /// from its stored value, or -1 when null.
        /// </summary>
        private async void PrepopulateCustomerDetails(int contactid)
        {
            IsLoading = true;
            try
            {
                var json = await CRMCalls.GetCustomerDetailsById(contactid, true);

                if (json != null)
                {
                    JObject obj = JObject.Parse(json);
                    customerModal = JsonConvert.DeserializeObject<CustomerModal>(obj.ToString());

                    if (customerModal != null)
                    {
                        ContactTypeIndex = customerModal.EntityType;
                        // Organisation fields are filled only for a non-zero entity type, and the
                        // state position comes from an exact match of the state text in States.
                        if (ContactTypeIndex != 0)
                        {
                            OrgName = customerModal.objCustomerCorporateDetail.OrganizationName?.ToString();
                            OrgPanNo = customerModal.objCustomerCorporateDetail.PANNo?.ToString();
                            IncorporationDate = Convert.ToDateTime(customerModal.objCustomerCorporateDetail.IncorporationDate);
                            CompnyPinCode = customerModal.objCustomerCorporateDetail.objCorporateAddress.Postcode;
                            SelState = States.IndexOf(customerModal.objCustomerCorporateDetail.objCorporateAddress.State);
                            CompnyCity = customerModal.objCustomerCorporateDetail.objCorporateAddress.Town;
                            CompnyAddress = customerModal.objCustomerCorporateDetail.objCorporateAddress.AddressLine1;
                            CompnyArea = customerModal.objCustomerCorporateDetail.objCorporateAddress.Area;
                            LandLine = customerModal.objCustomerCorporateDetail.LandLine;
                            NoOfEmp = customerModal.objCustomerCorporateDetail.NoOfEmployees;
                            CompanyEmail = customerModal.objCustomerCorporateDetail.Email?.ToString();
                            GST = customerModal.objCustomerCorporateDetail.GSTNo?.ToString();
                        }
                        // Takes the first loaded centre whose name appears in the customer's
                        // centre names, then finds the position of its id among the dictionary
                        // keys. This needs lstcenters to have arrived from GetCenters.
                        var cent = lstcenters?.Where(x => customerModal.lstCentreNames.Contains(x.Value))?.FirstOrDefault().Key;
                        CenterIndex = lstcenters.Keys.ToList().IndexOf(cent.Value);
                        SalIndex = customerModal.Salutation ?? -1;
                        GenderIndex = customerModal.Gender ?? -1;
                        FirstName = customerModal.FirstName != null ? customerModal.FirstName : string.Empty;
                        MiddleName = customerModal.MiddleName != null ? customerModal.MiddleName : string.Empty;
                        LastName = customerModal.LastName != null ? customerModal.LastName : string.Empty;
                        DOB = customerModal.DOB;
                        FatherName = customerModal.FatherName != null ? customerModal.FatherName : string.Empty;
                        MaritalIndex = customerModal.MaritalStatus ?? -1;
                        CasteIndex = customerModal.Caste ?? -1;
                        // The decimal income is shown through its default ToString form.
                        Income = customerModal.AnnualIncome.ToString();
                        LanguageIndex = customerModal.LanguageId ?? -1;
                        EduIndex = customerModal.CustomerDetail.EducationQualification ?? -1;
                        // The stored RelationId is turned into its name, then into that name's
                        // position in Relationsships; a null RelationId gives -1.
                        RelationIndex = customerModal.RelationId != null ? Relationsships.IndexOf(relationsships.Where(x => x.Key == customerModal.RelationId).FirstOrDefault().Value) : -1;

                        // The first document with DocumentTypeId 1 supplies the photo, which is
                        // loaded in the background from its URL.
                        if (customerModal.lstCustomerDocuments != null && customerModal.lstCustomerDocuments.Count > 0)
                        {
                            if (customerModal.lstCustomerDocuments.Any(x => x.DocumentTypeId == 1))
                            {
                                LoadCustomerImageAsycn(customerModal.lstCustomerDocuments.Where(d => d.DocumentTypeId == 1).FirstOrDefault().UploadDocumentId);
                            }
                        }

                        // Custom fields saved with the customer replace the organisation-level
                        // definitions and are published the same way.
                        if (customerModal.OrgUDFs != null && customerModal.OrgUDFs.Count > 0)
                        {
                            lstOrgUDF = customerModal.OrgUDFs;
                            if (lstOrgUDF != null && lstOrgUDF.Count > 0)
                            {
                                AppConstants.OrgUdf = lstOrgUDF;
                                MessagingCenter.Send(this, "OrgUDF");
                            }
                            else
                            {
                                AppConstants.OrgUdf = new List<OrganizationUDF>();
                            }
                        }
                        MajorDependents = customerModal.MajorDependencies;
                        MinorDependents = customerModal.MinorDependencies;

                        // The dependents total is recomputed here because assigning the two counts
                        // does not run their change commands.
                        NumberofDependents = (MajorDependents == null ? 0 : MajorDependents.Value) + (MinorDependents == null ? 0 : MinorDependents.Value);

                        // First name, last name and DOB are locked while editing.
                        NameEnable = false;
                        LastEnable = false;
                        DOBEnable = false;
                    }
                }
                IsLoading = false;

            }
            catch (Exception ex)
            {
                IsLoading = false;
            }
        }
    }
}
