/*
 * View model for a contact search page that queries the server page by page and can either open a
 * contact or link it to a lead. The constructor builds the entity-type and document-type pick
 * lists from enums and wires the commands. BindData checks the search fields, resets paging and
 * calls DetailsCall, which fills both the master `contacts` list and the bound `contactsSource`.
 * BindContacts then filters the master list locally. OnNavigatingTo reads the enquiry, lead and
 * menu-access values that decide what a tapped row does. IsLoading is the busy flag most commands
 * check first, so a second tap while work runs is ignored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CRMApp.Interfaces;
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using System.Text.RegularExpressions;

namespace CRMApp.ViewModels.CRM
{
    /// <summary>
    /// Implements INavigationAware so Prism passes navigation parameters in through OnNavigatingTo
    /// before the page appears.
    /// </summary>
    public class ContactsListPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Record offset sent with the next search request; BindData sets it to 0 and DetailsCall
        /// advances it by offsetLimit after each page it receives.
        /// </summary>
        private int offset = 0;
        /// <summary>
        /// Page size sent to the search service, so each request asks for at most 25 records.
        /// </summary>
        private readonly int offsetLimit = 25;
        /// <summary>
        /// Key of the chosen document type, copied from uploadDocumentTypes in BindData only when
        /// UploadDocumentTypeIndex is 0 or more; otherwise it keeps the value it last held, which
        /// starts as 0.
        /// </summary>
        private int docTypeId;
        /// <summary>
        /// Bound list of rows; DetailsCall appends to it, while BindContacts replaces the whole
        /// instance with a filtered copy of `contacts`.
        /// </summary>
        ObservableCollection<ContactsList> _contactsSource = new ObservableCollection<ContactsList>();
        /// <summary>
        /// Stays 0 unless navigation brings a positive LeadId; a nonzero value makes TapItemMethod
        /// link the tapped contact to that lead instead of opening it.
        /// </summary>
        int LeadId;
        int BorrowerTypeId;
        private readonly INavigationService _navigationService;
        public ObservableCollection<ContactsList> contactsSource
        {
            get { return _contactsSource; }
            set
            {
                SetProperty(ref _contactsSource, value);
            }
        }
        /// <summary>
        /// Enquiry flag and details taken from navigation and passed on unchanged when this page
        /// opens the contact view or the creation page.
        /// </summary>
        bool isfromenquiry = false;
        Enquiries enquirydetails;
        bool _isLoading = false;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }
        private bool _searchVisible;

        public bool SearchVisible
        {
            get { return _searchVisible; }
            set
            {
                SetProperty(ref _searchVisible, value);
            }
        }
        private string _searchString;
        public string SearchString
        {
            get { return _searchString; }
            set
            {
                SetProperty(ref _searchString, value);
            }
        }
        private string _cifId;
        public string CIFID
        {
            get { return _cifId; }
            set
            {
                SetProperty(ref _cifId, (value));
            }
        }
        private string _firstName;
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                SetProperty(ref _firstName, (value));
            }
        }
        private string _lastName;
        public string LastName
        {
            get { return _lastName; }
            set
            {
                SetProperty(ref _lastName, (value));
            }
        }

        private string _contactNo;

        public string ContactNo
        {
            get { return _contactNo; }

            set { SetProperty(ref _contactNo, value); }
        }
        /// <summary>
        /// -1 means no document type is chosen; otherwise it is a position in
        /// UploadDocumentTypesSource, which BindData maps back to a key with ElementAt.
        /// </summary>
        private int _uploadDocumentTypeIndex = -1;

        public int UploadDocumentTypeIndex
        {
            get { return _uploadDocumentTypeIndex; }
            set
            {
                SetProperty(ref _uploadDocumentTypeIndex, value);
            }
        }
        private string _documentIDNo;
        public string DocumentIDNo
        {
            get { return _documentIDNo; }
            set
            {
                SetProperty(ref _documentIDNo, value);
            }
        }
        /// <summary>
        /// Row button image: view.png by default, replaced by add.png in OnNavigatingTo when a
        /// positive LeadId arrives.
        /// </summary>
        private ImageSource _imgSource = ImageSource.FromFile("view.png");
        public ImageSource AddButtonSource
        {
            get { return _imgSource; }

            set
            {
                SetProperty(ref _imgSource, value);
            }
        }
        private string _title = "";

        public string Title
        {
            get { return _title; }

            set
            {
                SetProperty(ref _title, value);
            }
        }
        public List<string> UploadDocumentTypesSource { get; set; }

        private string _FatherName;

        public string FatherName
        {
            get { return _FatherName; }

            set
            {
                SetProperty(ref _FatherName, value);
            }
        }

        private string _DOB;

        public string DOB
        {
            get { return _DOB; }

            set
            {
                SetProperty(ref _DOB, value);
            }
        }

        private string _Email;

        public string Email
        {
            get { return _Email; }

            set
            {
                SetProperty(ref _Email, value);
            }
        }
        /// <summary>
        /// Document types offered for search, keyed by enum value with the enum name as text;
        /// filled once in the constructor.
        /// </summary>
        Dictionary<int, string> uploadDocumentTypes = new Dictionary<int, string>();

        public ICommand LoadRows { get; set; }
        public ICommand TapItem { get; set; }
        public ICommand CreateContactCommand { get; set; }
        public ICommand TapSearchCommand { get; set; }
        public ICommand TapLogoutCommand { get; set; }
        public ICommand TapSettingsCommand { get; set; }
        public ICommand TapSearchContactCommand { get; set; }
        public ICommand LoadContacts { get; set; }
        /// <summary>
        /// Master list of every contact fetched since the last new search; BindContacts filters
        /// this list, not the displayed one.
        /// </summary>
        ObservableCollection<ContactsList> contacts = new ObservableCollection<ContactsList>();
        /// <summary>
        /// Contact-type enum value to its description; EntityTypes lists the descriptions, and
        /// BindData sends EntityIndex as it is, without mapping it back to an enum value.
        /// </summary>
        Dictionary<int, string> lstContactTypes = new Dictionary<int, string>();
        private int entityIndex;
        public int EntityIndex
        {
            get { return entityIndex; }
            set
            {
                SetProperty(ref entityIndex, value);
            }
        }
        private bool _menuSearchContact;

        public bool MenuSearchContact
        {
            get { return _menuSearchContact; }

            set
            {
                SetProperty(ref _menuSearchContact, value);
            }
        }
        private bool _hasMenuAccess;

        public bool HasMenuAccess
        {
            get { return _hasMenuAccess; }

            set
            {
                SetProperty(ref _hasMenuAccess, value);
            }
        }

        public List<string> EntityTypes { get; set; }
        /// <summary>
        /// Set to true in OnNavigatingTo only when the login menus include ViewContact; while
        /// false, TapItemMethod shows an alert and does nothing else.
        /// </summary>
        bool toViewContact = false;
        public ContactsListPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            LoadRows = new Command(() => LoadItems());
            TapItem = new Command<ContactsList>(TapItemMethod);
            CreateContactCommand = new Command(() => GoToContactCreation());
            TapSearchContactCommand = new Command(() => BindData());
            TapSearchCommand = new Command(() => gotoSearchPage());
            TapLogoutCommand = new Command(() => LogOut());
            TapSettingsCommand = new Command(() => gotoPrintPage());
            LoadContacts = new Command(() => BindContacts());
            Title = "Contacts Page";

            // One entry per enumContactType value, with the description text as the display name.
            foreach (enumContactType p in Enum.GetValues(typeof(enumContactType)))
            {
                lstContactTypes.Add((int)p, p.GetEnumDescription().ToString());
            }

            EntityTypes = lstContactTypes.Select(c => c.Value).ToList();

            // Every UploadDocumentTypes member as value-to-name, the starting set that the next
            // two steps narrow down.
            var items = Enum.GetValues(typeof(UploadDocumentTypes))
                  .Cast<UploadDocumentTypes>()
                  .ToDictionary(t => (int)t, t => t.ToString());


            var lstKYCDocumentTypes = Enum.GetValues(typeof(KYCIndividualDocs))
                      .Cast<KYCIndividualDocs>()
                      .ToDictionary(x => (int)x, x => x.ToString());

            // Keeps only the named identity documents plus a fixed set of further keys given by
            // number; any other upload type is never offered in the search.
            var listKyc = items.Where(x => x.Key == (int)UploadDocumentTypes.PANCard ||
                                    x.Key == (int)UploadDocumentTypes.VoterId ||
                                    x.Key == (int)UploadDocumentTypes.Passport ||
                                    x.Key == (int)UploadDocumentTypes.Aadhar ||
                                    x.Key == (int)UploadDocumentTypes.EmployeeId ||
                                    x.Key == (int)UploadDocumentTypes.DrivingLicense ||
                                    x.Key == 50 || x.Key == 51 ||
                                    x.Key == 120 || x.Key == 137 || x.Key == 141 || x.Key == 142 || x.Key == 143 || x.Key == 144 || x.Key == 145).ToDictionary(x => x.Key, x => x.Value);

            // Narrows further to names that also exist in KYCIndividualDocs, ignoring case, so a
            // type must be in both enums to appear.
            uploadDocumentTypes = listKyc.Where(i => lstKYCDocumentTypes.Any(x => x.Value.Equals(i.Value, StringComparison.InvariantCultureIgnoreCase))).ToDictionary(x => x.Key, x => x.Value);

            // Built from the same dictionary that BindData reads with ElementAt, so position i in
            // the picker and ElementAt(i) refer to the same entry.
            UploadDocumentTypesSource = uploadDocumentTypes.Select(a => a.Value).ToList();
        }
        /// <summary>
        /// Runs for the search command: it checks the inputs, shows an alert and stops at the first
        /// rule that fails, and otherwise starts a fresh search from the first page.
        /// </summary>
        private async void BindData()
        {
            if (EntityIndex == -1)
            {
                await Application.Current.MainPage.DisplayAlert("", "Please select Entity Type", "Ok");
                return;
            }

            // DOB, FatherName and Email cannot be the only criteria: each needs at least one of
            // CIFID, ContactNo, FirstName or LastName as well, and each of the three blocks runs
            // the same check.
            if (!string.IsNullOrEmpty(DOB) && DOB.Length > 0)
            {
                bool comp = false;
                if (!string.IsNullOrEmpty(CIFID))
                {
                    comp = true;
                }
                if (!string.IsNullOrEmpty(ContactNo))
                {
                    comp = true;
                }
                if (!string.IsNullOrEmpty(FirstName))
                {
                    comp = true;
                }
                if (!string.IsNullOrEmpty(LastName))
                {
                    comp = true;
                }

                if (!comp)
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "CIFID / Contact No / First Name /Last Name are mandatory", "Ok");
                    return;
                }
                // The pattern comes from AppUtils; a DOB that does not match is cleared so the
                // field empties before the alert appears.
                if (!Regex.IsMatch(DOB, AppUtils.RegexValidators.DateOfBirth))
                {
                    DOB = string.Empty;
                    await Application.Current.MainPage.DisplayAlert("Alert", "Invalid Date format", "Ok");
                    return;
                }
            }
            if (FatherName != null && FatherName.Length > 0)
            {
                bool comp = false;
                if (!string.IsNullOrEmpty(CIFID))
                {
                    comp = true;
                }
                if (!string.IsNullOrEmpty(ContactNo))
                {
                    comp = true;
                }
                if (!string.IsNullOrEmpty(FirstName))
                {
                    comp = true;
                }
                if (!string.IsNullOrEmpty(LastName))
                {
                    comp = true;
                }

                if (!comp)
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "CIFID / Contact No / First Name /Last Name are mandatory", "Ok");
                    return;
                }
            }
            if (Email != null && Email.Length > 0)
            {
                bool comp = false;
                if (!string.IsNullOrEmpty(CIFID))
                {
                    comp = true;
                }
                if (!string.IsNullOrEmpty(ContactNo))
                {
                    comp = true;
                }
                if (!string.IsNullOrEmpty(FirstName))
                {
                    comp = true;
                }
                if (!string.IsNullOrEmpty(LastName))
                {
                    comp = true;
                }

                if (!comp)
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "CIFID / Contact No / First Name /Last Name are mandatory", "Ok");
                    return;
                }
            }

            // Every search from this command starts at record 0, so DetailsCall also clears the
            // master list.
            offset = 0;
            if (UploadDocumentTypeIndex >= 0)
            {
                docTypeId = 0;
                docTypeId = uploadDocumentTypes.ElementAt(UploadDocumentTypeIndex).Key;

            }
            // A document number needs a type and a type needs a number; either mismatch only shows
            // an alert and skips the search.
            if (UploadDocumentTypeIndex > 0 && string.IsNullOrEmpty(DocumentIDNo))
            {
                await Application.Current.MainPage.DisplayAlert("", "Please enter Doc Num", "Ok");
            }
            else if (UploadDocumentTypeIndex < 0 && !string.IsNullOrEmpty(DocumentIDNo))
            {
                await Application.Current.MainPage.DisplayAlert("", "Please Select Doc Type", "Ok");
            }
            else
            {
                // The list is cleared before the request so old rows do not stay on screen; after
                // the call, "Yes" is sent through MessagingCenter with this view model as the
                // sender, for any page subscribed to it.
                if (!IsLoading)
                {
                    IsLoading = true;
                    if (CheckInternet.DoIHaveInternet())
                    {
                        contactsSource.Clear();
                        await DetailsCall();
                        MessagingCenter.Send(this, "Yes");
                    }
                    else
                        DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", "Short");
                }
            }
            // Reached on every path that gets past the earlier returns, so the busy flag is
            // cleared after the alerts as well.
            IsLoading = false;
        }

        /// <summary>
        /// Fetches one page of search results for the current filters and appends it to both lists;
        /// it is public, so it can run outside BindData.
        /// </summary>
        public async Task DetailsCall()
        {
            IsLoading = true;
            // Empty CIFID or ContactNo is written back as "0" through the bound properties, so the
            // fields show 0 afterwards and the service gets 0 for them.
            if (string.IsNullOrEmpty(CIFID))
            {
                CIFID = "0";
            }
            if (string.IsNullOrEmpty(ContactNo))
            {
                ContactNo = "0";
            }
            try
            {
                // This check only alerts; the call below parses CIFID again, so for "abc" that
                // parse throws, the catch reports it, and no search is made.
                int.Parse(CIFID);
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "invalid CIFID format", "ok");
            }
            try
            {
                // ContactNo is parsed as long and CIFID as int, so a non-numeric or too large
                // value throws here and ends in the catch below with no rows added.
                string json1 = await CRMCalls.GetCustomersBySearchFilter(offset, offsetLimit, long.Parse(ContactNo), int.Parse(CIFID), FirstName, LastName, Email, docTypeId, DocumentIDNo, EntityIndex, FatherName, DOB);
                if (!string.IsNullOrEmpty(json1))
                {
                    // The response must be a JSON array; each element becomes a ContactsList row.
                    JArray json = JArray.Parse(json1);
                    var page = JsonConvert.DeserializeObject<ObservableCollection<ContactsList>>(json.ToString());
                    // A first page drops the rows of the previous search from the master list.
                    if (offset == 0)
                        contacts.Clear();

                    foreach (ContactsList item in page)
                    {
                        contacts.Add(item);
                        contactsSource.Add(item);
                    }
                    // Advances only after a non-empty response: a search from 0 leaves offset at
                    // 25, so the next call asks for records from 25 on.
                    offset += offsetLimit;
                }
            }
            catch (Exception ex)
            {
                // The crash report is tagged with this class name and the service method that
                // failed.
                Dictionary<string, string> crashreport = new Dictionary<string, string>() { { nameof(ContactsListPageViewModel), nameof(CRMCalls.GetCustomersBySearchFilter) } };
                Crashes.TrackError(ex, crashreport);
            }
            IsLoading = false;
        }

        private void LoadItems()
        {
        }
        /// <summary>
        /// Handles a tapped row: it needs internet, the ViewContact menu right and no running work,
        /// in that order, and then opens the contact or, in lead mode, links it.
        /// </summary>
        public async void TapItemMethod(ContactsList Item)
        {
            if (!CheckInternet.DoIHaveInternet())
            {
                DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", "Short");
                return;
            }
            if (!toViewContact)
            {
                await Application.Current.MainPage.DisplayAlert("", "User Don't have an access to view the Contact", "Ok");
                return;
            }

            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    if (LeadId == 0)
                    {
                        // Open mode: the enquiry values are added only when this page came from an
                        // enquiry, then the contact view opens for the row's CustomerId.
                        NavigationParameters nav = new NavigationParameters();
                        if (isfromenquiry)
                        {
                            nav.Add("IsFromEnquiry", isfromenquiry);
                            nav.Add("EnquiryDetails", enquirydetails);
                        }
                        nav.Add("ContactId", Item.CustomerId);
                        await _navigationService.NavigateAsync($"ContactViewPage", nav);

                    }
                    else
                    {
                        // Lead mode asks for confirmation first; choosing No leaves the page
                        // unchanged.
                        var op = await Application.Current.MainPage.DisplayAlert("", "Are You sure to add this contact!", "Yes", "No");
                        if (op == true)
                        {
                            // The service reply is parsed as a boolean: true means the link was
                            // made, false means the contact was already linked. Any other text
                            // makes bool.Parse throw and goes to the catch, skipping the back
                            // navigation.
                            bool AddStatus = bool.Parse(await CRMCalls.AddExistingCustomertoLead(Item.CustomerId, LeadId, BorrowerTypeId));
                            if (AddStatus)
                            {
                                await Application.Current.MainPage.DisplayAlert("", "Contact Added Successfully", "OK");

                            }
                            else
                            {
                                await Application.Current.MainPage.DisplayAlert("", "Same Contact has already been linked to this lead", "Ok");
                            }
                            // After either result the page goes back to the page that opened it.
                            await _navigationService.GoBackAsync();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors from navigation or the link call are reported under the
                    // AddExistingCustomertoLead tag.
                    Dictionary<string, string> crashreport = new Dictionary<string, string>() { { nameof(ContactsListPageViewModel), nameof(CRMCalls.AddExistingCustomertoLead) } };
                    Crashes.TrackError(ex, crashreport);
                }

                IsLoading = false;
            }

        }

        /// <summary>
        /// Opens a creation page with LeadId and BorrowerTypeId both 0; the shared customerData is
        /// cleared first so the new page starts empty.
        /// </summary>
        private async void GoToContactCreation()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                if (CheckInternet.DoIHaveInternet())
                {
                    NavigationParameters nav = new NavigationParameters();
                    nav.Add("LeadId", 0);
                    nav.Add("BorrowerTypeId", 0);
                    if (isfromenquiry)
                    {
                        nav.Add("IsFromEnquiry", isfromenquiry);
                        nav.Add("EnquiryDetails", enquirydetails);
                    }
                    AppConstants.customerData = null;
                    // AppConstants.IsDetailView chooses between the short CreateContactPage and
                    // the detailed CreateCustomerDetailsPage.
                    if (!AppConstants.IsDetailView)
                        await _navigationService.NavigateAsync($"CreateContactPage", nav);
                    else
                        await _navigationService.NavigateAsync($"CreateCustomerDetailsPage", nav);
                }
                else
                    DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", "Short");

                IsLoading = false;
            }
        }

        /// <summary>
        /// The absolute "///" URI makes Prism replace the whole navigation stack with the login
        /// page, so Back cannot return here. It checks the busy flag but does not set it.
        /// </summary>
        private async void LogOut()
        {
            if (!IsLoading)
            {
                var op = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
                if (op == true)
                {
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
            }

        }

        private async void gotoPrintPage()
        {
            if (!IsLoading)
            {
                IsLoading = true;

                IsLoading = false;
            }
        }

        /// <summary>
        /// Each call flips the search panel between shown and hidden.
        /// </summary>
        private void gotoSearchPage()
        {

            if (!SearchVisible)
            {
                SearchVisible = true;
            }
            else
            {
                SearchVisible = false;
            }

        }


        /// <summary>
        /// Local filter over already fetched rows, with no server call. A row stays if its
        /// ContactNumber text contains the lowercased search or its CustomerId text contains the
        /// search. An empty or null search matches every row, because Contains("") is true.
        /// Example: "98" keeps numbers such as 9812345678 and ids such as 1980.
        /// </summary>
        private void BindContacts()
        {
            string search = SearchString ?? string.Empty;
            // A new collection is assigned, not edited in place, so the setter raises a change and
            // the bound list rebinds.
            contactsSource = new ObservableCollection<ContactsList>(contacts.Where(x => x.ContactNumber.ToString().Contains(search.ToLower()) || x.CustomerId.ToString().Contains(search)));
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }


        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Runs before the page appears and takes the enquiry and lead context from the caller.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("IsFromEnquiry"))
            {
                isfromenquiry = bool.Parse(parameters["IsFromEnquiry"].ToString());
            }
            if (parameters.ContainsKey("EnquiryDetails"))
            {
                enquirydetails = parameters["EnquiryDetails"] as Enquiries;
            }
            if (parameters.ContainsKey("LeadId"))
            {
                // LeadId is kept only when positive; BorrowerTypeId is read only then. A LeadId of
                // 0 leaves the image and lead state as they were.
                if (int.Parse(parameters["LeadId"].ToString()) > 0)
                {
                    LeadId = int.Parse(parameters["LeadId"].ToString());
                    AddButtonSource = ImageSource.FromFile("add.png");
                    BorrowerTypeId = int.Parse(parameters["BorrowerTypeId"].ToString());
                }
            }
            else
            {
                AddButtonSource = ImageSource.FromFile("view.png");
            }
            // Needs AppConstants.loginModel set by login first. Each matching menu id only sets
            // its flag to true; nothing here sets a flag back to false.
            foreach (var item in AppConstants.loginModel.lstSourceCloudMenus)
            {
                if (item == (int)MenuAccess.SearchContact)
                {
                    MenuSearchContact = true;
                }
                else if (item == (int)MenuAccess.Contacts)
                {
                    HasMenuAccess = true;
                }
                else if (item == (int)MenuAccess.ViewContact)
                {
                    toViewContact = true;
                }

            }
        }
    }
}
