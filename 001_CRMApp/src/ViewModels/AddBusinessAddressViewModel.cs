/*
 * Backs a form that adds one business address to a customer record being built across several
 * pages. The constructor fills the address-type and state pickers from two enums. OnNavigatingTo
 * stores the flow state handed in by the previous page. Typing a six-digit pincode runs a server
 * lookup that fills City and the state picker. AddCommand checks the fields in a fixed order,
 * appends a new BusinessAddress to the received list, and navigates back with all of that state.
 * IsLoading stops lookups and saves from overlapping, and the leave flag stops lookups once the
 * page is no longer shown.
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
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class AddBusinessAddressViewModel : BindableBase, INavigationAware
    {
        private INavigationService _navigationService { get; set; }
        /// <summary>
        /// LeadId, ProductTypeId and LoanSegmentIndex are only set from navigation parameters and
        /// sent back unchanged on save.
        /// </summary>
        private int LeadId;
        private int ProductTypeId;
        private string LoanSegmentIndex;
      
        #region "Constructor"
        public AddBusinessAddressViewModel(INavigationService navigationService)
        {
            Title = "Business Address";
            _navigationService = navigationService;
            AddCommand = new Command(AddBusinessAddress);
            PincodeChanged = new Command(AddressSearch);
            TapLogoutCommand= new Command(LogOut);

            // Each enum value is stored as its int key mapped to its description. States is
            // projected from this same dictionary, and AddBusinessAddress later reads
            // states.ElementAt(StateIndex).Key, so a picker position is turned back into the enum
            // value by enumerating the same dictionary.
            foreach (var enumItem in Enum.GetValues(typeof(States)))
            {
                states.Add((int)enumItem, AppConstants.GetEnumDescription((Enum)enumItem).ToString());
            }
            States = states.Select(a => a.Value).ToList();

            foreach (var enumItem in Enum.GetValues(typeof(BusinessAddressTypes)))
            {
                addressTypes.Add((int)enumItem, AppConstants.GetEnumDescription((Enum)enumItem).ToString());
            }
            AddressTypes = addressTypes.Select(a => a.Value).ToList();
        }
        #endregion

        #region "Properties"
 
        private string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }
 

        /// <summary>
        /// -1 means no address type is selected yet, and AddBusinessAddress refuses to save in that
        /// state.
        /// </summary>
        private int _addressIndex = -1;
        public int AddressIndex
        {
            get { return _addressIndex; }
            set
            {
                SetProperty(ref _addressIndex, value);
            }
        }

        public List<string> AddressTypes { get; set; }
        public List<string> States { get; set; }
        private string _officeName;
        public string OfficeName
        {
            get { return _officeName; }
            set { SetProperty(ref _officeName, value); }
        }
        private string _contactNumber;
        public string ContactNumber
        {
            get { return _contactNumber; }
            set { SetProperty(ref _contactNumber, value); }
        }
        private string _pinCode;
        public string PinCode
        {
            get { return _pinCode; }
            set { SetProperty(ref _pinCode, value); }
        }
        /// <summary>
        /// -1 means no state is selected. AddressSearch also sets it to -1 when the pincode lookup
        /// finds nothing or returns a state name that is not in States.
        /// </summary>
        private int _stateIndex = -1;
        public int StateIndex
        {
            get { return _stateIndex; }
            set { SetProperty(ref _stateIndex, value); }
        }
        private Dictionary<int, string> addressTypes = new Dictionary<int, string>();
        private Dictionary<int, string> states = new Dictionary<int, string>();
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
        private string _landMark;
        public string LandMark
        {
            get { return _landMark; }
            set { SetProperty(ref _landMark, value); }
        }
        private string _policeStation;
        public string PoliceStation
        {
            get { return _policeStation; }
            set { SetProperty(ref _policeStation, value); }
        }

        /// <summary>
        /// Both values are passed back unchanged on save. LeadStatusId stays -1 unless a
        /// "LeadStatus" parameter arrives.
        /// </summary>
        private string SelectedLoanType = "";
        private int LeadStatusId = -1;

        /// <summary>
        /// Set while a pincode lookup or a save is running. Both methods check it first, so
        /// repeated taps during a call do nothing.
        /// </summary>
        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        //its been triggered on going back from pages
        public bool leave = false;

        /// <summary>
        /// Received under "scanData" and returned under the same key. It is not read here.
        /// </summary>
        public AData scanData = null;

        //its been used on saving business address
        private ObservableCollection<BusinessAddress> lstBusinessAddress = new ObservableCollection<BusinessAddress>();
        /// <summary>
        /// Starts as an empty object, is replaced when a "CustomerModel" parameter arrives, and is
        /// handed back under that key.
        /// </summary>
        public CustomerModal Model = new CustomerModal();

        /// <summary>
        /// Holds validation patterns replaced by the "Regex" parameter. Only the entry at position
        /// 17 is read here, as the pincode pattern. The whole dictionary is passed back.
        /// </summary>
        private Dictionary<int, string> lstValidations = new Dictionary<int, string>();

        public ICommand AddCommand { get; set; }
        public ICommand PincodeChanged { get; set; }
        public ICommand TapLogoutCommand { get; set; }

        #endregion

        #region "Methods"
        /// <summary>
        /// The lookup runs only when the pincode has exactly 6 characters, no other load is
        /// running, and the page has not been left. For example, "12345" does nothing, while a
        /// six-digit value triggers one server call. Any exception, including Convert.ToInt32
        /// failing on non-digits, ends in the catch, and IsLoading is cleared after it either way.
        /// </summary>
        private async void AddressSearch(object obj)
        {         
            if (!string.IsNullOrEmpty(PinCode) && PinCode.Length == 6 && !leave && !IsLoading)
            {
                IsLoading = true;
                try
                {
                    string Config = await CRMCalls.GetCustomerAddressByPinCode(Convert.ToInt32(PinCode));
                    if (Config != null)
                    {
                        // The response is a JSON array of Area entries, and only the first entry
                        // is used. Its State is matched against the picker descriptions ignoring
                        // case, so "abc" selects a description "ABC". If nothing matches,
                        // FindIndex returns -1 and the picker is left empty.
                        List<Area> lstAreas = JsonConvert.DeserializeObject<List<Area>>(Config);
                        if (lstAreas != null && lstAreas.Count > 0)
                        {
                            City = lstAreas.FirstOrDefault().Town;

                            StateIndex = States.FindIndex(x => x.Equals(lstAreas.FirstOrDefault().State, StringComparison.OrdinalIgnoreCase));
                        }
                        else
                        {
                            // Loading is cleared before the alert is awaited. City and state are
                            // reset only after the user dismisses it.
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("", "No address found for given pincode", "Ok");
                            City = "";
                            StateIndex = -1;
                        }
                    }
                }
                catch (Exception Ex)
                {
                }

                IsLoading = false;
            }
        }
        /// <summary>
        /// Each check shows its own alert, clears IsLoading and returns at the first failure, so
        /// the user fixes one field at a time in the order type, office name, number, pincode,
        /// state, city, address, area. LandMark and PoliceStation are optional.
        /// </summary>
        private async void AddBusinessAddress()
        {
            try
            {

                if (IsLoading)
                {
                    return;
                }
                IsLoading = true;

                if (AddressIndex == -1)
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please select Address Type", "Ok");
                    IsLoading = false;
                    return;
                }

                if (string.IsNullOrEmpty(OfficeName))
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please enter office name", "Ok");
                    IsLoading = false;
                    return;
                }

                if (string.IsNullOrEmpty(ContactNumber))
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please enter office number", "Ok");
                    IsLoading = false;
                    return;
                }

                if (string.IsNullOrEmpty(PinCode))
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please enter pincode", "Ok");
                    IsLoading = false;
                    return;
                }

                if (!string.IsNullOrEmpty(PinCode))
                {
                    // Pincode format comes from the validation dictionary received from the
                    // previous page, not from a pattern written here.
                    if (!Regex.IsMatch(PinCode, lstValidations?.ElementAt(17).Value))
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Please valid pincode", "Ok");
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

                // New records carry AddressId 0. StateId is recovered from the picker index
                // through the states dictionary.
                Address objAddress = new Address()
                {
                    AddressId = 0,
                    AddressLine1 = Address,
                    Area = Area,
                    StateId = states.ElementAt(StateIndex).Key,
                    Town = City,
                    Postcode = PinCode,
                    Landmark = LandMark,
                    PoliceStation = PoliceStation
                };

                // Convert.ToInt64 throws on a contact number with non-digits or one too large for
                // a long. That lands in the catch and shows the generic failure alert before
                // anything is added to the list. The city, state and addressType strings repeat
                // the chosen values as display text.
                BusinessAddress businessAddress = new BusinessAddress()
                {
                    AddressTypeId = (BusinessAddressTypes)addressTypes.ElementAt(AddressIndex).Key,
                    OfficeName = OfficeName,
                    OfficeContactNumber = Convert.ToInt64(ContactNumber),
                    Address = objAddress,
                    AddressId = 0,
                    StatusId = BusinessAddressStatus.Active,
                    city = objAddress.Town,
                   state = AppConstants.GetEnumDescription((States)objAddress.StateId),
                    addressType = AppConstants.GetEnumDescription((BusinessAddressTypes)addressTypes.ElementAt(AddressIndex).Key)

                };

                // Appends to the list received under "BusinessAddress", or to the initial empty
                // list if none was sent, so the previous page gets back every address entered so
                // far.
                lstBusinessAddress.Add(businessAddress);

                // The keys mirror those read in OnNavigatingTo, so the previous page gets its
                // state back plus the new address. The edit flag and edit model are sent even when
                // isEdit is false.
                var navigationParams = new NavigationParameters
                {
                    { "BusinessAddress", lstBusinessAddress },
                    { "CustomerModel",Model},
                    { "LeadId",LeadId},
                    { "LoanSegmentIndex",LoanSegmentIndex},
                    { "scanData",scanData},
                    { "IsContactEdit",isEdit},
                    {"ContactEditModel",_editCustomer},
                    {"ProductTypeId", ProductTypeId },
                    {"LoanType", SelectedLoanType },
                    {"LeadStatus", LeadStatusId },
                    {"Regex", lstValidations }

                };
                // IsLoading is cleared only after the back navigation finishes.
                await _navigationService.GoBackAsync(navigationParams);
                IsLoading = false;
            }
            catch (Exception Ex)
            {
                IsLoading = false;
                await Application.Current.MainPage.DisplayAlert("", "Unable to save business address. Please check the details entered", "Ok");
            }


        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Once set, it blocks any further pincode lookups until OnNavigatedTo clears it.
            this.leave = true;
        }
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            leave = false;
        }
        /// <summary>
        /// Every key is optional, and a missing key keeps the current value. LeadStatus, LeadId and
        /// IsContactEdit are unboxed directly, so they must arrive as int and bool. ProductTypeId
        /// is parsed from its string form, so either an int or a numeric string is accepted.
        /// ContactEditModel is read whenever IsContactEdit is present.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                if(parameters.ContainsKey("LeadStatus"))
                {
                    LeadStatusId = (int)parameters["LeadStatus"];
                }

                if (parameters.ContainsKey("LoanSegmentIndex"))
                {
                    LoanSegmentIndex = parameters["LoanSegmentIndex"] as string;
                }
                if (parameters.ContainsKey("CustomerModel"))
                { 
                    Model = parameters["CustomerModel"] as CustomerModal;
                }
                if (parameters.ContainsKey("LeadId"))
                {
                    LeadId = (int)parameters["LeadId"];
                }
                if (parameters.ContainsKey("BusinessAddress"))
                {
                    lstBusinessAddress = parameters["BusinessAddress"] as ObservableCollection<BusinessAddress>;
                }
                if(parameters.ContainsKey("scanData"))
                {
                    scanData = parameters["scanData"] as AData;
                }
                if(parameters.ContainsKey("IsContactEdit"))
                {
                    isEdit =(bool)parameters["IsContactEdit"];
                    _editCustomer = parameters["ContactEditModel"] as CustomerModal;
                }
                if(parameters.ContainsKey("ProductTypeId"))
                {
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
        /// Stored from the "IsContactEdit" and "ContactEditModel" parameters and only passed back
        /// on save.
        /// </summary>
        bool isEdit = false;
        CustomerModal _editCustomer;

        private async void LogOut()
        {
            var confirmation = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
            if (confirmation)
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }
        #endregion


    }
}
