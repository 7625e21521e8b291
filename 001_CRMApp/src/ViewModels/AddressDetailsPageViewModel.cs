using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using Prism.Mvvm;
using Prism.Navigation;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace CRMApp.ViewModels
{
    /// <summary>
    /// Prism calls the navigation methods below as the page is entered and left, and isLeave
    /// follows those calls.
    /// </summary>
    public class AddressDetailsPageViewModel : BindableBase, INavigationAware
    {
        public INavigationService _navigationService { get; set; }
        /// <summary>
        /// LeadId, SelectedLoanType, LeadStatusId, ProductTypeId and LoanSegmentIndex are only read
        /// from the incoming navigation parameters and forwarded unchanged to
        /// BusinessAddressDetails.
        /// </summary>
        private int LeadId;
        private string SelectedLoanType = "";
        /// <summary>
        /// A value of -1 means no state is selected. ContactBankDetails refuses to continue on -1
        /// before it uses either index with states.ElementAt, so that call never receives -1.
        /// </summary>
        private int LeadStatusId = -1, _stateIndex = -1, _PresentstateIndex = -1;
        private int ProductTypeId;
        private string LoanSegmentIndex;
        /// <summary>
        /// When this is true, ContactBankDetails checks and reads lstCountryAddressUDF instead of
        /// the fixed address properties.
        /// </summary>
        public bool _hasAddrUDF;
        public bool IsAddrUDF { get { return _hasAddrUDF; } set { SetProperty(ref _hasAddrUDF, value); } }
        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        /// <summary>
        /// Maps each States enum value (as int) to its description. Because it is filled in
        /// Enum.GetValues order, position i in States matches states.ElementAt(i) and
        /// states.Keys.ToList()[i].
        /// </summary>
        private Dictionary<int, string> states = new Dictionary<int, string>();
        /// <summary>
        /// Country-specific address fields. ContactBankDetails reads AddressKey, userAns,
        /// IsRequired, RegEx and LabelName from each entry.
        /// </summary>
        public List<CountryAddressJsonData> lstCountryAddressUDF = new List<CountryAddressJsonData>();
        /// <summary>
        /// Filled by GetCountryAddressUDF. ContactBankDetails requires it to be non-empty before it
        /// validates the fields, and takes CountryId from its first element.
        /// </summary>
        public List<CountryAddress> countryData = new List<CountryAddress>();
        /// <summary>
        /// Built from the Countries enum in the constructor; only its descriptions are exposed,
        /// through lstCountry.
        /// </summary>
        private Dictionary<int, string> dicCountry;
        public List<AddrDDl> lstCountryStates = new List<AddrDDl>();
        public List<AddrDDl> lstCountryTowns = new List<AddrDDl>();
        public List<AddrDDl> lstCountryAreas = new List<AddrDDl>();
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
        /// A position in States, not a state id. It is converted to an id with
        /// states.ElementAt(StateIndex).Key when objModel is built.
        /// </summary>
        public int StateIndex
        {
            get { return _stateIndex; }
            set { SetProperty(ref _stateIndex, value); }
        }

        /// <summary>
        /// A position in CorrespondenceAddr, or -1 for none. It becomes a CorrespondenceAddressId
        /// through correspondenceAddress.ElementAt.
        /// </summary>
        private int _correspondenceIndex = -1;
        public int CorrespondenceIndex
        {
            get { return _correspondenceIndex; }
            set { SetProperty(ref _correspondenceIndex, value); }
        }
        #region PresentAddressDetails
        /// <summary>
        /// The Present-prefixed properties hold the address that is saved to objPermanentAddress
        /// and that the validation messages label "Permanent address".
        /// </summary>
        private string _presentPinCode;
        public string PresentPinCode
        {
            get { return _presentPinCode; }
            set { SetProperty(ref _presentPinCode, value); }
        }

        private string _Presentcity;
        public string PresentCity
        {
            get { return _Presentcity; }
            set { SetProperty(ref _Presentcity, value); }
        }

        private string _Presentaddress;
        public string PresentAddress
        {
            get { return _Presentaddress; }
            set { SetProperty(ref _Presentaddress, value); }
        }

        private string _Presentarea;

        public string PresentArea
        {
            get { return _Presentarea; }
            set { SetProperty(ref _Presentarea, value); }
        }

        private string _PresentlandMark;
        public string PresentLandMark
        {
            get { return _PresentlandMark; }
            set { SetProperty(ref _PresentlandMark, value); }
        }

        private string _PresentpoliceStation;
        public string PresentPoliceStation
        {
            get { return _PresentpoliceStation; }
            set { SetProperty(ref _PresentpoliceStation, value); }
        }

        public int PresentStateIndex
        {
            get { return _PresentstateIndex; }
            set { SetProperty(ref _PresentstateIndex, value); }
        }
        #endregion       
        /// <summary>
        /// IsSamePresent and IsSamePermanent are flipped only by their commands, never set directly
        /// from navigation data.
        /// </summary>
        private bool _isSamePresent;
        public bool IsSamePresent
        {
            get { return _isSamePresent; }
            set { SetProperty(ref _isSamePresent, value); }
        }

        private bool _isSamePermanent;
        public bool IsSamePermanent
        {
            get { return _isSamePermanent; }
            set { SetProperty(ref _isSamePermanent, value); }
        }

        /// <summary>
        /// These enable flags start as true. Loading scanned data turns off the fields it filled,
        /// so that those values stay as scanned.
        /// </summary>
        private bool _pincodeEnable = true;
        public bool PincodeEnable
        {
            get { return _pincodeEnable; }
            set { SetProperty(ref _pincodeEnable, value); }
        }

        private bool _stateEnable = true;
        public bool StateEnable
        {
            get { return _stateEnable; }
            set { SetProperty(ref _stateEnable, value); }
        }

        private bool _cityEnable = true;
        public bool cityEnable
        {
            get { return _cityEnable; }
            set { SetProperty(ref _cityEnable, value); }
        }

        private bool _addrEnable = true;
        public bool AddrEnable
        {
            get { return _addrEnable; }
            set { SetProperty(ref _addrEnable, value); }
        }

        private bool _areaEnable = true;
        public bool areaEnable
        {
            get { return _areaEnable; }
            set { SetProperty(ref _areaEnable, value); }
        }

        /// <summary>
        /// Replaced by the CustomerModel navigation parameter. ContactBankDetails writes the
        /// address into it and also expects CustomerDetail to be non-null when it sets
        /// CorrespondenceAddressId.
        /// </summary>
        public CustomerModal objModel = new CustomerModal();

        /// <summary>
        /// Enum value to description for the CorrespondenceAddress enum, kept in the same position
        /// order as CorrespondenceAddr.
        /// </summary>
        private Dictionary<int, string> correspondenceAddress = new Dictionary<int, string>();

        private string _AddressLine2;
        public string AddressLine2
        {
            get { return _AddressLine2; }
            set { SetProperty(ref _AddressLine2, value); }
        }

        private string _PresentAddressLine2;
        public string PresentAddressLine2
        {
            get { return _PresentAddressLine2; }
            set { SetProperty(ref _PresentAddressLine2, value); }
        }

        /// <summary>
        /// Descriptions only, for the state pickers. The pincode lookup matches a server state name
        /// against these strings, ignoring case.
        /// </summary>
        public List<string> States { get; set; }
        public List<string> lstCountry { get; set; }

        private string _title;
        public string Title { get { return this._title; } set { this.SetProperty(ref this._title, value); } }

        /// <summary>
        /// Set to true while the page is not shown; both pincode lookups do nothing while it is
        /// set.
        /// </summary>
        public bool isLeave;

        public List<string> CorrespondenceAddr { get; set; }

        private string _Taluka;
        public string Taluka
        {
            get { return _Taluka; }
            set { SetProperty(ref _Taluka, value); }
        }

        /// <summary>
        /// Post office names for the plain address, rebuilt from dictPostOffices after each pincode
        /// lookup.
        /// </summary>
        private List<string> _PostOffices = new List<string>();
        public List<string> PostOffices
        {
            get { return _PostOffices; }
            set { SetProperty(ref _PostOffices, value); }
        }

        /// <summary>
        /// Maps PostOfficeId to its name. It is cleared and refilled by AddressAreaCitySearch only,
        /// so it is empty until that lookup has succeeded once.
        /// </summary>
        private Dictionary<int, string> dictPostOffices = new Dictionary<int, string>();

        private string _PresentTaluka;
        public string PresentTaluka
        {
            get { return _PresentTaluka; }
            set { SetProperty(ref _PresentTaluka, value); }
        }

        private List<string> _PresentPostOffices = new List<string>();
        public List<string> PresentPostOffices
        {
            get { return _PresentPostOffices; }
            set { SetProperty(ref _PresentPostOffices, value); }
        }

        /// <summary>
        /// The Present-address counterpart of dictPostOffices, filled only by
        /// PresentAddressCitySearch.
        /// </summary>
        private Dictionary<int, string> dictPresentPostOffices = new Dictionary<int, string>();

        /// <summary>
        /// A position in PostOffices, or -1. ContactBankDetails turns -1 into a PostOfficeId of 0.
        /// </summary>
        private int _PostOfficeIndex = -1;
        public int PostOfficeIndex
        {
            get { return _PostOfficeIndex; }
            set { SetProperty(ref _PostOfficeIndex, value); }
        }

        private int _PresentPostOfficeIndex = -1;
        public int PresentPostOfficeIndex
        {
            get { return _PresentPostOfficeIndex; }
            set { SetProperty(ref _PresentPostOfficeIndex, value); }
        }

        private int? PostOfficeId;
        private int? PresentPostOfficeId;

        /// <summary>
        /// The constructor wires each command to its private or async handler.
        /// </summary>
        public ICommand PincodeChanged { get; set; }
        public ICommand PresentPincodeChanged { get; set; }
        public ICommand IsSamePermanentChangedCommand { get; set; }
        public ICommand IsSamePresentChangedCommand { get; set; }
        public ICommand NextContactCommand { get; set; }
        public ICommand TapLogoutCommand { get; set; }
        /// <summary>
        /// The position chosen on a picker page, stored when navigation comes back with a
        /// PickerResult parameter, before a message is sent.
        /// </summary>
        public int pickerResult = -1;
        /// <summary>
        /// Replaced by the Regex navigation parameter and forwarded again on the way out. Its entry
        /// at ElementAt(17) is used as the pattern for both pincodes.
        /// </summary>
        private Dictionary<int, string> lstValidations = new Dictionary<int, string>();
        /// <summary>
        /// Sets up the commands and fills the country, state and correspondence lookups from enum
        /// descriptions before any navigation parameter arrives.
        /// </summary>
        public AddressDetailsPageViewModel(INavigationService navigationService)
        {
            Title = "Create Contact";
            _navigationService = navigationService;
            PincodeChanged = new Command(AddressAreaCitySearch);
            PresentPincodeChanged = new Command(PresentAddressCitySearch);
            IsSamePermanentChangedCommand = new Command(PermanentChangedCommand);
            IsSamePresentChangedCommand = new Command(PresentChangedCommand);
            NextContactCommand = new Command(ContactBankDetails);
            TapLogoutCommand = new Command(LogOut);

            // Each enum loop keys its dictionary by the enum's int value and stores the
            // description text. The list built right after each loop keeps the same position
            // order, and the pickers depend on that order.
            dicCountry = new Dictionary<int, string>();
            foreach (var c in Enum.GetValues(typeof(Countries)))
            {
                    dicCountry.Add((int)c, AppConstants.GetEnumDescription((Enum)c).ToString());
            }
            lstCountry = dicCountry.Select(a => a.Value).ToList();
            foreach (var d in Enum.GetValues(typeof(States)))
            {
                    states.Add((int)d, AppConstants.GetEnumDescription((Enum)d).ToString());
            }
            States = states.Select(a => a.Value).ToList();
            foreach (var d in Enum.GetValues(typeof(CorrespondenceAddress)))
            {
                correspondenceAddress.Add((int)d, AppConstants.GetEnumDescription((Enum)d).ToString());
            }
            CorrespondenceAddr = correspondenceAddress.Select(a => a.Value).ToList();

            // Starts as "on page", so pincode lookups are allowed once the page is shown.
            isLeave = false;
        }

        /// <summary>
        /// Flips IsSamePresent first and then acts on the new value. Turning it on copies every
        /// plain address value into the Present properties, including StateIndex and
        /// PostOfficeIndex as positions. Turning it off blanks the Present text fields and resets
        /// both indexes to -1.
        /// </summary>
        private void PresentChangedCommand(object obj)
        {
            IsSamePresent = !IsSamePresent;
            if (IsSamePresent)
            {
                PresentPinCode = PinCode;
                PresentCity = City;
                PresentAddress = Address;
                PresentArea = Area;
                PresentLandMark = LandMark;
                PresentPoliceStation = PoliceStation;
                PresentStateIndex = StateIndex;
                PresentAddressLine2 = AddressLine2;
                PresentTaluka = Taluka;
                // The post office position is copied as a number only, so it points to the same
                // entry only when PresentPostOffices lists the same offices in the same order as
                // PostOffices.
                PresentPostOfficeIndex = PostOfficeIndex;
            }
            else
            {
                // The chained assignment is evaluated right to left, so every listed text property
                // ends up as an empty string.
                PresentPinCode = PresentCity = PresentAddress = PresentArea = PresentLandMark = PresentPoliceStation = PresentAddressLine2= PresentTaluka  ="";
                PresentStateIndex = -1;
                PresentPostOfficeIndex = -1;
            }
        }
        /// <summary>
        /// The mirror of PresentChangedCommand: it flips IsSamePermanent and then copies the
        /// Present values into the plain properties, or clears them.
        /// </summary>
        void PermanentChangedCommand(object obj)
        {
            IsSamePermanent = !IsSamePermanent;
            if (IsSamePermanent)
            {
                PinCode = PresentPinCode;
                City = PresentCity;
                Address = PresentAddress;
                Area = PresentArea;
                LandMark = PresentLandMark;
                PoliceStation = PresentPoliceStation;
                StateIndex = PresentStateIndex;
                AddressLine2 = PresentAddressLine2;
                Taluka = PresentTaluka;
                PostOfficeIndex = PresentPostOfficeIndex;
            }
            else
            {
                PinCode = City = Address = Area = LandMark = PoliceStation = AddressLine2 = Taluka  ="";
                StateIndex = -1;
                PostOfficeIndex = -1;
            }
        }

        /// <summary>
        /// Marks the page as left, so pincode lookups triggered while it is away are skipped.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            isLeave = true;
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            isLeave = false;
        }

        /// <summary>
        /// isEdit and _editObject come in together under the IsContactEdit and ContactEditModel
        /// keys. GetCountryAddressUDF uses them to prefill the form, and ContactBankDetails uses
        /// them to keep the existing AddressId values.
        /// </summary>
        public bool isEdit;
        public CustomerModal _editObject;
        /// <summary>
        /// Runs on every arrival. Parameters that apply whether or not a picker result is returned
        /// are read first. Without PickerResult, the form is then prefilled and the UDF lookup
        /// starts. With PickerResult, the picker outcome is sent on through MessagingCenter and the
        /// form is left as it is.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            isLeave = false;
            if (parameters.ContainsKey("IsContactEdit"))
            {
                isEdit = (bool)parameters["IsContactEdit"];
                _editObject = parameters["ContactEditModel"] as CustomerModal;
            }
            if (parameters.ContainsKey("ProductTypeId"))
            {
                // The value is converted through ToString and int.Parse, so a boxed int or a
                // numeric string is accepted.
                ProductTypeId = int.Parse(parameters["ProductTypeId"].ToString());
            }
            if (parameters.ContainsKey("LoanSegmentIndex"))
            {
                LoanSegmentIndex = parameters["LoanSegmentIndex"] as string;
            }
            if (parameters.ContainsKey("LoanType"))
            {
                SelectedLoanType = parameters["LoanType"].ToString();
            }
            if (parameters.ContainsKey("LeadStatus"))
            {
                LeadStatusId = (int)parameters["LeadStatus"];
            }
            // A PickerResult parameter means navigation is returning from a picker page, so the
            // current form values must not be overwritten.
            if (!parameters.ContainsKey("PickerResult"))
            {
                if (parameters.ContainsKey("CustomerModel"))
                {
                    objModel = parameters["CustomerModel"] as CustomerModal;
                    try
                    {
                        // Prefills from the shared customer record. Empty plain text fields become
                        // "", but the Present fields further down take their values unchanged.
                        if (AppConstants.customerData != null)
                        {
                            Address = !string.IsNullOrEmpty(AppConstants.customerData.AddressLine1) ? AppConstants.customerData.AddressLine1 : "";
                            AddressLine2 = !string.IsNullOrEmpty(AppConstants.customerData.AddressLine2) ? AppConstants.customerData.AddressLine2 : "";
                            Area = !string.IsNullOrEmpty(AppConstants.customerData.Area) ? AppConstants.customerData.Area : "";
                            PinCode = !string.IsNullOrEmpty(AppConstants.customerData.Postcode) ? AppConstants.customerData.Postcode : "";
                            // IndexOf turns a stored state id into a picker position. For example,
                            // if the stored id is the fourth key in states, the result is 3; an id
                            // not found in states gives -1, which shows no selection.
                            StateIndex = states.Keys.ToList().IndexOf(AppConstants.customerData.StateId);
                            City = !string.IsNullOrEmpty(AppConstants.customerData.Town) ? AppConstants.customerData.Town : "";
                            LandMark = !string.IsNullOrEmpty(AppConstants.customerData.Landmark) ? AppConstants.customerData.Landmark : "";
                            PoliceStation = !string.IsNullOrEmpty(AppConstants.customerData.PoliceStation) ? AppConstants.customerData.PoliceStation : "";
                            Taluka = !string.IsNullOrEmpty(AppConstants.customerData.Taluka) ? AppConstants.customerData.Taluka : "";
                            if (AppConstants.customerData.PostOfficeId.HasValue)
                            {
                                // The position is looked up in dictPostOffices. Because that
                                // dictionary is filled only by a pincode lookup, on a first visit
                                // it is empty and the result is -1.
                                PostOfficeIndex = dictPostOffices.Keys.ToList().IndexOf(AppConstants.customerData.PostOfficeId.Value);
                            }
                            // The stored permanent address goes into the Present properties,
                            // matching how ContactBankDetails writes them back.
                            if (AppConstants.customerData.objPermanentAddress != null)
                            {
                                var pStateId = AppConstants.customerData.objPermanentAddress.StateId;
                                PresentStateIndex = states.Keys.ToList().IndexOf(AppConstants.customerData.objPermanentAddress.StateId);
                                PresentArea = AppConstants.customerData.objPermanentAddress.Area;
                                PresentPinCode = AppConstants.customerData.objPermanentAddress.Postcode;
                                PresentCity = AppConstants.customerData.objPermanentAddress.Town;
                                PresentLandMark = AppConstants.customerData.objPermanentAddress.Landmark;
                                PresentPoliceStation = AppConstants.customerData.objPermanentAddress.PoliceStation;
                                PresentAddress = AppConstants.customerData.objPermanentAddress.AddressLine1;
                                PresentAddressLine2 = AppConstants.customerData.objPermanentAddress.AddressLine2;
                                PresentTaluka = AppConstants.customerData.objPermanentAddress.Taluka;
                                PresentPostOfficeIndex = AppConstants.customerData.objPermanentAddress.PostOfficeId.HasValue ? dictPresentPostOffices.Keys.ToList().IndexOf(AppConstants.customerData.objPermanentAddress.PostOfficeId.Value) : -1;

                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                if (parameters.ContainsKey("LeadId"))
                {
                    LeadId = (int)parameters["LeadId"];
                }
                if (parameters.ContainsKey("scanData"))
                {
                    scanData = parameters["scanData"] as AData;
                }
                if (parameters.ContainsKey("Regex"))
                {
                    lstValidations = parameters["Regex"] as Dictionary<int, string>;
                }
                // Scanned data fills only the Present address and locks the area, city and pincode
                // fields against editing.
                if (scanData != null)
                {

                    PresentArea = scanData.avtc;
                    PresentCity = scanData.adist;
                    PresentPinCode = scanData.apc;
                    areaEnable = false;
                    cityEnable = false;
                    PincodeEnable = false;
                    if (!string.IsNullOrEmpty(scanData.ahouse) || !string.IsNullOrEmpty(scanData.astreet) || !string.IsNullOrEmpty(scanData.aloc))
                    {
                        // The three parts are always joined with ", ", even when one is empty. For
                        // example, house "12", street "" and locality "Main" give "12, , Main".
                        PresentAddress = scanData.ahouse + ", " + scanData.astreet + ", " + scanData.aloc;
                        AddrEnable = false;
                    }
                    else
                    {
                        PresentAddress = "";
                    }
                    // The comparison is case-insensitive and the loop does not stop at a match, so
                    // the last matching state wins. A null astate compares as null and never
                    // matches.
                    for (int i = 0; i < states.Count; i++)
                    {
                        if (scanData.astate?.ToLower() == states.ElementAt(i).Value.ToLower())
                        {
                            PresentStateIndex = i;
                            StateEnable = false;
                        }
                    }
                }
                // This is not awaited, because the method is async void. OnNavigatingTo returns
                // before the server reply arrives, and the form may be filled afterwards.
                GetCountryAddressUDF();
            }
            else
            {
                // Exactly one of the three flags picks the message name. Each of the StatePicker,
                // TownPicker and AreaPicker keys is cast to bool as soon as it is reached in this
                // chain.
                if ((bool)parameters["StatePicker"])
                {
                    pickerResult = (int)parameters["PickerResult"];
                    MessagingCenter.Send(this, "State");
                }
                else if ((bool)parameters["TownPicker"])
                {
                    pickerResult = (int)parameters["PickerResult"];
                    MessagingCenter.Send(this, "Town");
                }
                else if ((bool)parameters["AreaPicker"])
                {
                    pickerResult = (int)parameters["PickerResult"];
                    MessagingCenter.Send(this, "Area");
                }
            }

        }

        #region Async Functions
        /// <summary>
        /// Fetches the country address layout for the organisation. A non-empty list is stored in
        /// AppConstants.lstAddress and announced with the "AddrUDF" message. Otherwise lstAddress
        /// is set to an empty list and, in edit mode, the fixed fields are filled from _editObject.
        /// Any exception is swallowed, so a failed call leaves the form unchanged.
        /// </summary>
        public async void GetCountryAddressUDF()
        {
            string result = null;
            try
            {
                // AppConstants.organisation_id is parsed here, so a non-numeric value throws and
                // ends up in the catch below.
                result = await CRMCalls.GetCountryAddressUDF(int.Parse(AppConstants.organisation_id));
                if (result != null)
                {
                    countryData = JsonConvert.DeserializeObject<List<CountryAddress>>(result);
                    if (countryData != null && countryData.Count > 0)
                    {
                        // The layout list is shared through AppConstants rather than kept only on
                        // this view model.
                        AppConstants.lstAddress = countryData;
                        MessagingCenter.Send(this, "AddrUDF");
                    }
                    else
                    {
                        // An empty list means the fixed address form is used, so it is filled from
                        // the contact being edited.
                        AppConstants.lstAddress = new List<CountryAddress>();
                        if (isEdit && _editObject != null)
                        {
                            Address = _editObject.AddressLine1;
                            AddressLine2 = _editObject.AddressLine2;
                            Area = _editObject.Area;
                            PinCode = _editObject.Postcode;
                            StateIndex = states.Keys.ToList().IndexOf(_editObject.StateId);
                            City = _editObject.Town;
                            LandMark = _editObject.Landmark;
                            PoliceStation = _editObject.PoliceStation;
                            Taluka = _editObject.Taluka;
                            // As in OnNavigatingTo, the post office position is resolved against
                            // whatever dictPostOffices holds at this moment, and it falls back to
                            // -1.
                            PostOfficeIndex = _editObject.PostOfficeId.HasValue ? dictPostOffices.Keys.ToList().IndexOf(_editObject.PostOfficeId.Value) : -1;
                            if (_editObject.objPermanentAddress != null)
                            {
                                PresentStateIndex = states.Keys.ToList().IndexOf(_editObject.objPermanentAddress.StateId);
                                PresentArea = _editObject.objPermanentAddress.Area;
                                PresentPinCode = _editObject.objPermanentAddress.Postcode;
                                PresentCity = _editObject.objPermanentAddress.Town;
                                PresentLandMark = _editObject.objPermanentAddress.Landmark;
                                PresentPoliceStation = _editObject.objPermanentAddress.PoliceStation;
                                PresentAddress = _editObject.objPermanentAddress.AddressLine1;
                                PresentAddressLine2 = _editObject.objPermanentAddress.AddressLine2;
                                PresentTaluka = _editObject.objPermanentAddress.Taluka;
                                PresentPostOfficeIndex = _editObject.objPermanentAddress.PostOfficeId.HasValue ? dictPresentPostOffices.Keys.ToList().IndexOf(_editObject.objPermanentAddress.PostOfficeId.Value) : -1;
                            }
                            // The stored CorrespondenceAddressId value is assigned directly as the
                            // picker position, and -1 is used when there is no CustomerDetail or
                            // no id.
                            CorrespondenceIndex = _editObject.CustomerDetail?.CorrespondenceAddressId.HasValue == true ? _editObject.CustomerDetail.CorrespondenceAddressId.Value : -1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Looks up town, state and taluka for the plain pincode, then loads its post offices. It
        /// runs only for a six-character pincode while the page is shown and no other lookup or
        /// submit holds IsLoading. For example, "56001" (five characters) does nothing.
        /// </summary>
        public async void AddressAreaCitySearch()
        {
            if (!string.IsNullOrEmpty(PinCode) && PinCode.Length == 6 && !isLeave && !IsLoading)
            {
                // IsLoading is shared with PresentAddressCitySearch and ContactBankDetails, so
                // while one of them runs the others return without doing anything.
                IsLoading = true;
                try
                {
                    // Convert.ToInt32 throws for a pincode with non-digits. The catch below
                    // absorbs it, and IsLoading is still cleared afterwards.
                    string result = await CRMCalls.GetAddressByPinCode(Convert.ToInt32(PinCode));
                    if (result != null)
                    {
                        var lstAreas = JsonConvert.DeserializeObject<List<AreaOrganizationDTO>>(result);
                        if (lstAreas != null && lstAreas.Count > 0)
                        {
                            // Only the first returned entry is used for town, state and taluka.
                            City = lstAreas.FirstOrDefault().Town;
                            // The state name is matched against the picker texts ignoring case; a
                            // name that is not found sets StateIndex to -1.
                            StateIndex = States.FindIndex(x => x.Equals(lstAreas.FirstOrDefault().State, StringComparison.OrdinalIgnoreCase));
                            Taluka = lstAreas.FirstOrDefault().AreaName;
                        }
                        else
                        {
                            // The user sees the alert first, and the fields are cleared after it
                            // is dismissed.
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "No address found for given pincode", "Ok");
                            City = "";
                            StateIndex = -1;
                            Taluka = string.Empty;
                        }
                    }

                    // The post office lookup runs whatever the area lookup returned, including a
                    // null reply.
                    var postOfficeResult = await CRMCalls.GetPostofficeByPinCode(Convert.ToInt32(PinCode));
                    if (postOfficeResult != null)
                    {
                        var postOffices = JsonConvert.DeserializeObject<List<PostOffice>>(postOfficeResult);
                        // Dictionary.Add throws on a repeated PostOfficeId. The catch then skips
                        // the rest, and PostOffices keeps its previous list.
                        dictPostOffices.Clear();
                        foreach (var i in postOffices)
                        {
                            dictPostOffices.Add(i.PostOfficeId, i.PostOfficeName);
                        }
                        PostOffices = dictPostOffices.Select(a => a.Value).ToList();
                        // SetProperty raises no change for an equal value. Setting -1 and then
                        // restoring the value forces a notification, so the picker selects again
                        // against the new PostOffices list. This happens only when the two post
                        // office positions are equal.
                        if (PostOfficeIndex == PresentPostOfficeIndex)
                        {
                            PostOfficeIndex = -1;
                            PostOfficeIndex = PresentPostOfficeIndex;
                        }
                    }
                }
                catch (Exception exception)
                {

                }
                // Runs after both the success path and the catch, so the busy flag is always
                // cleared.
                IsLoading = false;
            }
        }
        /// <summary>
        /// The Present-address version of AddressAreaCitySearch, with the same guard and IsLoading
        /// sharing. Here the post office lookup sits inside the area reply check, so a null area
        /// reply also skips post offices.
        /// </summary>
        public async void PresentAddressCitySearch()
        {
            if (!string.IsNullOrEmpty(PresentPinCode) && PresentPinCode.Length == 6 && !isLeave && !IsLoading)
            {
                IsLoading = true;
                try
                {
                    var result = await CRMCalls.GetAddressByPinCode(Convert.ToInt32(PresentPinCode));
                    if (result != null)
                    {
                        var lstAreas = JsonConvert.DeserializeObject<List<AreaOrganizationDTO>>(result);
                        if (lstAreas != null && lstAreas.Count > 0)
                        {
                            PresentCity = lstAreas.FirstOrDefault().Town;
                            PresentStateIndex = States.FindIndex(x => x.Equals(lstAreas.FirstOrDefault().State, StringComparison.OrdinalIgnoreCase));
                            PresentTaluka = lstAreas.FirstOrDefault().AreaName;
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "No address found for given pincode", "Ok");
                            PresentCity = "";
                            PresentStateIndex = -1;
                            PresentTaluka = string.Empty;
                        }

                        // The same pincode is parsed again here for the post office call.
                        var postOfficeResult = await CRMCalls.GetPostofficeByPinCode(Convert.ToInt32(PresentPinCode));
                        if (postOfficeResult != null)
                        {
                            var postOffices = JsonConvert.DeserializeObject<List<PostOffice>>(postOfficeResult);
                            dictPresentPostOffices.Clear();
                            foreach (var i in postOffices)
                            {
                                dictPresentPostOffices.Add(i.PostOfficeId, i.PostOfficeName);
                            }
                            PresentPostOffices = dictPresentPostOffices.Select(a => a.Value).ToList();
                            // The same forced re-notification as in AddressAreaCitySearch: setting
                            // -1 first makes SetProperty raise a change when the value is put
                            // back.
                            if (PresentPostOfficeIndex == PostOfficeIndex)
                            {
                                PresentPostOfficeIndex = -1;
                                PresentPostOfficeIndex = PostOfficeIndex;
                            }
                        }
                    }
                }
                catch(Exception ex)
                {

                }
                IsLoading = false;
            }
        }
        #endregion Async Functions
        /// <summary>
        /// Set from the scanData parameter on a normal arrival and forwarded to the next page. When
        /// it is non-null, the Present fields are prefilled from it.
        /// </summary>
        public AData scanData;
        /// <summary>
        /// Validates the form, writes the two addresses into objModel, copies them into
        /// AppConstants.customerData and navigates to BusinessAddressDetails. It stops at the first
        /// failed check with an alert. Every exit clears IsLoading, including the catch, so the
        /// button works again.
        /// </summary>
        private async void ContactBankDetails()
        {
            try
            {
                // Ignores repeat taps and any tap while a pincode lookup is running.
                if (!IsLoading)
                {
                    IsLoading = true;
                    // A fresh permanent address object is created on each attempt, so nothing from
                    // an earlier attempt is carried over.
                    objModel.objPermanentAddress = new Address();
                    if (!IsAddrUDF)
                    {
                        // The checks run in a fixed order: state, pincode presence, pincode
                        // pattern, city, area and address line for the plain address, then the
                        // same checks for the Present address. Only the first failure is reported.
                        if (StateIndex == -1)
                        {
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please select present address state", "Ok");
                            IsLoading = false;
                            return;
                        }
                        else if (string.IsNullOrEmpty(PinCode))
                        {
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter present address pincode", "Ok");
                            IsLoading = false;
                            return;
                        }
                        else if (!string.IsNullOrEmpty(PinCode) && !Regex.IsMatch(PinCode, lstValidations?.ElementAt(17).Value))
                        {
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter valid present address pincode", "Ok");
                            IsLoading = false;
                            return;
                        }
                        else if (string.IsNullOrEmpty(City))
                        {
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter present address city", "Ok");
                            IsLoading = false;
                            return;
                        }
                        else if (string.IsNullOrEmpty(Area))
                        {
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter present address area", "Ok");
                            IsLoading = false;
                            return;
                        }
                        else if (string.IsNullOrEmpty(Address))
                        {
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter present address", "Ok");
                            IsLoading = false;
                            return;
                        }

                        else if (PresentStateIndex == -1)
                        {
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please select Permanent address state", "Ok");
                            IsLoading = false;
                            return;
                        }
                        else if (string.IsNullOrEmpty(PresentPinCode))
                        {
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Permanent address pincode", "Ok");
                            IsLoading = false;
                            return;
                        }
                        else if (!string.IsNullOrEmpty(PresentPinCode) && !Regex.IsMatch(PresentPinCode, lstValidations?.ElementAt(17).Value))
                        {
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter valid Permanent address pincode", "Ok");
                            IsLoading = false;
                            return;
                        }
                        else if (string.IsNullOrEmpty(PresentCity))
                        {
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Permanent address city", "Ok");
                            IsLoading = false;
                            return;
                        }
                        else if (string.IsNullOrEmpty(PresentArea))
                        {
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Permanent address area", "Ok");
                            IsLoading = false;
                            return;
                        }
                        else if (string.IsNullOrEmpty(PresentAddress))
                        {
                            await Application.Current.MainPage.DisplayAlert(string.Empty, "Please enter Permanent address ", "Ok");
                            IsLoading = false;
                            return;
                        }                        
                    }
                    else
                    {
                        // Country-specific fields are checked only for a new contact and only when
                        // both the layout and the field list are non-empty. In edit mode nothing
                        // here is checked.
                        if (countryData.Count > 0 && lstCountryAddressUDF.Count > 0 && !isEdit)
                        {
                            foreach (var item in lstCountryAddressUDF)
                            {
                                // An entry with IsRequired equal to 0 and no answer stops the
                                // submit with "<label> is mandatory".
                                if (item.IsRequired == 0 && string.IsNullOrEmpty(item.userAns))
                                {
                                    await Application.Current.MainPage.DisplayAlert(string.Empty, item.LabelName + " is mandatory", "Ok");
                                    IsLoading = false;
                                    return;
                                }
                                else if (!string.IsNullOrEmpty(item.userAns) && !string.IsNullOrEmpty((string)item.RegEx))
                                {
                                    if (!Regex.IsMatch(item.userAns, (string)item.RegEx))
                                    {
                                        await Application.Current.MainPage.DisplayAlert(string.Empty, item.LabelName + " not in correct format", "Ok");
                                        IsLoading = false;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    // For a new contact, the country-specific answers are mapped by AddressKey.
                    // Keys 0, 3, 6 and 5 fill the address line, postcode, police station and
                    // landmark on both addresses. Key 7 takes CountryId from countryData, key 4 is
                    // parsed as the state id, key 2 gives the town and key 1 gives the area. In
                    // edit mode objModel keeps its existing address values.
                    if (IsAddrUDF)
                    {
                        if (!isEdit)
                        {
                            objModel.AddressLine1 = objModel.objPermanentAddress.AddressLine1 = lstCountryAddressUDF?.Any(x => x.AddressKey == 0) == true ? lstCountryAddressUDF?.Where(x => x.AddressKey == 0)?.FirstOrDefault().userAns : "";
                            // When no field has key 3, both postcodes are set to "999999".
                            objModel.Postcode = objModel.objPermanentAddress.Postcode = lstCountryAddressUDF?.Any(x => x.AddressKey == 3) == true ? lstCountryAddressUDF?.Where(x => x.AddressKey == 3)?.FirstOrDefault().userAns : "999999";
                            objModel.PoliceStation = objModel.objPermanentAddress.PoliceStation = lstCountryAddressUDF?.Any(x => x.AddressKey == 6) == true ? lstCountryAddressUDF?.Where(x => x.AddressKey == 6)?.FirstOrDefault().userAns : "";
                            objModel.Landmark = objModel.objPermanentAddress.Landmark = lstCountryAddressUDF?.Any(x => x.AddressKey == 5) == true ? lstCountryAddressUDF?.Where(x => x.AddressKey == 5)?.FirstOrDefault().userAns : "";
                            if (lstCountryAddressUDF.Any(x => x.AddressKey == 7))
                            {
                                objModel.CountryId = (int)countryData?.FirstOrDefault()?.CountryId;
                            }
                            if (lstCountryAddressUDF.Any(x => x.AddressKey == 4))
                            {
                                // The answer for key 4 is parsed with int.Parse, so it must be a
                                // numeric state id.
                                objModel.StateId = objModel.objPermanentAddress.StateId = int.Parse(lstCountryAddressUDF?.Where(x => x.AddressKey == 4)?.FirstOrDefault().userAns);
                            }
                            if (lstCountryAddressUDF.Any(x => x.AddressKey == 2))
                            {
                                objModel.Town = objModel.objPermanentAddress.Town = lstCountryAddressUDF?.Where(x => x.AddressKey == 2)?.FirstOrDefault().userAns;
                                // City is updated too, because the copy into
                                // AppConstants.customerData below takes the town from City.
                                City = objModel.Town;
                            }
                            if (lstCountryAddressUDF.Any(x => x.AddressKey == 1))
                            {
                                objModel.Area = objModel.objPermanentAddress.Area = lstCountryAddressUDF?.Where(x => x.AddressKey == 1)?.FirstOrDefault().userAns;
                            }
                        }
                    }
                    else
                    {
                        // In edit mode the existing AddressId values are kept, so the next page
                        // works on the same address records. A missing permanent address id
                        // becomes 0, as for a new contact.
                        if (isEdit && _editObject != null)
                        {
                            objModel.AddressId = _editObject.AddressId;
                            objModel.objPermanentAddress.AddressId = _editObject.objPermanentAddress?.AddressId ?? 0;
                        }
                        else 
                        {
                            objModel.AddressId = 0;
                            objModel.objPermanentAddress.AddressId = 0;
                        }
                        objModel.AddressLine1 = Address;
                        objModel.AddressLine2 = AddressLine2;
                        objModel.Area = Area;
                        objModel.Postcode = PinCode;
                        // This is safe from -1 only because the validation above has already
                        // rejected StateIndex -1.
                        objModel.StateId = states.ElementAt(StateIndex).Key;
                        objModel.Town = City;
                        objModel.Landmark = LandMark;
                        objModel.PoliceStation = PoliceStation;
                        objModel.Taluka = Taluka;
                        // No selected post office is stored as id 0; otherwise the position is
                        // turned into a PostOfficeId through dictPostOffices.
                        objModel.PostOfficeId = PostOfficeIndex == -1 ? 0 : dictPostOffices.ElementAt(PostOfficeIndex).Key;
                        objModel.objPermanentAddress.StateId = states.ElementAt(PresentStateIndex).Key;
                        objModel.objPermanentAddress.Area = PresentArea;
                        objModel.objPermanentAddress.Postcode = PresentPinCode;
                        objModel.objPermanentAddress.Town = PresentCity;
                        objModel.objPermanentAddress.Landmark = PresentLandMark;
                        objModel.objPermanentAddress.PoliceStation = PresentPoliceStation;
                        objModel.objPermanentAddress.AddressLine1 = PresentAddress;
                        objModel.objPermanentAddress.AddressLine2 = PresentAddressLine2;
                        objModel.objPermanentAddress.Taluka = PresentTaluka;
                        objModel.objPermanentAddress.PostOfficeId = PresentPostOfficeIndex == -1 ? 0 : dictPresentPostOffices.ElementAt(PresentPostOfficeIndex).Key;
                    }
                    // A correspondence position of -1 becomes null; any other position is turned
                    // into the enum value through correspondenceAddress.
                    objModel.CustomerDetail.CorrespondenceAddressId = CorrespondenceIndex == -1 ? (int?)null : correspondenceAddress.ElementAt(CorrespondenceIndex).Key;

                    // Every value read in OnNavigatingTo is passed on to the next page, along with
                    // the updated objModel.
                    NavigationParameters navigationParams = new NavigationParameters();
                    navigationParams.Add("CustomerModel", objModel);
                    navigationParams.Add("LeadId", LeadId);
                    navigationParams.Add("LoanSegmentIndex", LoanSegmentIndex);
                    navigationParams.Add("scanData", scanData);
                    navigationParams.Add("IsContactEdit", isEdit);
                    navigationParams.Add("ContactEditModel", _editObject);
                    navigationParams.Add("ProductTypeId", ProductTypeId);
                    navigationParams.Add("LoanType", SelectedLoanType);
                    navigationParams.Add("LeadStatus", LeadStatusId);

                    // The shared customer record is updated so that a later visit to this page can
                    // prefill from it in OnNavigatingTo.
                    AppConstants.customerData.AddressId = objModel.AddressId;
                    AppConstants.customerData.AddressLine1 = objModel.AddressLine1;
                    AppConstants.customerData.AddressLine2 = objModel.AddressLine2;
                    AppConstants.customerData.Area = objModel.Area;
                    AppConstants.customerData.Postcode = objModel.Postcode;
                    AppConstants.customerData.StateId = objModel.StateId;
                    // objModel.Town is assigned City again here, so the navigated model and the
                    // shared record both carry City.
                    AppConstants.customerData.Town = objModel.Town = City;
                    AppConstants.customerData.Landmark = objModel.Landmark;
                    AppConstants.customerData.PoliceStation = objModel.PoliceStation;
                    AppConstants.customerData.Taluka = objModel.Taluka;
                    AppConstants.customerData.PostOfficeId = objModel.PostOfficeId;
                    AppConstants.customerData.objPermanentAddress = objModel.objPermanentAddress;
                    AppConstants.customerData.CustomerDetail.CorrespondenceAddressId = objModel.CustomerDetail.CorrespondenceAddressId;

                    navigationParams.Add("Regex", lstValidations);
                    // IsLoading is cleared only after the navigation call completes.
                    await _navigationService.NavigateAsync("BusinessAddressDetails", navigationParams);
                    IsLoading = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception, from parsing, a lookup or navigation, only clears the busy flag.
                // No message is shown.
                IsLoading = false;
            }
        }       
        /// <summary>
        /// Asks for confirmation, and only on "Yes" navigates to the login page.
        /// </summary>
        private async void LogOut()
        {
            var confirmLogout = await Application.Current.MainPage.DisplayAlert(string.Empty, "Are you sure you want to logout?", "Yes", "No");
            if (confirmLogout)
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }

        }
    }
}
