/*
 * Shows the customers attached to one lead, for a single borrower type, and drives how they are
 * added, edited, related and saved. OnNavigatingTo reads the lead, product, borrower type and
 * status from the navigation parameters. It then calls BindData to load and filter the list, and
 * GetCustomerandGuarrantorLimit to load the add limits. The commands route the user to the Aadhaar
 * scan, the manual create or search pages, the edit or view pages, an inline relation or
 * guarantor-type picker, and the next step of the lead flow. IsLoading serves as a busy guard
 * shared by most commands, and the item field carries the tapped customer from TapRelationMethod
 * to the picker handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Windows.Input;
using System.Xml;
using CRMApp.Interfaces;
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace CRMApp.ViewModels.CRM
{
    public class LeadBorrowersListPageViewModel : BindableBase, INavigationAware
    {
        private INavigationService _navigationService;
        /// <summary>
        /// Fixed value passed as the "Flag" parameter to ContactViewPage by TapItemMethod and
        /// ViewClicked; nothing in this class changes it.
        /// </summary>
        int Flag = 1;
        /// <summary>
        /// GotoNextPage treats any borrower whose Relation or Guarantor text equals this value as
        /// not yet chosen, and blocks saving until it is changed.
        /// </summary>
        string RelationCheck = "Select";
        /// <summary>
        /// Only LeadStatusId is initialised to -1 here; LeadId and ProductTypeId start at 0 until
        /// OnNavigatingTo sets them.
        /// </summary>
        int LeadId,ProductTypeId,LeadStatusId = -1;
        int BorrowerTypeId;
        string SelectedLoanType;
        /// <summary>
        /// Backing list for the relation picker, rebuilt from the values of the relationship
        /// dictionary each time that dictionary is refilled.
        /// </summary>
        private List<string> _relations = new List<string>();
        public List<string> Relationships
        {
            get { return _relations; }
            set {
                SetProperty(ref _relations, value);
            }
        }
        /// <summary>
        /// Relation id to name map; SelectedRelationship turns the picked name back into its id by
        /// searching these values, so the first entry with a matching name wins.
        /// </summary>
        Dictionary<int, string> relationship = new Dictionary<int, string>();
        /// <summary>
        /// Customer row whose relation or guarantor type is being edited; set by TapRelationMethod
        /// and read by SelectedRelationship and UpdateGarantorTypes, and null until the first
        /// successful relation tap.
        /// </summary>
        LeadCustomerDetailsModel item;
        /// <summary>
        /// Holds the server's customer limit plus one (see GetCustomerandGuarrantorLimit) and stays
        /// 0 until that call completes; the add commands compare it with Borrowers.Count using
        /// equality only.
        /// </summary>
        int CustomersLimit;
        int Guarantorslimit;
        string LoanSegmentIndex;
        bool _Isfromenquiry;
        /// <summary>
        /// Set from the "IsFromEnquiry" navigation parameter; when true, BindData makes every row
        /// editable whatever the lead status.
        /// </summary>
        public bool Isfromenquiry
        {
            get { return _Isfromenquiry; }
            set
            {
                SetProperty(ref _Isfromenquiry, value);
            }
        }
        private ObservableCollection<LeadCustomerDetailsModel> _Borrowers = new ObservableCollection<LeadCustomerDetailsModel>();
        /// <summary>
        /// BindData replaces this collection as a whole, so SetProperty raises the change
        /// notification and the bound list redraws.
        /// </summary>
        public ObservableCollection<LeadCustomerDetailsModel> Borrowers
        {
            get { return _Borrowers; }
            set
            {
                SetProperty(ref _Borrowers, value);
            }
        }
        bool _isLoading;
        /// <summary>
        /// Busy flag used as a re-entry guard: each command body runs only when it is false, sets
        /// it while awaiting, and clears it when done.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }
        bool _IsEyeIconVisible;
        /// <summary>
        /// Set inside BindData's loop only for editable rows, so it keeps its earlier value when no
        /// row is editable.
        /// </summary>
        public bool IsEyeIconVisible
        {
            get { return _IsEyeIconVisible; }
            set
            {
                SetProperty(ref _IsEyeIconVisible, value);
            }
        }
        string _title;
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                SetProperty(ref _title, value);
            }
        }
        string _relationSelected;
        public string RelationSelected
        {
            get { return _relationSelected; }
            set
            {
                SetProperty(ref _relationSelected, value);
            }
        }
        bool _IsView = true;
        /// <summary>
        /// Starts true and is switched off only by OnNavigatingTo; nothing here turns it back on.
        /// </summary>
        public bool IsView
        {
            get { return _IsView; }
            set
            {
                SetProperty(ref _IsView, value);
            }
        }
        bool _relationshipsLists;
        /// <summary>
        /// Together with BorrowerStk this toggles between the borrower list and the relation
        /// picker: TapRelationMethod shows the picker, and a successful update shows the list
        /// again.
        /// </summary>
        public bool RelationshipsLists
        {
            get { return _relationshipsLists; }
            set
            {
                SetProperty(ref _relationshipsLists, value);
            }
        }
        bool _borrowerStk = true;
        public bool BorrowerStk
        {
            get { return _borrowerStk; }
            set
            {
                SetProperty(ref _borrowerStk, value);
            }
        }
        private List<string> _GuarantorTypes = new List<string>();
        public List<string> GuarantorTypes
        {
            get { return _GuarantorTypes; }
            set
            {
                SetProperty(ref _GuarantorTypes, value);
            }
        }

        /// <summary>
        /// Guarantor type id to description map, filled once from the GuarantorType enum;
        /// UpdateGarantorTypes maps the picker position to an id by its place in this dictionary's
        /// enumeration.
        /// </summary>
        Dictionary<int, string> guarantorTypes = new Dictionary<int,string>();

        int _TypeSelected = -1;
        /// <summary>
        /// Picker index of the chosen guarantor type; -1 means nothing is chosen, and
        /// UpdateGarantorTypes ignores -1 and resets to it after a successful update.
        /// </summary>
        public int TypeSelected
        {
            get
            {
                return _TypeSelected;
            }
            set
            {
                SetProperty(ref _TypeSelected, value);
            }
        }
        private bool _IsGuarantor;
        public bool IsGuarantor
        {
            get
            {
                return _IsGuarantor;
            }
            set
            {
                SetProperty(ref _IsGuarantor, value);
            }
        }
        public ICommand NewContactCommand { get; set; }
        public ICommand AddExistingContactCommand { get; set; }
        public ICommand SaveCommand { get; set; }
        public ICommand TapSearchCommand { get; set; }
        public ICommand TapLogoutCommand { get; set; }
        public ICommand TapSettingsCommand { get; set; }
        public ICommand TapItem { get; set; }
        public ICommand SelectedRelationships { get; set; }
        public ICommand TapRelation { get; set; }
        public ICommand SelectedGuarantorType { get; set; }
        public ICommand ViewCommand { get; set; }
        /// <summary>
        /// Static, so one lead details object is shared by every instance of this view model; it is
        /// replaced whenever a "LeadDetails" parameter arrives and forwarded to each following
        /// page.
        /// </summary>
        public static LeadDetailsRootObject _leadDetailsObj;
        /// <summary>
        /// Wires each command to its handler, seeds the relation picker with a single placeholder
        /// entry and builds the guarantor type list from the enum descriptions.
        /// </summary>
        public LeadBorrowersListPageViewModel(INavigationService navigationService)
        {
            Title = "Lead Barrowers";
            _navigationService = navigationService;
            NewContactCommand = new Command(GotoContactCreationPage);
            AddExistingContactCommand = new Command(GotoContactSearchPage);
            SaveCommand = new Command(GotoNextPage);
            TapSearchCommand = new Command(gotoSearchPage);
            TapLogoutCommand = new Command(LogOut);
            TapSettingsCommand = new Command(gotoPrintPage);
            TapItem = new Command<LeadCustomerDetailsModel>(TapItemMethod);
            ViewCommand = new Command<LeadCustomerDetailsModel>(ViewClicked);
            TapRelation = new Command<LeadCustomerDetailsModel>(TapRelationMethod);
            SelectedRelationships = new Command(SelectedRelationship);
            SelectedGuarantorType = new Command(UpdateGarantorTypes);
            relationship.Add(0, "select");
            Relationships = relationship.Select(a => a.Value).ToList();
            foreach(object item in Enum.GetValues(typeof(GuarantorType)))
            {
                guarantorTypes.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());
            }
            GuarantorTypes = guarantorTypes.Select(a => a.Value).ToList();
            // When the contact creation view model sends "BorrowersList", the list reloads for the
            // LeadId currently held, so a newly created contact appears without navigating again.
            MessagingCenter.Subscribe<CreateContactPageViewModel>(this, "BorrowersList", (sender) => {
                BindData();
            });

        }
        /// <summary>
        /// Fetches the lead's customers synchronously by LeadId, parses the JSON array and keeps
        /// the rows of the current borrower type; any failure is reported and leaves Borrowers as
        /// it was.
        /// </summary>
        private void BindData()
        {
            try
            {
                var result = CRMCalls.GetCustomersByLeadDetailId(LeadId);
                if (!string.IsNullOrEmpty(result))
                {
                    var details = JsonConvert.DeserializeObject<ObservableCollection<LeadCustomerDetailsModel>>(JArray.Parse(result).ToString());
                    // ToList forces this lazy projection to run, and it overwrites
                    // Customer.FullName with the organisation name, or null when there are no
                    // corporate details, for every customer whose EntityType is not 0.
                    var detailss = details.Where(x => x.Customer.EntityType != 0).Select(a =>
                    {
                        a.Customer.FullName = a.Customer.objCustomerCorporateDetail?.OrganizationName;
                        return a;
                    }).ToList();
                     // Keeps rows of the current BorrowerTypeId whose StatusId parses to anything
                     // other than PendingForApproval; a non-numeric StatusId makes int.Parse throw
                     // before the assignment, so the old list stays.
                     Borrowers = new ObservableCollection<LeadCustomerDetailsModel>(details.Where(a => a.BorrowerTypeId == BorrowerTypeId && int.Parse(a.Customer.StatusId) != (int)CustomerStatus.PendingForApproval));
                    foreach (var item in Borrowers)
                    {
                        // Rows can be edited only while the lead is Waiting or
                        // WaitingForDocumentation, or when the page was opened from an enquiry;
                        // IsContact decides whether TapItemMethod opens the edit page or the
                        // read-only view.
                        if (LeadStatusId == (int)LeadStatus.Waiting || LeadStatusId == (int)LeadStatus.WaitingForDocumentation || Isfromenquiry)
                        {
                            // The eye icon is shown only when BorrowerTypeId is 0.
                            IsEyeIconVisible = BorrowerTypeId != 0 ? false : true;
                            item.VasIcon = "Edit.png";
                            item.IsContact = true;
                        }
                        else
                        {
                            item.IsContact = false;
                        }
                    }
                }
            }
            catch(Exception E)
            {
                // The attribute names the failing service call so the App Center error can be
                // traced to this load.
                Dictionary<string, string> attributes = new Dictionary<string, string>
                {
                { "LeadBorrowersListPageViewModel", "GetCustomersByLeadDetailId" }
                 };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(E, attributes);
            }
        }
        /// <summary>
        /// Checks the connection and the add limit, then asks whether to create the contact from an
        /// Aadhaar QR scan or manually.
        /// </summary>
        private async void GotoContactCreationPage()
        {
            if (!CheckInternet.DoIHaveInternet())
            {
                DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", "Short");
                return;
            }
            // A BorrowerTypeId of 0 is checked against CustomersLimit and any other type against
            // Guarantorslimit; the check matches only an exact count.
            if (BorrowerTypeId == 0)
            {
                 if(Borrowers.Count == CustomersLimit)
                {
                    await App.Current.MainPage.DisplayAlert("", "Borrowers limit reached", "ok");
                    return;
                }
            }
            else if(Borrowers.Count == Guarantorslimit)
            {
                await App.Current.MainPage.DisplayAlert("", "Guarantors limit reached", "ok");
                return;
            }
            if (!IsLoading)
            {
                    if(await App.Current.MainPage.DisplayAlert("","You want to create the contact through Aadhaar Scan","Yes","No"))
                    {
                    var scanPage = new ZXingScannerPage(
                   new MobileBarcodeScanningOptions
                   {
                       AutoRotate=true,
                       TryHarder=true
                   });

                    // Hide the Nav Bar, since the ZXingScannerPage is modal.
                    if (Device.RuntimePlatform != Device.iOS)
                        NavigationPage.SetHasNavigationBar(scanPage, false);



                    // Auto Focus

                    scanPage.AutoFocus();
                    // Runs once per decoded code. Scanning stops first so the same code is not
                    // handled twice, then the payload is read as XML and converted to JSON.
                    scanPage.OnScanResult += (result) =>
                    {
                        
                        scanPage.IsScanning = false;
                        try
                        {

                            XmlDocument XmlDoc = new XmlDocument();
                            // With no resolver, loading the scanned XML does not fetch external
                            // DTDs or entities.
                            XmlDoc.XmlResolver = null;
                            XmlDoc.LoadXml(result.ToString());
                            var x = JsonConvert.SerializeXmlNode(XmlDoc);
                            // Json.NET writes attributes as "@name" and the declaration as "?xml";
                            // swapping those characters for 'a' yields names such as "auid" for a
                            // uid attribute, which AdrObject reads. Any '@' or '?' inside values
                            // is changed as well.
                            x = x.Replace('@', 'a');//replacing @ with a
                            x = x.Replace('?', 'a');
                            var AdrObj = JsonConvert.DeserializeObject<AdrObject>(JObject.Parse(x).ToString());
                            var data = AdrObj.PrintLetterBarcodeData;
                            // Popping the scanner, the alerts and navigation are posted to the UI
                            // thread instead of running in the scan callback.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                try
                                {
                                await App.Current.MainPage.Navigation.PopAsync();

                                IsLoading = true;

                                // Looks up whether a customer with the scanned Aadhaar number
                                // already exists before offering to create one.
                                var jResult = await CRMCalls.GetCustomerByIdentifier(data.auid, CustomerIdentifier.AadarCard);

                                // Both a null response and the literal text "null" count as no
                                // existing customer and lead to the create page.
                                if (jResult != null && jResult != "null")
                                {
                                        Models.CRM.CustomerDetails customerresult = JsonConvert.DeserializeObject<Models.CRM.CustomerDetails>(jResult);

                                        // A pending customer only triggers a warning; any other
                                        // match offers to open its view page, and no new contact
                                        // is created in either case.
                                        if (customerresult.StatusId == (int)CustomerStatus.PendingForApproval)
                                        {
                                            await App.Current.MainPage.DisplayAlert("", "A customer with this Aadhaar Number already exists and it's in Pending for Approval", "Ok");
                                        }
                                        else if (await App.Current.MainPage.DisplayAlert("", "A customer with this Aadhaar Number already exists.Do You want to View", "Yes", "No"))
                                        {
                                            NavigationParameters navigationParameters = new NavigationParameters();
                                            navigationParameters.Add("ContactId", customerresult.CustomerId);
                                            await _navigationService.NavigateAsync("ContactViewPage", navigationParameters);
                                        }
                                        IsLoading = false;
                                    }

                                    else
                                    {
                                        // New customer: the scanned data, lead and borrower type
                                        // go to CreateContactPage so it can prefill the form.
                                        NavigationParameters navigationParameters = new NavigationParameters();
                                        navigationParameters.Add("ScanResult", data);
                                        navigationParameters.Add("LeadId", LeadId);
                                        navigationParameters.Add("BorrowerTypeId", BorrowerTypeId);
                                        await _navigationService.NavigateAsync("CreateContactPage", navigationParameters);
                                        IsLoading = false;
                                    }

                                }
                                catch (Exception ex)
                                {
                                    IsLoading = false;
                                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                                }
                            });
                        }
                        catch (Exception E)
                        {
                            // A payload that cannot be parsed is reported, the scanner is closed
                            // and the user is told the code could not be read.
                            Microsoft.AppCenter.Crashes.Crashes.TrackError(E);
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await App.Current.MainPage.Navigation.PopAsync();
                                await App.Current.MainPage.DisplayAlert("", "Unable to read the scanned code", "Ok");
                            });
                        }
                    };
                    // The scanner page is pushed only after the result handler is attached.
                    await App.Current.MainPage.Navigation.PushAsync(scanPage);
                }
                    else
                    {
                    // Manual path: the shared customer data is cleared, and
                    // AppConstants.IsDetailView chooses between the short create page and the
                    // detailed page, which also receives product, segment and loan type.
                    AppConstants.customerData = null;
                    if (!AppConstants.IsDetailView)
                    {

                        IsLoading = true;
                        NavigationParameters navigationParameters = new NavigationParameters();
                        navigationParameters.Add("LeadId", LeadId);
                        navigationParameters.Add("BorrowerTypeId", BorrowerTypeId);
                        await _navigationService.NavigateAsync("CreateContactPage", navigationParameters);
                        IsLoading = false;
                    }
                    else
                    {

                        IsLoading = true;
                        AppConstants.IsContactfromBorrowerPage = true;
                        NavigationParameters navigationParameters = new NavigationParameters();
                        navigationParameters.Add("LeadId", LeadId);
                        navigationParameters.Add("BorrowerTypeId", BorrowerTypeId);
                        navigationParameters.Add("ProductTypeId", ProductTypeId);
                        navigationParameters.Add("LoanSegmentIndex", LoanSegmentIndex);
                        navigationParameters.Add("LoanType", SelectedLoanType);
                        await _navigationService.NavigateAsync("CreateCustomerDetailsPage", navigationParameters);
                        IsLoading = false;
                    }

                }
                 
            }
        }
        /// <summary>
        /// Applies the same limit rule as contact creation, then opens the contact search list for
        /// this lead and borrower type; the connection is checked only after the busy flag is set.
        /// </summary>
        private async void GotoContactSearchPage()
        {
            if (BorrowerTypeId == 0)
            {
                
                if (Borrowers.Count == CustomersLimit)
                {
                    await App.Current.MainPage.DisplayAlert("", "Borrowers limit reached", "ok");
                    return;
                }
            }
            else if (Borrowers.Count == Guarantorslimit)
            {
                await App.Current.MainPage.DisplayAlert("", "Guarantors limit reached", "ok");
                return;
            }
            if (!IsLoading)
            {
                IsLoading = true;
                if (CheckInternet.DoIHaveInternet())
                {
                    NavigationParameters navigationParameters = new NavigationParameters();
                    navigationParameters.Add("LeadId", LeadId);
                    navigationParameters.Add("BorrowerTypeId", BorrowerTypeId);
                    await _navigationService.NavigateAsync("ContactsListPage", navigationParameters);
                }
                else
                {
                    DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", "Short");
                }
                IsLoading = false;
            }

        }
        /// <summary>
        /// IsContact, set by BindData, chooses the path. Editable rows open the detailed edit page
        /// with the row and all lead context; other rows open the read-only contact view.
        /// </summary>
        private async void TapItemMethod(LeadCustomerDetailsModel Item)
        {
            if (!IsLoading)
            {
                IsLoading = true;
                if (Item.IsContact == true)
                {
                    AppConstants.customerData = null;
                    AppConstants.IsContactEditFromLead = true;
                    NavigationParameters navigationParameters = new NavigationParameters();
                    // Customer?.CustomerId passes null as ContactId when the row has no customer
                    // object.
                    navigationParameters.Add("ContactId", Item.Customer?.CustomerId);
                    navigationParameters.Add("IsContactEdit", true);
                    navigationParameters.Add("LeadId", LeadId);
                    navigationParameters.Add("BorrowerTypeId", BorrowerTypeId);
                    navigationParameters.Add("LoanSegmentIndex", LoanSegmentIndex);
                    navigationParameters.Add("ProductTypeId", ProductTypeId);
                    navigationParameters.Add("LoanType", SelectedLoanType);
                    navigationParameters.Add("LeadStatus", LeadStatusId);
                    navigationParameters.Add("ContactDetailsModel", Item);
                    navigationParameters.Add("ContactDetailsModel", Item);
                    await _navigationService.NavigateAsync("CreateCustomerDetailsPage", navigationParameters);
                }
                else
                {
                    if (CheckInternet.DoIHaveInternet())
                    {
                        NavigationParameters navigationParameters = new NavigationParameters();
                        // The view page is keyed by BorrowerId here, while the edit path uses
                        // Customer.CustomerId.
                        navigationParameters.Add("ContactId", Item.BorrowerId);
                        navigationParameters.Add("Flag", Flag);
                        await _navigationService.NavigateAsync("ContactViewPage", navigationParameters);
                    }
                    else
                    {
                        DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", "Short");
                    }
                }
                IsLoading = false;
            }

        }
        /// <summary>
        /// Opens the read-only contact view for the row by BorrowerId whatever its editability;
        /// IsLoading is cleared at the end even when the guard skipped the body.
        /// </summary>
        private async void ViewClicked(LeadCustomerDetailsModel Item)
        {
            if (!IsLoading)
            {
                IsLoading = true;
                if (CheckInternet.DoIHaveInternet())
                {
                    NavigationParameters navigationParameters = new NavigationParameters();
                    navigationParameters.Add("ContactId", Item.BorrowerId);
                    navigationParameters.Add("Flag", Flag);
                    await _navigationService.NavigateAsync("ContactViewPage", navigationParameters);
                }
                else
                {
                    DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", "Short");
                }
            }

            IsLoading = false;
        }
        /// <summary>
        /// Opens the inline relation picker for a row. Customer rows with OrderTypeId 0 return at
        /// once, so their relation cannot be changed. The relation list is fetched synchronously
        /// each time.
        /// </summary>
        private void TapRelationMethod(LeadCustomerDetailsModel Item)
        {
            if (Item.BorrowerTypeId == (int)LoanBorrowerTypes.Customer && Item.OrderTypeId == 0)
            {
                return;
            }
            if (!IsLoading)
            {
                IsLoading = true;
                try 
                { 
                    string result = CRMCalls.GetAllRelationsByOrgId();
                    if (result != null)
                    {
                        List<RelationsModel> _result = JsonConvert.DeserializeObject<List<RelationsModel>>(JArray.Parse(result).ToString());
                        // Cleared before refilling because Dictionary.Add throws on a repeated id,
                        // and this runs on every tap; it also drops the "select" placeholder.
                        relationship.Clear();
                        foreach (var item in _result)
                        {
                            relationship.Add(item.RelationId, item.RelationName);
                        }
                        Relationships = relationship.Select(a => a.Value).ToList();
                        BorrowerStk = false;
                        RelationshipsLists = true;
                        // Remembers the tapped row so the picker handlers know which
                        // LeadCustomerId to update.
                        item = Item;
                        if (BorrowerTypeId != 0)
                        {
                            // On guarantor pages the guarantor type selector is shown as well as
                            // the relation list.
                            IsGuarantor = true;
                        }
                    }
                    
                }
                catch(Exception E)
                {
                    Dictionary<string, string> attributes = new Dictionary<string, string>
                    {
                    { "LeadBorrowersListPageViewModel", "GetAllRelationsByOrgId" }
                     };
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(E, attributes);
                }
                IsLoading = false;
            }
        }
        /// <summary>
        /// Sends the picked relation for the remembered row and reloads the list. If no name
        /// matches RelationSelected, FirstOrDefault yields a default pair and id 0 is sent. A
        /// response that is not "true" or "false" makes bool.Parse throw into the catch.
        /// </summary>
        private async void SelectedRelationship()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    bool result = bool.Parse(await CRMCalls.UpdateRelationToBorrower(item.LeadCustomerId, relationship.Where(a => a.Value == RelationSelected).FirstOrDefault().Key));
                    // Only a true result closes the picker; on false the picker stays open while
                    // the list still reloads.
                    if (result)
                    {
                        BorrowerStk = true;
                        RelationshipsLists = false;
                    }
                    BindData();
                }
                catch(Exception E)
                {
                    Dictionary<string, string> attributes = new Dictionary<string, string>
                    {
                    { "LeadBorrowersListPageViewModel", "UpdateRelationToBorrower" }
                     };
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(E, attributes);
                }
                IsLoading = false;
            }
        }
        /// <summary>
        /// Sends the chosen guarantor type for the remembered row and reloads the list. With
        /// TypeSelected 2, the third enum entry's id is sent; an index beyond the map throws into
        /// the catch.
        /// </summary>
        private async void UpdateGarantorTypes()
        {
            if (TypeSelected == -1)
            {
                return;
            }
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    var result = bool.Parse(await CRMCalls.UpdateGuarantorType(item.LeadCustomerId, guarantorTypes.ElementAt(TypeSelected).Key));
                    if (result)
                    {
                        BorrowerStk = true;
                        RelationshipsLists = false;
                        TypeSelected = -1;
                    }
                    BindData();
                }
                catch (Exception E)
                {
                    
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(E);
                }
                IsLoading = false;
            }
            
        }
        /// <summary>
        /// Validates before leaving the page. Any row still showing the placeholder relation, or on
        /// a guarantor page the placeholder guarantor type, stops the save with a prompt. After
        /// confirmation, the borrower page opens this same page for guarantors, and the guarantor
        /// page moves on by product type.
        /// </summary>
        private async void GotoNextPage()
        {
            try
            {
                if (!IsLoading)
                {
                    IsLoading = true;
                    if (CheckInternet.DoIHaveInternet())
                    {
                        bool result = Borrowers.Any(i => i.Relation == RelationCheck);
                        if (!result)
                        {
                            bool guarres = Borrowers.Any(a => a.Guarantor == RelationCheck);
                            // The guarantor type check applies only when this page is not listing
                            // customers.
                            if(BorrowerTypeId != (int)LoanBorrowerTypes.Customer && guarres)
                            {
                                await App.Current.MainPage.DisplayAlert("", "Please Select Guarantor Type", "Ok");
                                IsLoading = false;
                                return;
                            }
                            bool confirm = await App.Current.MainPage.DisplayAlert("FenteVex", "Are you sure to Save Details", "Yes", "No");
                            if (!confirm)
                            {
                                IsLoading = false;
                                return;
                            }
                            if (BorrowerTypeId == 0)
                            {
                                try
                                { 

                                    NavigationParameters navigationParameters = new NavigationParameters();
                                    navigationParameters.Add("LeadId", LeadId);
                                    // The next instance is opened with the Guarantor type, so its
                                    // OnNavigatingTo titles it "Guarantors" and BindData lists
                                    // guarantor rows.
                                    navigationParameters.Add("BorrowerTypeId", (int)LoanBorrowerTypes.Guarantor);
                                    navigationParameters.Add("ProductTypeId", ProductTypeId);
                                    navigationParameters.Add("LoanType", SelectedLoanType);
                                    navigationParameters.Add("LeadStatus", LeadStatusId);
                                    navigationParameters.Add("LeadDetails", _leadDetailsObj);
                                    navigationParameters.Add("LoanSegmentIndex", LoanSegmentIndex);
                                    await _navigationService.NavigateAsync("LeadBorrowersListPage", navigationParameters);
                                    IsLoading = false;
                                }
                                catch(Exception E)
                                {
                                    IsLoading = false;
                                    Dictionary<string, string> attributes = new Dictionary<string, string>
                                    {
                                     { "LeadBorrowersListPageViewModel", "GotoNextPage" }
                                    };
                                    Microsoft.AppCenter.Crashes.Crashes.TrackError(E, attributes);
                                }
                            }
                            else 
                            {
                                // Business loans go to AssetPage, property loans to
                                // PropertyLeadAssetPage, and every other product to IncomePage
                                // with the full lead context.
                                if (ProductTypeId == (int)LoanTypes.BusinessLoan)
                                {
                                    NavigationParameters navigationParameters = new NavigationParameters();
                                    navigationParameters.Add("LeadId", LeadId);
                                    navigationParameters.Add("LeadDetails", _leadDetailsObj);
                                    await _navigationService.NavigateAsync("AssetPage", navigationParameters);
                                }
                                else
                                if (ProductTypeId != (int)LoanTypes.PropertyLoan)
                                {
                                    NavigationParameters navigationParameters = new NavigationParameters();
                                    navigationParameters.Add("LeadId", LeadId);
                                    navigationParameters.Add("LoanType", SelectedLoanType);
                                    navigationParameters.Add("LeadStatus", LeadStatusId);
                                    navigationParameters.Add("LeadDetails", _leadDetailsObj);
                                    navigationParameters.Add("ProductTypeId", ProductTypeId);
                                    navigationParameters.Add("LoanSegmentIndex", LoanSegmentIndex);
                                    await _navigationService.NavigateAsync("IncomePage", navigationParameters);
                                }
                                else
                                {
                                    NavigationParameters navigationParameters = new NavigationParameters();
                                    navigationParameters.Add("LeadId", LeadId);
                                    navigationParameters.Add("LoanType", SelectedLoanType);
                                    navigationParameters.Add("LeadDetails", _leadDetailsObj);
                                    await _navigationService.NavigateAsync("PropertyLeadAssetPage", navigationParameters);
                                }
                                
                            }
                        }
                        else
                        {
                            await App.Current.MainPage.DisplayAlert("", "Please Select Relationship", "Ok");
                        }
                    }
                    else
                    {
                        DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", "Short");

                    }
                }
                // Clears the busy flag for every path that did not return early, including the
                // offline and missing-relation cases.
                IsLoading = false;
            }
            catch (Exception ed)
            {
                // Any exception in the flow only clears the busy flag so the save button works
                // again.
                IsLoading = false;
            }
        }
        private async void LogOut()
        {
            var confirm = await App.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
            if (confirm)
            {
                // The absolute URI replaces the whole navigation stack with the login page, so
                // back navigation cannot return here.
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }
        /// <summary>
        /// Only toggles IsLoading on and off, with no other effect.
        /// </summary>
        private void gotoPrintPage()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                IsLoading = false;
            }
        }
        /// <summary>
        /// Like gotoPrintPage, this only toggles IsLoading.
        /// </summary>
        private void gotoSearchPage()
        {
            if (!IsLoading)
            {
                IsLoading = true;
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
        /// Reads the lead context. LeadId is parsed whenever any parameter is present, and
        /// BorrowerTypeId whenever there are at least two.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
                    if (parameters.Count > 0)
                    {
                if (parameters.ContainsKey("ProductTypeId"))
                    ProductTypeId = int.Parse(parameters["ProductTypeId"].ToString());
                LeadId = int.Parse(parameters["LeadId"].ToString());
                if (parameters.Count >= 2)
                        BorrowerTypeId = int.Parse(parameters["BorrowerTypeId"].ToString());
                if (BorrowerTypeId == (int)LoanBorrowerTypes.Customer)
                    Title = "Borrowers";
                else
                    Title = "Guarantors";
                // The value tested is whether an "IsView" key exists, not its contents. With five
                // or more parameters and no "IsView" key, IsView becomes false; with the key
                // present, IsView is left unchanged.
                if (parameters.Count > 4)
                {
                            var flag = bool.Parse(parameters.ContainsKey("IsView").ToString());
                            if (flag == false)
                            {
                                IsView = false;
                            }
                }
                if (parameters.ContainsKey("LoanType"))
                    SelectedLoanType = parameters["LoanType"].ToString();
                if (parameters.ContainsKey("LeadDetails"))
                {
                    _leadDetailsObj = parameters["LeadDetails"] as LeadDetailsRootObject;
                }
                if (parameters.ContainsKey("LeadStatus"))
                {
                    // The direct cast requires the "LeadStatus" value to be a boxed int; any other
                    // type throws.
                    LeadStatusId = (int)parameters["LeadStatus"];
                }
                if (parameters.ContainsKey("LoanSegmentIndex"))
                    LoanSegmentIndex = parameters["LoanSegmentIndex"] as string;
                if(parameters.ContainsKey("IsFromEnquiry"))
                {
                    Isfromenquiry = bool.Parse(parameters["IsFromEnquiry"].ToString());
                }
                    }
            // Both loads run on every arrival, even with no parameters, and then use whatever
            // LeadId and BorrowerTypeId were held before.
            BindData();
            GetCustomerandGuarrantorLimit();
        }
        /// <summary>
        /// Loads the add limits from the service. Parse or call failures are swallowed, leaving the
        /// previous limits, which start at 0.
        /// </summary>
        private async void GetCustomerandGuarrantorLimit()
        {
            try
            {
                var result = await CRMCalls.GetCustomerGuarrantorLimit();
                if (!string.IsNullOrEmpty(result))
                {
                    var data = JsonConvert.DeserializeObject<CustomerGuarrantorLimitDTO>(JObject.Parse(result).ToString());
                    if (data != null)
                    {
                        // The customer limit is stored one higher than the server value; a limit
                        // of 3 becomes 4, so creation and search are blocked only when exactly
                        // four customer rows are listed.
                        CustomersLimit = data.CustomerLimit + 1;
                        Guarantorslimit = data.GuarrantorLimit;
                    }
                }
            }
            catch(Exception E)
            {

            }
        }
    }
}
