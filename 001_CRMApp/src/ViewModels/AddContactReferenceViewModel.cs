/*
 * Collects one contact reference (name, father's name, mobile number, relation, address and
 * remarks), checks it, and returns it to the previous page. Prism hands in the caller's state
 * through OnNavigatingTo. That state includes the customer model, the lead and product values, the
 * existing reference collection and a dictionary of regex patterns. When the pin code is complete,
 * AddressSearch looks up the city and state from it. AddReference validates the fields, appends
 * the new reference to the received collection and sends it back with GoBackAsync, together with
 * every value it was given. IsLoading is one busy flag shared by the lookup, the save and the
 * relation load, so only one of them runs at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class AddContactReferenceViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// These hold values received in OnNavigatingTo; AddReference passes them back unchanged.
        /// </summary>
        private INavigationService _navigationService { get; set; }
        private int LeadId;
        private int ProductTypeId;
        #region "Constructor"
        public AddContactReferenceViewModel(INavigationService navigationService)
        {

            Title = "Contact Reference";
            _navigationService = navigationService;
            // The commands are bound from the view: save, pin code change, and logout.
            AddContactReferenceCommand = new Command(AddReference);
            PincodeChanged = new Command(AddressSearch);
            TapLogoutCommand = new Command(LogOut);

            // The key is the enum's integer value and the value is its description; States lists
            // those descriptions in enumeration order, so a picker index can be turned back into a
            // key with states.ElementAt(index).
            foreach (var enumItem in Enum.GetValues(typeof(States)))
            {
                states.Add((int)enumItem, AppConstants.GetEnumDescription((Enum)enumItem).ToString());
            }
            States = states.Select(a => a.Value).ToList();
            // This runs synchronously in the constructor, while IsLoading is still false, so the
            // relation list is filled before the page shows.
            GetRelationShips();
        }
        #endregion

        #region "Properties"

        private string _name;
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }
        private string _fatherName;
        public string FatherName
        {
            get { return _fatherName; }
            set { SetProperty(ref _fatherName, value); }
        }
        private string _mobileNumber;
        public string MobileNumber
        {
            get { return _mobileNumber; }
            set { SetProperty(ref _mobileNumber, value); }
        }

        /// <summary>
        /// The backing field starts at 0, so the first relation is used unless the bound picker
        /// sets a different index, or -1 for none.
        /// </summary>
        private int _relationTypeIndex;
        public int RelationTypeIndex
        {
            get { return _relationTypeIndex; }
            set { SetProperty(ref _relationTypeIndex, value); }
        }
        private string _pinCode;
        public string PinCode
        {
            get { return _pinCode; }
            set { SetProperty(ref _pinCode, value); }
        }
        private string _city;
        public string City
        {
            get { return _city; }
            set { SetProperty(ref _city, value); }
        }
        private string _address;
        public string Address
        {
            get { return _address; }
            set { SetProperty(ref _address, value); }
        }
        private string _area;
        public string Area
        {
            get { return _area; }
            set { SetProperty(ref _area, value); }
        }
        /// <summary>
        /// -1 means no state is selected: AddReference rejects it, and AddressSearch sets it when
        /// the lookup finds nothing.
        /// </summary>
        private int _stateIndex = -1;
        public int StateIndex
        {
            get { return _stateIndex; }
            set { SetProperty(ref _stateIndex, value); }
        }
        /// <summary>
        /// The constructor fills this once; AddReference maps the selected StateIndex back to the
        /// enum key through it.
        /// </summary>
        private Dictionary<int, string> states = new Dictionary<int, string>();

        private string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }
        public List<string> States { get; set; }
        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        private List<string> _relations;
        private string SelectedLoanType = "";
        private int LeadStatusId = -1;
        public List<string> Relationships
        {
            get { return _relations; }
            set { SetProperty(ref _relations, value); }
        }

        string _remarks;
        public string Remarks
        {
            get { return _remarks; }
            set { SetProperty(ref _remarks, value); }
        }

        /// <summary>
        /// OnNavigatedFrom sets this to true and OnNavigatedTo clears it, so AddressSearch does
        /// nothing once the user has left the page.
        /// </summary>
        public bool exit = false;

        /// <summary>
        /// This, Model, SelectedLoanType and LeadStatusId are only carried from the incoming
        /// parameters to the return parameters.
        /// </summary>
        public AData scanData = null;
        
        //its been used on saving address
        private ObservableCollection<ContactReference> lstcontactReferences = new ObservableCollection<ContactReference>();
        public CustomerModal Model = new CustomerModal();

        /// <summary>
        /// Maps RelationId to RelationName in the order the service returns them, so the
        /// Relationships list index lines up with ElementAt(RelationTypeIndex).
        /// </summary>
        private Dictionary<int, string> relationship = new Dictionary<int, string>();

        /// <summary>
        /// Patterns are read by position, not by key, and the whole dictionary is replaced from the
        /// "Regex" parameter; until then it is empty.
        /// </summary>
        private Dictionary<int, string> lstValidations = new Dictionary<int, string>();


        public ICommand AddContactReferenceCommand { get; set; }
        public ICommand PincodeChanged { get; set; }
        public ICommand TapLogoutCommand { get; set; }

        #endregion

        #region "Methods"

        /// <summary>
        /// The lookup runs only when the pin code has exactly 6 characters, the page is still shown
        /// and nothing else holds IsLoading.
        /// </summary>
        private async void AddressSearch(object obj)
        {
            if (PinCode?.Length == 6 && !exit && !IsLoading)
            {
                IsLoading = true;
                try
                {
                    // If the pin code has a non-digit, Convert.ToInt32 throws, the catch below
                    // swallows it, and City and StateIndex stay as they were.
                    string Config = await CRMCalls.GetCustomerAddressByPinCode(Convert.ToInt32(PinCode));
                    if (Config != null)
                    {
                        List<Area> lstAreas = JsonConvert.DeserializeObject<List<Area>>(Config);
                        if (lstAreas != null && lstAreas.Count > 0)
                        {
                            // Only the first matching area is used; the user still fills in Area
                            // by hand.
                            City = lstAreas.FirstOrDefault().Town;

                            // FindIndex ignores case, so a returned state of "x" matches a list
                            // entry "X"; a name that is not in States gives -1 and leaves the
                            // picker empty.
                            StateIndex = States.FindIndex(x => x.Equals(lstAreas.FirstOrDefault().State, StringComparison.OrdinalIgnoreCase));
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("", "No address found for given pincode", "Ok");
                            City = "";
                            StateIndex = -1;
                        }
                    }
                }
                catch (Exception Ex)
                {
                }
                // This sits after the try/catch, so the busy flag is cleared whether the lookup
                // worked, found nothing or threw.
                IsLoading = false;
            }
        }
        /// <summary>
        /// The checks run in a fixed order, and the first failure shows one alert, clears IsLoading
        /// and returns; no reference is added until all of them pass.
        /// </summary>
        private async void AddReference(object obj)
        {
            try
            {
                if (IsLoading)
                {
                    return;
                }
                IsLoading = true;

                if (string.IsNullOrEmpty(Name))
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please enter Name", "Ok");
                    IsLoading = false;
                    return;
                }

                if (string.IsNullOrEmpty(MobileNumber))
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please mobile number", "Ok");
                    IsLoading = false;
                    return;
                }

                if (!string.IsNullOrEmpty(MobileNumber))
                {
                    // The pattern is the fourth entry of lstValidations by enumeration position;
                    // with fewer than four entries ElementAt throws and the outer catch only
                    // clears IsLoading.
                    if (!Regex.IsMatch(MobileNumber, lstValidations?.ElementAt(3).Value))
                    {

                        await Application.Current.MainPage.DisplayAlert("", "Please valid mobile number", "Ok");
                        IsLoading = false;
                        return;
                    }
                }

                if (string.IsNullOrEmpty(PinCode))
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please enter pincode", "Ok");
                    IsLoading = false;
                    return;
                }

                if (!string.IsNullOrEmpty(PinCode))
                {
                    // The pin code pattern is the eighteenth entry by position in lstValidations.
                    if (!Regex.IsMatch(PinCode, lstValidations?.ElementAt(17).Value))
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Please enter valid pincode", "Ok");
                        IsLoading = false;
                        return;
                    }
                }
                if (StateIndex == -1)
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please select state", "Ok");
                    IsLoading = false;
                    return;
                }

                if (string.IsNullOrEmpty(City))
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please enter city", "Ok");
                    IsLoading = false;
                    return;
                }

                if (string.IsNullOrEmpty(Address))
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please enter address", "Ok");
                    IsLoading = false;
                    return;
                }

                if (string.IsNullOrEmpty(Area))
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please enter area", "Ok");
                    IsLoading = false;
                    return;
                }
           
                
                // StateIndex is known to be at least 0 here; index 0 picks the first enum value's
                // integer key as StateId.
                Address objAddress = new Address()
                {
                    StateId = states.ElementAt(StateIndex).Key,
                    AddressLine1 = Address,
                    Area = Area,
                    Postcode = PinCode,
                    Town = City
                };

                // AddressId 0 marks an address with no stored id; the mobile number already passed
                // the regex, and Convert.ToInt64 still throws if it held non-digits.
                ContactReference contactReference = new ContactReference()
                {
                    AddressId = 0,
                    Name = Name,
                    ContactNumber = Convert.ToInt64(MobileNumber),
                    FatherName = FatherName,
                    Remarks = Remarks,
                      RelationTypeId = RelationTypeIndex!=-1? relationship.ElementAt(RelationTypeIndex).Key:(int?)null,
                    StatusId = ContactReferenceStatus.Active,
                    relationName = RelationTypeIndex != -1 ? relationship.ElementAt(RelationTypeIndex).Value : "",
                    objAddress = objAddress
                };
                 
                // The reference is appended to the collection received under "ContactReference",
                // so the earlier entries go back too.
                lstcontactReferences.Add(contactReference);

                // Every incoming value is returned under the key it arrived with, so the previous
                // page can restore its state from these parameters.
                var navigationParams = new NavigationParameters
                {
                    { "ContactReference", lstcontactReferences },
                    { "CustomerModel",Model},
                    { "LeadId",LeadId},
                    { "scanData",scanData},
                    { "IsContactEdit",isEdit},
                    {"ContactEditModel",_editCustomer},
                    {"ProductTypeId", ProductTypeId },
                    {"LoanType", SelectedLoanType },
                    {"LeadStatus", LeadStatusId },
                    {"Regex", lstValidations }

                };

                // IsLoading is cleared only after navigation finishes; if GoBackAsync throws, the
                // catch clears it instead.
                await _navigationService.GoBackAsync(navigationParams);
                IsLoading = false;
            }
            catch (Exception Ex)
            {
                IsLoading = false;
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            exit = true;
        }
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            exit = false;
        }
        /// <summary>
        /// Each key is optional; a missing key leaves the field's current value, and a key whose
        /// value has another type leaves null for the "as" casts.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                if (parameters.ContainsKey("LeadStatus"))
                {
                    LeadStatusId = (int)parameters["LeadStatus"];
                }

                if (parameters.ContainsKey("CustomerModel"))
                {
                    Model = parameters["CustomerModel"] as CustomerModal;
                }
                if (parameters.ContainsKey("ContactReference"))
                {
                    lstcontactReferences = parameters["ContactReference"] as ObservableCollection<ContactReference>;
                }
                if (parameters.ContainsKey("LeadId"))
                {
                    LeadId = (int)parameters["LeadId"];
                }
                if (parameters.ContainsKey("scanData"))
                {
                    scanData = parameters["scanData"] as AData;
                }
                if(parameters.ContainsKey("IsContactEdit"))
                {
                    isEdit = (bool)parameters["IsContactEdit"];
                    // ContactEditModel is read whenever IsContactEdit is present, so the two are
                    // expected to arrive together.
                    _editCustomer = parameters["ContactEditModel"] as CustomerModal;
                }
                if (parameters.ContainsKey("ProductTypeId"))
                {
                    // The value is parsed from its string form, so both an int and a numeric
                    // string are accepted.
                    ProductTypeId = int.Parse(parameters["ProductTypeId"].ToString());
                }
                if (parameters.ContainsKey("LoanType"))
                {
                    SelectedLoanType = parameters["LoanType"].ToString();
                }

                if (parameters.ContainsKey("Regex"))
                {
                    lstValidations = parameters["Regex"] as Dictionary<int, string>;
                }
            }
        }
        /// <summary>
        /// The service call is synchronous; the dictionary is cleared and rebuilt, so calling this
        /// again does not leave stale relations.
        /// </summary>
        void GetRelationShips()
        {
            try
            {
                if (IsLoading)
                {
                    return;
                }
                IsLoading = true;

                string config = CRMCalls.GetAllRelationsByOrgId();

                if (config != null)
                {
                    // JArray.Parse requires a JSON array, so any other response throws, and the
                    // catch leaves Relationships unset.
                    var configs = JsonConvert.DeserializeObject<List<RelationsModel>>(JArray.Parse(config)
                       .ToString());
                    relationship.Clear();
                    foreach (var item in configs)
                    {
                        // Dictionary.Add throws on a repeated RelationId, which also ends in the
                        // catch without Relationships being set.
                        relationship.Add(item.RelationId, item.RelationName);
                    }
                    Relationships = relationship.Select(a => a.Value).ToList();
                }
                IsLoading = false;


            }
            catch (Exception Ex)
            {
                IsLoading = false;
            }
        }

        bool isEdit = false;
        private CustomerModal _editCustomer;

        private async void LogOut()
        {
            // The app only navigates after the user picks Yes; picking No leaves the page as it
            // is.
            var confirmation = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
            if (confirmation)
            {
                // The absolute URI starts a new navigation stack at the login page, instead of
                // pushing that page onto the current stack.
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }
        #endregion
    }
}
