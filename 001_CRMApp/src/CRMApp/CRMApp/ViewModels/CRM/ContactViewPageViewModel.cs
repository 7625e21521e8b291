/*
 * Loads one customer record into bindable properties for the contact view page. The page's
 * navigation parameters carry the contact id and any enquiry context. OnNavigatingTo fetches the
 * record through CRMCalls, sets the display fields, list heights and address labels, and makes
 * further calls for bank details, post office and country address areas. The lists it loads are
 * what the navigation commands hand to the detail pages. IsLoading is a busy flag shared by the
 * load and several commands, so a tap while it is true does nothing. Making a lead may first map
 * the customer to an enquiry and refetch the record before navigating.
 */
using CRMApp.Interfaces;
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using CRMApp.Views.CRM;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels.CRM
{
    /// <summary>
    /// Implements the Prism navigation callbacks, but only OnNavigatingTo does any work. The other
    /// two handlers are empty, so every value shown on the page comes from the load that
    /// OnNavigatingTo runs when navigation arrives here.
    /// </summary>
    public class ContactViewPageViewModel : BindableBase, INavigationAware, INavigatedAware, INavigatingAware
    {
        /// <summary>
        /// Injected navigation service used for every page move in this class, including going back
        /// when the server returns an error message for the contact.
        /// </summary>
        INavigationService _navigationService;
        /// <summary>
        /// Starts true and is only ever set to false, either by a "Flag" navigation parameter or by
        /// the login's menu list lacking MakeLead access.
        /// </summary>
        public bool _makebuttonVisible = true;
        public bool MakebuttonVisible
        {
            get { return _makebuttonVisible; }
            set
            {
                SetProperty(ref _makebuttonVisible, value);
            }
        }
        int _customerId;
        /// <summary>
        /// Copied from the loaded record near the end of OnNavigatingTo. A value above zero makes
        /// lead creation pass it on and treat the lead as coming from an enquiry.
        /// </summary>
        private int EnquiryId { get; set; }

        /// <summary>
        /// Read from the "IsFromEnquiry" parameter. GotoLeadCreationPage also sets it to true when
        /// the loaded record carries an enquiry id.
        /// </summary>
        bool isfromenquiry;
        /// <summary>
        /// Taken from the "EnquiryDetails" parameter with an as-cast, so it stays null if that
        /// value is of another type. Only its EnquiryId is read, when the customer is mapped to the
        /// enquiry.
        /// </summary>
        Enquiries enquirydetails;


        public int CustomerId
        {
            get { return _customerId; }
            set
            {
                SetProperty(ref _customerId, value);
            }
        }
        string _fullName;
        string _state;
        string _PostCode;
        string _dob;
        bool _isLoading;
        /// <summary>
        /// Each height is set in OnNavigatingTo from a list count times RowHeight plus a fixed
        /// allowance, so the values grow with the number of rows.
        /// </summary>
        double _CustDocumentHeight, _tagsHeight, _CustHistoryHeight, _LeadHistoryHeight, _cbAuditHeight, _noteHeight;

        public string FullName
        {
            get { return _fullName; }
            set
            {
                SetProperty(ref _fullName, value);
            }
        }
        public string State
        {
            get { return _state; }
            set
            {
                SetProperty(ref _state, value);
            }
        }
        public string Postcode
        {
            get { return _PostCode; }
            set
            {
                SetProperty(ref _PostCode, value);
            }
        }
        public string DOB
        {
            get { return _dob; }
            set
            {
                SetProperty(ref _dob, value);
            }
        }
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }

        /// <summary>
        /// Starts as an empty instance so bindings have an object before the fetch. Each successful
        /// parse in OnNavigatingTo or GotoLeadCreationPage replaces the whole instance.
        /// </summary>
        CustomerDetails _contactDetailsModel = new CustomerDetails();
        public CustomerDetails contactDetailsModel
        {
            get { return _contactDetailsModel; }
            set
            {
                SetProperty(ref _contactDetailsModel, value);
            }
        }

        /// <summary>
        /// The lists start empty, so a detail-page command tapped before the load finishes, or
        /// after it fails, passes an empty list rather than null.
        /// </summary>
        List<LstCustomerDocument> _CustomerDocuments = new List<LstCustomerDocument>();
        public List<LstCustomerDocument> CustomerDocuments
        {
            get { return _CustomerDocuments; }
            set
            {
                SetProperty(ref _CustomerDocuments, value);
            }
        }
        List<LstCustomerhistory> _Customerhistory = new List<LstCustomerhistory>();
        public List<LstCustomerhistory> Customerhistory
        {
            get { return _Customerhistory; }
            set
            {
                SetProperty(ref _Customerhistory, value);
            }
        }
        List<LstLeadHistoryModel> _leadHistory = new List<LstLeadHistoryModel>();
        public List<LstLeadHistoryModel> LeadHistory
        {
            get { return _leadHistory; }
            set
            {
                SetProperty(ref _leadHistory, value);
            }
        }
        List<LstCreditBureauAudit> _cbAudit = new List<LstCreditBureauAudit>();
        public List<LstCreditBureauAudit> CBAudit
        {
            get { return _cbAudit; }
            set
            {
                SetProperty(ref _cbAudit, value);
            }
        }

        /// <summary>
        /// Handed to the verification page under the "TVRResponse" key, not under "ContactViewData"
        /// like most of the other lists.
        /// </summary>
        List<TeleVerificationAudit> _tvrlist = new List<TeleVerificationAudit>();
        public List<TeleVerificationAudit> TVRList
        {
            get { return _tvrlist; }
            set
            {
                SetProperty(ref _tvrlist, value);
            }
        }

        List<LstFieldInvestigationAudit> _FIList = new List<LstFieldInvestigationAudit>();
        public List<LstFieldInvestigationAudit> FIList
        {
            get { return _FIList; }
            set
            {
                SetProperty(ref _FIList, value);
            }
        }
        /// <summary>
        /// Notes from the loaded record. NotesPage passes them on together with the contact id.
        /// </summary>
        List<LeadNotes> _lstLeadNotes = new List<LeadNotes>();
        public List<LeadNotes> lstLeadNotes
        {
            get { return _lstLeadNotes; }
            set
            {
                SetProperty(ref _lstLeadNotes, value);
            }
        }
        public double CustDocumentHeight
        {
            get { return _CustDocumentHeight; }
            set
            {
                SetProperty(ref _CustDocumentHeight, value);
            }
        }
        public double tagsHeight
        {
            get { return _tagsHeight; }
            set
            {
                SetProperty(ref _tagsHeight, value);
            }
        }
        public double CustHistoryHeight
        {
            get { return _CustHistoryHeight; }
            set
            {
                SetProperty(ref _CustHistoryHeight, value);
            }
        }
        public double LeadHistoryHeight
        {
            get { return _LeadHistoryHeight; }
            set
            {
                SetProperty(ref _LeadHistoryHeight, value);
            }
        }
        public double CBAuditHeight
        {
            get { return _cbAuditHeight; }
            set
            {
                SetProperty(ref _cbAuditHeight, value);
            }
        }
        public double NoteHeight
        {
            get { return _noteHeight; }
            set
            {
                SetProperty(ref _noteHeight, value);
            }
        }
        /// <summary>
        /// A string converts implicitly to a file ImageSource, so this placeholder stays until the
        /// record has a non-empty PhotoURL.
        /// </summary>
        ImageSource _CustomerImage = "CustomPhoto.png";
        public ImageSource CustomerImage
        {
            get { return _CustomerImage; }
            set
            {
                SetProperty(ref _CustomerImage, value);
            }
        }
        /// <summary>
        /// Replaced only when the record has at least one tag. Its Count at the end of the load
        /// decides whether the "Hi" message is sent.
        /// </summary>
        List<ObjTagging> _tags = new List<ObjTagging>();
        public List<ObjTagging> Tags
        {
            get { return _tags; }
            set { SetProperty(ref _tags, value); }
        }
        /// <summary>
        /// Pixels per list row used by every height calculation. For example, 3 lead-history rows
        /// give 3 × 40 + 35 = 155, and 2 tags give 2 × 40 + 25 = 105.
        /// </summary>
        private int RowHeight = 40;
        private string _title;
        public string Title { get => _title; set => SetProperty(ref _title, value); }

        /// <summary>
        /// The default instance stays when the record has no corporate detail. This lets the later
        /// IncorporationDate check read an object instead of null.
        /// </summary>
        CustomerCorporateDetail _customerCorporateDtls = new CustomerCorporateDetail();
        public CustomerCorporateDetail CustomerCorporateDtls
        {
            get { return _customerCorporateDtls; }
            set
            {
                SetProperty(ref _customerCorporateDtls, value);
            }
        }
        /// <summary>
        /// The default Address stays when there is no corporate address. CompanyState is then
        /// computed from that default's StateId.
        /// </summary>
        Address _companyAddr = new Address();
        public Address CompanyAddress
        {
            get { return _companyAddr; }
            set
            {
                SetProperty(ref _companyAddr, value);
            }
        }

        string companyState;
        public string CompanyState
        {
            get { return companyState; }
            set
            {
                SetProperty(ref companyState, value);
            }
        }
        string incorporateDate = "";
        public string IncorporateDate
        {
            get { return incorporateDate; }
            set
            {
                SetProperty(ref incorporateDate, value);
            }
        }
        /// <summary>
        /// Set to true when the record's EntityType is non-zero, together with the "Promoter
        /// Details" header.
        /// </summary>
        bool isIndividual;
        public bool IsIndividual
        {
            get { return isIndividual; }
            set
            {
                SetProperty(ref isIndividual, value);
            }
        }
        /// <summary>
        /// Holds this initial text only until a load succeeds, which sets it to one of two headers
        /// according to EntityType.
        /// </summary>
        string headerText = "Customer Details:";
        public string HeaderText
        {
            get { return headerText; }
            set
            {
                SetProperty(ref headerText, value);
            }
        }
        /// <summary>
        /// Wires each command to a private handler and builds four lookup dictionaries from enums.
        /// Those dictionaries must be filled before OnNavigatingTo runs its lookups. The lead and
        /// add-note commands use parameterless handlers, while the detail-page handlers take the
        /// command parameter and ignore it.
        /// </summary>
        public ContactViewPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Contact Details";
            MakeLeadCommand = new Command(GotoLeadCreationPage);
            TapSearchCommand = new Command(gotoSearchPage);
            TapLogoutCommand = new Command(LogOut);
            TapSettingsCommand = new Command(gotoPrintPage);
            TapOpenNoteCommand = new Command(GotoNotesPage);
            GotoCreditCheck = new Command(CreditPage);
            GoToTVR = new Command(VerificationPage);
            GoToFI = new Command(FIAuditPage);
            GotoDocuments = new Command(DocumentsPage);
            GoToLeadHistory = new Command(LeadHistoryPage);
            GoToLoanHistory = new Command(LoanHistoryPage);
            GoToNotes = new Command(NotesPage);


            // Keys are the enum's integer values, added in Enum.GetValues order, which sorts
            // members by value. Later lookups use ElementAt, which selects by position in that
            // order rather than by key.
            foreach (var item in Enum.GetValues(typeof(Languages)))
                dictlanguages.Add((int)item, item.ToString());

            foreach (var item in Enum.GetValues(typeof(ResidentType)))
                dictResidences.Add((int)item, item.ToString());

            foreach (var item in Enum.GetValues(typeof(Gender)))
                dictGenders.Add((int)item, item.ToString());

            // Education qualifications store the enum's description text instead of the member
            // name, so the page shows the described wording.
            foreach (var item in Enum.GetValues(typeof(EducationQualification)))
                dicteducationQual.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());

            // Set to true only when the login allows dependants; nothing in this class clears it
            // afterwards.
            if (AppConstants.loginModel.EnableNoOfDependencies)
                IsDependentsEnabled = true;
        }

        /// <summary>
        /// Opens CustomerNotesPage with the loaded notes and the contact id. Any exception from
        /// navigation is caught and dropped, so the user stays on this page.
        /// </summary>
        private async void NotesPage(object obj)
        {
            try
            {
                var navigationParameters = new NavigationParameters();
                navigationParameters.Add("ContactViewData", lstLeadNotes);
                navigationParameters.Add("ContactId", CustomerId);
                await _navigationService.NavigateAsync("CustomerNotesPage", navigationParameters);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Same pattern as NotesPage: passes the loaded customer history under "ContactViewData" to
        /// LoanHistoryPage.
        /// </summary>
        private async void LoanHistoryPage(object obj)
        {
            try
            {
                var navigationParameters = new NavigationParameters();
                navigationParameters.Add("ContactViewData", Customerhistory);
                await _navigationService.NavigateAsync("LoanHistoryPage", navigationParameters);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Passes the loaded lead history under "ContactViewData" to LeadHistoryPage.
        /// </summary>
        private async void LeadHistoryPage(object obj)
        {
            try
            {
                var navigationParameters = new NavigationParameters();
                navigationParameters.Add("ContactViewData", LeadHistory);
                await _navigationService.NavigateAsync("LeadHistoryPage", navigationParameters);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Passes the filtered document list, without documents of type 1, to CustomerDocumentPage.
        /// </summary>
        private async void DocumentsPage(object obj)
        {
            try
            {
                var navigationParameters = new NavigationParameters();
                navigationParameters.Add("ContactViewData", CustomerDocuments);
                await _navigationService.NavigateAsync("CustomerDocumentPage", navigationParameters);
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Passes the credit bureau audit list and the contact id to CreditCheckPage, so that page
        /// knows which customer the audits belong to.
        /// </summary>
        private async void CreditPage(object obj)
        {
            try
            {
                var navigationParameters = new NavigationParameters();
                navigationParameters.Add("ContactViewData", CBAudit);
                navigationParameters.Add("ContactId", CustomerId);
                await _navigationService.NavigateAsync("CreditCheckPage", navigationParameters);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Uses the "TVRResponse" key, so TVRDisplayPage must read that key rather than
        /// "ContactViewData".
        /// </summary>
        private async void VerificationPage(object obj)
        {
            try
            {
                var navigationParameters = new NavigationParameters();
                navigationParameters.Add("TVRResponse", TVRList);
                await _navigationService.NavigateAsync("TVRDisplayPage", navigationParameters);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Uses the "FIResponse" key for the field investigation list sent to CustomerViewFIPage.
        /// </summary>
        private async void FIAuditPage(object obj)
        {
            try
            {
                var navigationParameters = new NavigationParameters();
                navigationParameters.Add("FIResponse", FIList);
                await _navigationService.NavigateAsync("CustomerViewFIPage", navigationParameters);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Builds parameters for LeadCreationPage from the customer id and enquiry state. If the
        /// user came from an enquiry and the record has no enquiry yet, it first maps the customer
        /// to that enquiry and reloads the record. The IsLoading flag blocks repeat taps until
        /// navigation finishes.
        /// </summary>
        private async void GotoLeadCreationPage()
        {
            try
            {
                if (!IsLoading)
                {
                    IsLoading = true;
                    // Without a connection it only shows a toast and skips both the mapping and
                    // the navigation.
                    if (CheckInternet.DoIHaveInternet())
                    {
                        NavigationParameters navigationParameters = new NavigationParameters();
                        navigationParameters.Add("CustId", CustomerId);
                        navigationParameters.Add("IsFromEnquiry", isfromenquiry);

                        // A record already tied to an enquiry passes that id on and is treated as
                        // coming from an enquiry from then on.
                        if (EnquiryId > 0)
                        {
                            navigationParameters.Add("EnquiryId", EnquiryId);
                            isfromenquiry = true;
                        }

                        // Runs only when the page was opened with IsFromEnquiry true and the
                        // loaded record has no enquiry id. enquirydetails must then be non-null,
                        // because its EnquiryId is read.
                        if (isfromenquiry && EnquiryId == 0)
                        {

                            string Submitcutomerresponse = await CRMCalls.SetCustomerMappingByEnquiryId(JsonConvert.SerializeObject(new CustomerEnquiryDetail
                            {
                                CustomerId = CustomerId,
                                EnquiryId = enquirydetails.EnquiryId
                            }));

                            // The service reply must be non-empty text that parses as a boolean,
                            // and true. Any other text makes bool.Parse throw, and the outer catch
                            // clears IsLoading without navigating.
                            if (!string.IsNullOrEmpty(Submitcutomerresponse) &&
                                bool.Parse(Submitcutomerresponse))
                            {

                                try
                                {
                                    // Reloads the record so the enquiry id set by the mapping can
                                    // be passed on. Failures here are caught locally, so
                                    // navigation still goes ahead without that id.
                                    string responce = await CRMCalls.GetCustomerDetails(CustomerId, true);
                                    if (responce != null)
                                    {
                                        JObject objDetails = JObject.Parse(responce);
                                        contactDetailsModel = JsonConvert.DeserializeObject<CustomerDetails>(objDetails.ToString());

                                        if (contactDetailsModel != null)
                                        {

                                            navigationParameters.Add("IsFromEnquiry", isfromenquiry);
                                            navigationParameters.Add("EnquiryId", contactDetailsModel.EnquiryId);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {


                                }

                            }
                        }

                        // Reached whether or not a mapping was tried or succeeded, as long as
                        // nothing threw outside the inner try.
                        await _navigationService.NavigateAsync("LeadCreationPage", navigationParameters);
                    }
                    else
                    {
                        DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", "Short");
                    }
                    // Cleared only after the navigation call completes, so taps during the
                    // transition are ignored.
                    IsLoading = false;
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
            }
        }


        /// <summary>
        /// Opens CRMAddNotePage for this contact after the same busy-flag and connection checks as
        /// lead creation.
        /// </summary>
        private async void GotoNotesPage()
        {
            try
            {
                if (!IsLoading)
                {
                    IsLoading = true;
                    if (CheckInternet.DoIHaveInternet())
                    {
                        var navigationParameters = new NavigationParameters();
                        navigationParameters.Add("ContactId", CustomerId);
                        await _navigationService.NavigateAsync("CRMAddNotePage", navigationParameters);
                    }
                    else
                    {
                        DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", "Short");
                    }
                    IsLoading = false;
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
            }
        }
        /// <summary>
        /// Reads IsLoading only as a guard and never sets it, so the confirmation can show while no
        /// load is running.
        /// </summary>
        private async void LogOut()
        {
            if (!IsLoading)
            {
                bool answer = await PrismApplicationBase.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
                {
                    if (answer)
                    {
                        // An absolute Prism URI replaces the whole navigation stack with the login
                        // page, so Back cannot return to this contact.
                        await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                    }
                }
            }
        }
        private void gotoPrintPage()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                IsLoading = false;
            }
        }
        private void gotoSearchPage()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                IsLoading = false;
            }
        }

        /// <summary>
        /// Command properties are assigned once in the constructor. They have no change
        /// notification, so replacing them later would not update existing bindings.
        /// </summary>
        public ICommand MakeLeadCommand
        {
            get;
            set;
        }
        public ICommand TapSearchCommand
        {
            get;
            set;
        }
        public ICommand TapLogoutCommand
        {
            get;
            set;
        }
        public ICommand TapSettingsCommand
        {
            get;
            set;
        }
        public ICommand TapOpenNoteCommand
        {
            get;
            set;
        }
        public ICommand GotoCreditCheck
        {
            get;
            set;
        }
        public ICommand GoToTVR
        {
            get;
            set;
        }
        public ICommand GoToFI
        {
            get;
            set;
        }
        public ICommand GotoDocuments
        {
            get;
            set;
        }
        public ICommand GoToLeadHistory
        {
            get;
            set;
        }
        public ICommand GoToLoanHistory
        {
            get;
            set;
        }
        public ICommand GoToNotes
        {
            get;
            set;
        }
        /// <summary>
        /// Default address label texts. They are replaced by country-specific labels when the
        /// record has a CountryAddress.
        /// </summary>
        private String _addrLinetext = "Address Line1";
        public String AddrLinetext
        {
            get
            { return _addrLinetext; }
            set
            { SetProperty(ref _addrLinetext, value); }
        }
        private String _areatext = "Area";
        public String Areatext
        {
            get
            { return _areatext; }
            set
            { SetProperty(ref _areatext, value); }
        }
        private String _citytext = "City";
        public String Citytext
        {
            get
            { return _citytext; }
            set
            { SetProperty(ref _citytext, value); }
        }
        private String _statetext = "State";
        public String Statetext
        {
            get
            { return _statetext; }
            set
            { SetProperty(ref _statetext, value); }
        }
        private String _postaltext = "PIN Code";
        public String Postaltext
        {
            get
            { return _postaltext; }
            set
            { SetProperty(ref _postaltext, value); }
        }
        private String _countryName;
        /// <summary>
        /// Filled with the country's state list during the load and used to look up the state name
        /// by id.
        /// </summary>
        public List<AddrDDl> lstCountryStates = new List<AddrDDl>();

        public String CountryName
        {
            get
            { return _countryName; }
            set
            { SetProperty(ref _countryName, value); }
        }
        private String _centerName;
        public String CenterName
        {
            get
            { return _centerName; }
            set
            { SetProperty(ref _centerName, value); }
        }
        /// <summary>
        /// Set from the record's OrgUDFs. As a plain field it raises no change notification, so
        /// bindings will not see the new value.
        /// </summary>
        public List<OrganizationUDF> lstorgUDF = new List<OrganizationUDF>();
        private String _AdditionalInfo;
        public String AdditionalInfo
        {
            get
            { return _AdditionalInfo; }
            set
            { SetProperty(ref _AdditionalInfo, value); }
        }

        private int? _StayDuration;
        public int? StayDuration
        {
            get
            { return _StayDuration; }
            set
            { SetProperty(ref _StayDuration, value); }
        }

        /// <summary>
        /// Plain fields copied from the record during the load; they raise no change notification.
        /// </summary>
        public string udf1, udf2;

        /// <summary>
        /// No work on navigation away or after arrival; all loading happens in OnNavigatingTo.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }
        private String _BankName;
        public String BankName
        {
            get
            { return _BankName; }
            set
            { SetProperty(ref _BankName, value); }
        }
        private String _IFSCCode;
        public String IFSCCode
        {
            get
            { return _IFSCCode; }
            set
            { SetProperty(ref _IFSCCode, value); }
        }
        private String _BranchName;
        public String BranchName
        {
            get
            { return _BranchName; }
            set
            { SetProperty(ref _BranchName, value); }
        }
        /// <summary>
        /// Label text with a default value; this class never changes it.
        /// </summary>
        private string _Passport = "Passport";
        public string Passport
        {
            get
            { return _Passport; }
            set
            { SetProperty(ref _Passport, value); }
        }
        private String _Language;
        public String Language
        {
            get
            { return _Language; }
            set
            { SetProperty(ref _Language, value); }
        }
        private String _Gender;
        public String Gender
        {
            get
            { return _Gender; }
            set
            { SetProperty(ref _Gender, value); }
        }

        private String _EducationalQualification;
        public String EducationalQualification
        {
            get
            { return _EducationalQualification; }
            set
            { SetProperty(ref _EducationalQualification, value); }
        }
        private String _FamilyBackground;
        public String FamilyBackground
        {
            get
            { return _FamilyBackground; }
            set
            { SetProperty(ref _FamilyBackground, value); }
        }
        private String _ResidenceType;
        public String ResidenceType
        {
            get
            { return _ResidenceType; }
            set
            { SetProperty(ref _ResidenceType, value); }
        }

        /// <summary>
        /// Enum lookup tables filled in the constructor and read by position in OnNavigatingTo.
        /// </summary>
        Dictionary<int, string> dictlanguages = new Dictionary<int, string>();
        Dictionary<int, string> dictResidences = new Dictionary<int, string>();
        Dictionary<int, string> dictGenders = new Dictionary<int, string>();
        Dictionary<int, string> dicteducationQual = new Dictionary<int, string>();

        private bool _IsDependentsEnabled;
        public bool IsDependentsEnabled
        {
            get
            { return _IsDependentsEnabled; }
            set
            { SetProperty(ref _IsDependentsEnabled, value); }
        }

        private String _PostOffice;
        public String PostOffice
        {
            get
            { return _PostOffice; }
            set
            { SetProperty(ref _PostOffice, value); }
        }
        /// <summary>
        /// Runs as navigation arrives. It reads the parameters, decides whether the Make Lead
        /// button shows, and then loads the customer when no other load is running. A failure
        /// anywhere in the parse-and-assign block stops the remaining assignments and is reported
        /// to crash tracking. Assignments that already ran are kept.
        /// </summary>
        public async void OnNavigatingTo(INavigationParameters parameters)
        {

            if (parameters.Count > 0)
            {
                // Any non-empty parameter set must include "ContactId" as text that parses as an
                // int. Otherwise this throws before the try block below.
                CustomerId = int.Parse(parameters["ContactId"].ToString());
                if (parameters.Count > 0)
                {
                    if (parameters.ContainsKey("IsFromEnquiry"))
                    {
                        isfromenquiry = bool.Parse(parameters["IsFromEnquiry"].ToString()); ;
                    }

                    if (parameters.ContainsKey("EnquiryDetails"))
                    {
                        enquirydetails = (parameters["EnquiryDetails"] as Enquiries);
                    }
                }

            }
            // The presence of "Flag" alone hides the button; its value is never read.
            if (parameters.ContainsKey("Flag"))
                MakebuttonVisible = false;
            // When the menu list is null the button keeps its current state. Only a non-null list
            // without MakeLead hides it.
            if (AppConstants.loginModel.lstSourceCloudMenus != null && !AppConstants.loginModel.lstSourceCloudMenus.Contains((int)MenuAccess.MakeLead))
                MakebuttonVisible = false;
            if (!IsLoading)
            {
                IsLoading = true;
                // The same second argument, true, is used when lead creation refetches the record.
                // A null reply skips all parsing, and only the busy flag is cleared.
                string respose = await CRMCalls.GetCustomerDetails(CustomerId, true);
                if (respose != null)
                {
                    try
                    {
                        JObject objDetails = JObject.Parse(respose);
                        contactDetailsModel = JsonConvert.DeserializeObject<CustomerDetails>(objDetails.ToString());
                        StayDuration = contactDetailsModel.StayDuration;
                        AdditionalInfo = contactDetailsModel.AdditionalInfo != null ? contactDetailsModel.AdditionalInfo : string.Empty;
                        // A server error message is shown, then the page goes back and returns.
                        // Only StayDuration and AdditionalInfo have been set by this point.
                        if (!string.IsNullOrEmpty(contactDetailsModel.ErrorMessage))
                        {
                            await PrismApplicationBase.Current.MainPage.DisplayAlert("", contactDetailsModel.ErrorMessage, "Ok");
                            await _navigationService.GoBackAsync();
                            return;
                        }

                        // PhotoURL must be an absolute URI. Otherwise new Uri throws, the catch
                        // below logs it, and the rest of the assignments are skipped.
                        if (contactDetailsModel.PhotoURL != null && !String.IsNullOrEmpty(contactDetailsModel.PhotoURL))
                        {
                            CustomerImage = ImageSource.FromUri((new Uri(contactDetailsModel.PhotoURL)));
                        }
                        Customerhistory = contactDetailsModel.lstCustomerhistory;
                        // Documents with type id 1 are left out of the shown list. The height
                        // below still counts every document in the unfiltered list.
                        CustomerDocuments = contactDetailsModel.lstCustomerDocuments.Where(a => a.DocumentTypeId != 1).ToList();
                        LeadHistory = contactDetailsModel.lstLeadHistoryModel;
                        // Takes the first centre name, or null when the list is missing or empty.
                        CenterName = contactDetailsModel.lstCentreNames?.FirstOrDefault();
                        if (contactDetailsModel.objCustomerCorporateDetail != null)
                        {
                            CustomerCorporateDtls = contactDetailsModel.objCustomerCorporateDetail;
                            if (CustomerCorporateDtls.objCorporateAddress != null)
                            {
                                CompanyAddress = CustomerCorporateDtls.objCorporateAddress;
                            }
                        }

                        if (contactDetailsModel.lstCustomerTags.Count > 0)
                        {
                            Tags = contactDetailsModel.lstCustomerTags.Select(a => a.objTagging).ToList();
                        }
                        // Tags get a 25-pixel allowance while the other lists get 35. With no tags
                        // the height is still 25.
                        tagsHeight = (contactDetailsModel.lstCustomerTags.Count * RowHeight) + 25;
                        LeadHistoryHeight = (contactDetailsModel.lstLeadHistoryModel.Count * RowHeight) + 35;
                        CustHistoryHeight = (contactDetailsModel.lstCustomerhistory.Count * RowHeight) + 35;
                        CustDocumentHeight = (contactDetailsModel.lstCustomerDocuments.Count * RowHeight) + 35;
                        CBAudit = contactDetailsModel.lstCreditBureauAudit;
                        TVRList = contactDetailsModel.lstTeleVerificationAudit;
                        FIList = contactDetailsModel.lstFieldInvestigationAudit;
                        CBAuditHeight = (contactDetailsModel.lstCreditBureauAudit.Count * RowHeight) + 35;
                        if (contactDetailsModel.DOB != null)
                        {
                            DOB = (((DateTime)contactDetailsModel.DOB).ToString("dd-MM-yyyy"));
                        }
                        // LanguageId and Gender are used as positions in the dictionaries'
                        // enumeration order. A value past the last entry throws
                        // ArgumentOutOfRangeException, which the catch below logs.
                        Language = dictlanguages.ElementAt(contactDetailsModel.LanguageId).Value;
                        Gender = dictGenders.ElementAt((int)contactDetailsModel.Gender).Value;
                        // A null qualification leaves the previous text in place. A non-null value
                        // is looked up by position, like language.
                        if (contactDetailsModel.CustomerDetail.EducationQualification != null)
                            EducationalQualification = dicteducationQual.ElementAt((int)contactDetailsModel.CustomerDetail.EducationQualification).Value;
                        FamilyBackground = contactDetailsModel.CustomerDetail.FamilyBackground;
                        // A missing resident type becomes an empty string rather than a lookup.
                        ResidenceType = contactDetailsModel.ResidentTypeId != null ? dictResidences.ElementAt((int)contactDetailsModel.ResidentTypeId).Value : "";
                        lstLeadNotes = contactDetailsModel.lstLeadNotes;
                        NoteHeight = (contactDetailsModel.lstLeadNotes.Count * RowHeight) + 35;
                        // Parts are joined with single spaces, so a null middle name gives two
                        // spaces between the first and last names.
                        FullName = contactDetailsModel.FirstName + " " + contactDetailsModel.MiddleName + " " + contactDetailsModel.LastName;
                        // State comes from the States enum description. It may be overwritten
                        // later from the country state list when the record has a CountryAddress.
                        State = ((States)contactDetailsModel.StateId).GetEnumDescription();
                        CompanyState = ((States)CompanyAddress.StateId).GetEnumDescription();
                        // The date is formatted as day-month-year with two-digit day and month; a
                        // null date leaves the empty default.
                        if (CustomerCorporateDtls.IncorporationDate != null)
                            IncorporateDate = ((DateTime)CustomerCorporateDtls.IncorporationDate).ToString("dd-MM-yyyy");
                        // Any non-zero EntityType is treated as individual and gets the promoter
                        // header; zero gets the customer header.
                        if (contactDetailsModel.EntityType != 0)
                        {
                            IsIndividual = true;
                            HeaderText = "Promoter Details";
                        }
                        else
                        {
                            IsIndividual = false;
                            HeaderText = "Customer Details";
                        }

                        lstorgUDF = contactDetailsModel.OrgUDFs;

                        #region bank details
                        udf1 = contactDetailsModel.UDF1;
                        udf2 = contactDetailsModel.UDF2;
                        // Bank details need a second call and are fetched only when the record
                        // holds a bank detail id.
                        if (contactDetailsModel.BankDetailId != null)
                        {
                            var responsebank = await CRMCalls.GetBankDetailsById((int)contactDetailsModel.BankDetailId);
                            if (responsebank != null)
                            {
                                // BankName is read without a null check. The IFSC code and branch
                                // name use null-conditional access, so a missing objBankDetails
                                // leaves them null.
                                var bank = JsonConvert.DeserializeObject<Bank>(responsebank.ToString());
                                BankName = bank.BankName;
                                IFSCCode = bank?.objBankDetails?.IFSCCode;
                                BranchName = bank?.objBankDetails?.BranchName;
                            }
                        }

                        // Stored here so that GotoLeadCreationPage can choose between passing the
                        // id and mapping the customer to an enquiry.
                        EnquiryId = contactDetailsModel.EnquiryId;
                        #endregion

                        // Both a post office id and a postcode are needed, because the post office
                        // list is fetched by PIN code and then matched by id.
                        if (contactDetailsModel.PostOfficeId != null && contactDetailsModel.Postcode != null)
                        {
                            // Convert.ToInt32 throws on a postcode that is not numeric, which ends
                            // the load in the catch below.
                            var _postOfficeResponse = await CRMCalls.GetPostofficeByPinCode(Convert.ToInt32(contactDetailsModel.Postcode));
                            if (_postOfficeResponse != null)
                            {
                                List<PostOffice> lstPostoffice = JsonConvert.DeserializeObject<List<PostOffice>>(_postOfficeResponse);
                                // Gives the first name whose id matches, or null when none of the
                                // offices for that PIN code matches.
                                PostOffice = lstPostoffice.Where(a => a.PostOfficeId == contactDetailsModel.PostOfficeId.Value).Select(a => a.PostOfficeName).FirstOrDefault();
                            }
                        }

                        // When a CountryAddress exists, its JSON supplies the field labels and the
                        // state list is fetched for its country. Without it, CountryName is set to
                        // "INDIA" and the labels keep their defaults.
                        if (contactDetailsModel.CountryAddress != null)
                        {
                            String response = "";
                            var lstAddr = JsonConvert.DeserializeObject<List<CountryAddressJsonData>>(contactDetailsModel.CountryAddress.AddressJSONData);
                            if (lstAddr != null)
                            {
                                // This call is synchronous and returns text. The country id is
                                // cast from the record, and the -1 and empty string are passed
                                // unchanged.
                                response = CRMCalls.GetCountryAddrAreas((int)contactDetailsModel?.CountryAddress?.CountryId, -1, "");
                                if (response != null)
                                {
                                    lstCountryStates = JsonConvert.DeserializeObject<List<AddrDDl>>(response);
                                    // Each Id is parsed as an int, so a non-numeric Id throws.
                                    // When no entry matches, State becomes null, replacing the
                                    // enum-based name set earlier.
                                    var state = lstCountryStates?.Where(x => int.Parse(x.Id) == contactDetailsModel.StateId)?.FirstOrDefault();
                                    State = state?.Name;
                                }
                                // Each known address key replaces one label. Keys not listed here,
                                // and keys missing from the JSON, leave the current text as it is.
                                foreach (var item in lstAddr)
                                {
                                    if (item.AddressKey == (int)AddressFieldKey.Country)
                                    {
                                        // The country name comes from the Countries enum
                                        // description of the record's country id, not from the
                                        // JSON entry.
                                        CountryName = ((Countries)contactDetailsModel?.CountryAddress?.CountryId).GetEnumDescription();
                                    }
                                    else if (item.AddressKey == (int)AddressFieldKey.MainAddress)
                                    {
                                        AddrLinetext = item.LabelName;
                                    }
                                    else if (item.AddressKey == (int)AddressFieldKey.Area)
                                    {
                                        Areatext = item.LabelName;
                                    }
                                    else if (item.AddressKey == (int)AddressFieldKey.Town)
                                    {
                                        Citytext = item.LabelName;
                                    }
                                    else if (item.AddressKey == (int)AddressFieldKey.POBox)
                                    {
                                        Postaltext = item.LabelName;
                                    }
                                    else if (item.AddressKey == (int)AddressFieldKey.State)
                                    {
                                        Statetext = item.LabelName;
                                    }
                                }
                            }
                        }
                        else
                            CountryName = "INDIA";
                        // "Individual" is sent after every load that reaches this point. "Hi" is
                        // sent only when Tags was filled above.
                        MessagingCenter.Send<ContactViewPageViewModel>(this, "Individual");
                        if (Tags.Count > 0)
                        {
                            MessagingCenter.Send<ContactViewPageViewModel>(this, "Hi");
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error is reported with the view model's name mapped to the fetch
                        // method's name, so crash reports show where the load failed.
                        Dictionary<string, string> eventLog = new Dictionary<string, string>()
                            {
                                {nameof(ContactViewPageViewModel),nameof(CRMCalls.GetCustomerDetails) }
                            };
                        Crashes.TrackError(ex, eventLog);
                    }
                }
                // Cleared after both a successful load and a caught failure, which lets the
                // commands that check IsLoading work again.
                IsLoading = false;
            }
        }
    }
}
