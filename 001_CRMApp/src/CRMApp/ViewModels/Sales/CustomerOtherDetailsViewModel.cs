/*
 * View model for the contact-creation step that collects residence, stay duration, utility and
 * demat account numbers, licence and passport dates, area type and market value. The constructor
 * fills the residence and area pickers from enums and checks the organisation's UDF list to decide
 * whether market value is shown. OnNavigatingTo fills the fields from an incoming customer model
 * or edit model and rebuilds the KYC document list from the login model. MoveToDocs validates the
 * fields in a fixed order, writes them into both objModel and the shared
 * AppConstants.customerData, then navigates to KYCUploadDocuments with the same context keys it
 * received. Picker positions are turned into enum keys and back through the residenceTypes and
 * areaTypes dictionaries.
 */
using CRMApp.Models.CRM;
using CRMApp.UtilityComponents;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using CRMApp.Models;
using Xamarin.Forms;
namespace CRMApp.ViewModels
{
    public class CustomerOtherDetailsViewModel : Prism.Mvvm.BindableBase, INavigationAware
    {
        /// <summary>
        /// Read from the "LoanType" parameter and sent on unchanged under the same key.
        /// </summary>
        private string SelectedLoanType = "";
        /// <summary>
        /// Stays -1 until a "LeadStatus" parameter arrives, and is forwarded under that key.
        /// </summary>
        private int LeadStatusId = -1;
        /// <summary>
        /// -1 means no residence type is picked, and MoveToDocs stops with an alert in that state.
        /// </summary>
        private int _residenceTypeIndex = -1;
        /// <summary>
        /// Maps each ResidentType int value to its description. ResidenceTypeSource is built by
        /// enumerating this dictionary, so a picker position is converted to a key with ElementAt
        /// and back with Keys.IndexOf.
        /// </summary>
        Dictionary<int, string> residenceTypes = new Dictionary<int, string>();
        Dictionary<int, string> areaTypes = new Dictionary<int, string>();
        private int LeadId;
        /// <summary>
        /// Replaced by the "CustomerModel" parameter, filled by MoveToDocs and passed to the next
        /// page.
        /// </summary>
        public CustomerModal objModel = new CustomerModal();
        /// <summary>
        /// Cleared and rebuilt on every OnNavigatingTo, then passed on as "DocsUpload".
        /// </summary>
        private List<UploadDocument> lstDocs = new List<UploadDocument>();
        private string LoanSegmentIndex;
        private int ProductTypeId;
        /// <summary>
        /// Null means no duration entered. ByBirth fills it with a count of months.
        /// </summary>
        private int? _stay;
        private string _ownerName;
        private string _electricity;
        private string _gas;
        private string _dth;
        private string _dematId;
        private string _demat;


        private string _driving;
        private string _licenseExpiry;
        private string _passportIssue;
        private string _passportExpiry;

        public List<string> _residenceTypeSource;
        public List<string> _areaTypeSource;
        private string _title;
        private string _isDocus = "Next";
        private string _additionalInfo;
        private bool _isLoading, _isRent, _isByBirth;
        /// <summary>
        /// Saved only when IsRent is true; otherwise MoveToDocs stores null.
        /// </summary>
        private float _rentPerMonth;
        /// <summary>
        /// -1 means no area picked, and MoveToDocs stops with an alert in that state.
        /// </summary>
        private int _areaTypeIndex = -1;
        private INavigationService _navigationService { get; set; }
        public int? Stay
        {
            get { return _stay; }
            set { SetProperty(ref _stay, value); }

        }
        public string OwnerName
        {
            get { return _ownerName; }
            set { SetProperty(ref _ownerName, value); }

        }
        public string Electricity
        {
            get { return _electricity; }
            set { SetProperty(ref _electricity, value); }

        }
        public string GAS
        {
            get { return _gas; }
            set { SetProperty(ref _gas, value); }

        }
        public string DTH
        {
            get { return _dth; }
            set { SetProperty(ref _dth, value); }

        }
        public string DematId
        {
            get { return _dematId; }
            set { SetProperty(ref _dematId, value); }

        }
        public string Demat
        {
            get { return _demat; }
            set { SetProperty(ref _demat, value); }

        }
        public string Driving
        {
            get { return _driving; }
            set { SetProperty(ref _driving, value); }

        }
        public string LicenseExpiry
        {
            get { return _licenseExpiry; }
            set { SetProperty(ref _licenseExpiry, value); }

        }
        public string PassportIssue
        {
            get { return _passportIssue; }
            set { SetProperty(ref _passportIssue, value); }

        }
        public string PassportExpiry
        {
            get { return _passportExpiry; }
            set { SetProperty(ref _passportExpiry, value); }

        }


        public int ResidenceTypeIndex
        {
            get { return _residenceTypeIndex; }
            set { SetProperty(ref _residenceTypeIndex, value); }
        }
        public List<string> ResidenceTypeSource
        {
            get { return _residenceTypeSource; }
            set { SetProperty(ref _residenceTypeSource, value); }
        }
        public List<string> AreaTypeSource
        {
            get { return _areaTypeSource; }
            set { SetProperty(ref _areaTypeSource, value); }
        }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }

        }
        public string AdditionalInfo
        {
            get { return _additionalInfo; }
            set { SetProperty(ref _additionalInfo, value); }

        }
        public string IsDocus
        {
            get { return _isDocus; }
            set { SetProperty(ref _isDocus, value); }

        }
        public bool IsLoading { get { return _isLoading; } set { SetProperty(ref _isLoading, value); } }
        public bool IsRent { get { return _isRent; } set { SetProperty(ref _isRent, value); } }
        public bool IsByBirth { get { return _isByBirth; } set { SetProperty(ref _isByBirth, value); } }
        public float RentPerMonth { get { return _rentPerMonth; } set { SetProperty(ref _rentPerMonth, value); } }
        public int AreaTypeIndex
        {
            get { return _areaTypeIndex; }
            set { SetProperty(ref _areaTypeIndex, value); }
        }
        public ICommand TapLogoutCommand { get; set; }
        public ICommand NextDocumentsCommand { get; set; }

        public ICommand ResidencyChanged { get; set; }
        public ICommand IsByBirthCommand { get; set; }
        public ICommand StayDurationChanged { get; set; }
        public ICommand GetMarketValueText { get; set; }
        /// <summary>
        /// Wires each command to its handler, then builds both picker sources from their enums.
        /// GetOrgUDF runs last to set market value visibility.
        /// </summary>
        public CustomerOtherDetailsViewModel(INavigationService navigationService)
        {
            Title = "Create Contact";
            IsDocus = "Next";
            _navigationService = navigationService;
            NextDocumentsCommand = new Command(MoveToDocs);
            TapLogoutCommand = new Command(LogOut);
            ResidencyChanged = new Command(Residency);
            IsByBirthCommand = new Command(ByBirth);
            StayDurationChanged = new Command(AddInfoVisibility);
            GetMarketValueText = new Command(GetMarketValue);
            foreach (var a in Enum.GetValues(typeof(ResidentType)))
            {
                // Dictionary.Add throws if two enum members share an int value. The description
                // text becomes the picker label and the int value becomes the key.
                residenceTypes.Add((int)a, AppConstants.GetEnumDescription((Enum)a).ToString());
            }

            ResidenceTypeSource = residenceTypes.Select(a => a.Value).ToList();
            foreach (var a in Enum.GetValues(typeof(AreaType)))
            {
                areaTypes.Add((int)a, AppConstants.GetEnumDescription((Enum)a).ToString());

            }
            AreaTypeSource = areaTypes.Select(a => a.Value).ToList();
            GetOrgUDF();
        }

        private bool _IsAddInfoVisible;
        public bool IsAddInfoVisible
        {
            get { return _IsAddInfoVisible; }
            set { SetProperty(ref _IsAddInfoVisible, value); }
        }
        /// <summary>
        /// The lifted comparison is false when Stay is null, so an empty duration hides the field.
        /// For example, Stay 2 shows it and Stay 3 hides it.
        /// </summary>
        private void AddInfoVisibility()
        {
            if (Stay < 3)
            {
                IsAddInfoVisible = true;
            }
            else
            {
                IsAddInfoVisible = false;

            }
        }
        /// <summary>
        /// Toggles the by-birth flag. When the flag turns on, Stay becomes the months from DOB to
        /// now, ignoring the day. Example: DOB 03/15/1990 in June 2024 gives (2024-1990)*12 + (6-3)
        /// = 411. Turning the flag off clears Stay.
        /// </summary>
        private void ByBirth(object obj)
        {
            IsByBirth = !IsByBirth;
            if (IsByBirth)
            {
                // Invariant culture fixes the MM/dd/yyyy layout, so split index 0 is the month and
                // index 2 is the year.
                var strDate = objModel.DOB.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                var date = strDate.Split('/');
                var month = date[1];
                int month2 = Int32.Parse(date[0]);
                int year = Int32.Parse(date[2]);
                int totalMonths = (DateTime.Now.Year - year) * 12 + (DateTime.Now.Month - month2);
                Stay = totalMonths;
            }
            else
            {
                Stay = null;
            }
        }
        /// <summary>
        /// Picker position 1 is treated as the rented option. Any other position, including -1,
        /// clears IsRent. MoveToDocs also requires OwnerName for position 1.
        /// </summary>
        private void Residency(object obj)
        {
            if (ResidenceTypeIndex != -1)
            {

                if (ResidenceTypeIndex == 1)
                {
                    IsRent = true;
                }
                else
                {
                    IsRent = false;
                }
            }
            else
            {
                IsRent = false;

            }
        }
        /// <summary>
        /// Runs when the Next command fires. The IsLoading check ignores repeat taps while a
        /// submission is in flight. The checks run in order and only the first failure shows an
        /// alert. The optional dates are checked against AppUtils.RegexValidators.DateOfBirth only
        /// when non-empty.
        /// </summary>
        private async void MoveToDocs()
        {
            try
            {
                if (!IsLoading)
                {
                    if (ResidenceTypeIndex == -1)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "Please Select Residence Type", "Ok");

                    }
                    else if (Stay == null || Stay == 0)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "Please Enter Duration Of Stay", "Ok");
                    }
                    else if (!string.IsNullOrEmpty(Driving) && !Regex.IsMatch(Driving, AppUtils.RegexValidators.DateOfBirth))
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "Invalid Driving date Format", "Ok");
                    }
                    else if (!string.IsNullOrEmpty(LicenseExpiry) && !Regex.IsMatch(LicenseExpiry, AppUtils.RegexValidators.DateOfBirth))
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "Invalid License Expiry date Format", "Ok");
                    }
                    else if (!string.IsNullOrEmpty(PassportIssue) && !Regex.IsMatch(PassportIssue, AppUtils.RegexValidators.DateOfBirth))
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "Invalid Passport Issue date Format", "Ok");
                    }
                    else if (!string.IsNullOrEmpty(PassportExpiry) && !Regex.IsMatch(PassportExpiry, AppUtils.RegexValidators.DateOfBirth))
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "Invalid Passport Expiry date Format", "Ok");
                    }
                    else if (AreaTypeIndex == -1)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "Please select Area Type", "Ok");

                    }
                    else
                    {
                        // Set only after every check passes, so a rejected tap leaves the command
                        // usable.
                        IsLoading = true;

                        // ElementAt turns the picker position into the ResidentType key, for
                        // example position 1 into the second key. Both the local model and the
                        // shared customer data get the same value.
                        AppConstants.customerData.ResidentTypeId = objModel.ResidentTypeId = ResidenceTypeIndex == -1 ? null as int? : residenceTypes.ElementAt(ResidenceTypeIndex).Key;
                        AppConstants.customerData.StayDuration = objModel.StayDuration = Stay == null ? null as int? : Stay;
                        AppConstants.customerData.OwnerName = objModel.OwnerName = OwnerName;
                        AppConstants.customerData.ElectricityAccountNo = objModel.ElectricityAccountNo = Electricity;
                        AppConstants.customerData.GASAccountNo = objModel.GASAccountNo = GAS;
                        AppConstants.customerData.DTHAccountNo = objModel.DTHAccountNo = DTH;
                        // Copied whether or not IsMarketValueVisible is true.
                        AppConstants.customerData.CustomerDetail.CustMarketvalUDF = objModel.CustomerDetail.CustMarketvalUDF = MarketValue;
                        if (!string.IsNullOrEmpty(Driving))
                        {
                            // Convert.ToDateTime parses with the current culture and throws on
                            // text it can't read. Any throw is caught below, which resets
                            // IsLoading.
                            objModel.CustomerDetail.DrivingLicenseIssueDate = Convert.ToDateTime(Driving);

                        }
                        else
                        {
                            objModel.CustomerDetail.DrivingLicenseIssueDate = null;
                        }
                        if (!string.IsNullOrEmpty(LicenseExpiry))
                        {
                            objModel.CustomerDetail.DrivingLicenseExpiryDate = Convert.ToDateTime(LicenseExpiry);

                        }
                        else
                        {
                            objModel.CustomerDetail.DrivingLicenseExpiryDate = null;
                        }
                        if (!string.IsNullOrEmpty(PassportIssue))
                        {
                            objModel.CustomerDetail.PassportIssueDate = Convert.ToDateTime(PassportIssue);

                        }
                        else
                        {
                            objModel.CustomerDetail.PassportIssueDate = null;
                        }
                        if (!string.IsNullOrEmpty(PassportExpiry))
                        {
                            objModel.CustomerDetail.PassportExpiryDate = Convert.ToDateTime(PassportExpiry);

                        }
                        else
                        {
                            objModel.CustomerDetail.PassportExpiryDate = null;
                        }
                        // This check comes after the fields above have been written to objModel
                        // and customerData. A rejected attempt therefore keeps those values, and
                        // IsLoading is reset so the user can retry.
                        if (ResidenceTypeIndex == 1 && string.IsNullOrEmpty(OwnerName))
                        {
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "Please select OwnerName", "Ok");
                            IsLoading = false;
                        }
                        else
                        {
                            AppConstants.customerData.CustomerDetail.DematAccountNumber = objModel.CustomerDetail.DematAccountNumber = Demat;
                            AppConstants.customerData.CustomerDetail.DematId = objModel.CustomerDetail.DematId = DematId;
                            AppConstants.customerData.AdditionalInfo = objModel.AdditionalInfo = AdditionalInfo;
                            // Rent is stored only for the rented option; otherwise it is null.
                            AppConstants.customerData.RentPerMonth = objModel.RentPerMonth = IsRent ? RentPerMonth as float? : null;
                            // AreaTypeIndex is known not to be -1 here because of the earlier
                            // check, so ElementAt gets a valid position.
                            AppConstants.customerData.CustomerArea = objModel.CustomerArea = areaTypes.ElementAt(AreaTypeIndex).Key;
                            // Most keys match those read in OnNavigatingTo, so lead, loan,
                            // product, status and edit context pass forward together.
                            var p = new NavigationParameters();
                            p.Add("CustomerModel", objModel);
                            p.Add("DocsUpload", lstDocs);
                            p.Add("LeadId", LeadId);
                            p.Add("LoanSegmentIndex", LoanSegmentIndex);
                            p.Add("IsContactEdit", edit);
                            p.Add("ContactEditModel", _editCus);
                            p.Add("ProductTypeId", ProductTypeId);
                            p.Add("LoanType", SelectedLoanType);
                            p.Add("LeadStatus", LeadStatusId);
                            await _navigationService.NavigateAsync("KYCUploadDocuments", p);
                            // Reset only after NavigateAsync completes.
                            IsLoading = false;
                        }
                    }
                }


            }
            catch (Exception)
            {
                // Any exception ends the submission silently, and clearing IsLoading lets the
                // command run again.
                IsLoading = false;
            }

        }
        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {

        }
        bool edit;
        private CustomerModal _editCus;
        /// <summary>
        /// Runs before the page appears. A "CustomerModel" parameter fills the fields only when
        /// AppConstants.customerData is not null. An edit model, if present, then overwrites those
        /// fields. ProductTypeId, LoanType and the edit flag are read even when the parameters are
        /// empty.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                if (parameters.ContainsKey("LeadStatus"))
                {
                    // A direct cast, so a non-int value here throws and this method doesn't catch
                    // it.
                    LeadStatusId = (int)parameters["LeadStatus"];
                }
                if (parameters.ContainsKey("LoanSegmentIndex"))
                {
                    LoanSegmentIndex = parameters["LoanSegmentIndex"] as string; ;
                }
                if (parameters.ContainsKey("CustomerModel"))
                {
                    objModel = parameters["CustomerModel"] as CustomerModal;
                    if (AppConstants.customerData != null)
                    {
                        // IndexOf returns -1 when the stored id isn't among the enum keys, which
                        // shows as no selection.
                        ResidenceTypeIndex = objModel.ResidentTypeId == null ? -1 : residenceTypes.Keys.ToList().IndexOf((int)objModel.ResidentTypeId);
                        Stay = objModel.StayDuration == null ? null as int? : objModel.StayDuration;
                        OwnerName = objModel.OwnerName;
                        Electricity = objModel.ElectricityAccountNo;
                        GAS = objModel.GASAccountNo;
                        DTH = objModel.DTHAccountNo;
                        // Dates are shown as dd-MM-yyyy, or empty when absent. MoveToDocs checks
                        // these strings against the date regex and parses them back with
                        // Convert.ToDateTime.
                        Driving = objModel.CustomerDetail.DrivingLicenseIssueDate == null ? "" : objModel.CustomerDetail.DrivingLicenseIssueDate?.ToString("dd-MM-yyyy");
                        LicenseExpiry = objModel.CustomerDetail.DrivingLicenseExpiryDate == null ? "" : objModel.CustomerDetail.DrivingLicenseExpiryDate?.ToString("dd-MM-yyyy");
                        PassportIssue = objModel.CustomerDetail.PassportIssueDate == null ? "" : objModel.CustomerDetail.PassportIssueDate?.ToString("dd-MM-yyyy");
                        PassportExpiry = objModel.CustomerDetail.PassportExpiryDate == null ? "" : objModel.CustomerDetail.PassportExpiryDate?.ToString("dd-MM-yyyy");
                        Demat = objModel.CustomerDetail.DematAccountNumber;
                        DematId = objModel.CustomerDetail.DematId;
                        AdditionalInfo = objModel.AdditionalInfo;
                        // A null rent becomes 0 for display. MoveToDocs stores it only when IsRent
                        // is true.
                        RentPerMonth = objModel.RentPerMonth == null ? 0 : (float)objModel.RentPerMonth;
                        // Casting a null CustomerArea to int throws.
                        AreaTypeIndex = areaTypes.Keys.ToList().IndexOf((int)objModel.CustomerArea);
                        MarketValue = objModel.CustomerDetail.CustMarketvalUDF;
                    }
                }
                if (parameters.ContainsKey("LeadId"))
                    LeadId = (int)parameters["LeadId"];
            }
            if (parameters.ContainsKey("ProductTypeId"))
            {
                // Going through ToString accepts either an int or a numeric string. Anything else
                // makes int.Parse throw outside any catch.
                ProductTypeId = int.Parse(parameters["ProductTypeId"].ToString());

            }

            if (parameters.ContainsKey("LoanType"))
            {
                SelectedLoanType = parameters["LoanType"].ToString();
            }

            if (parameters.ContainsKey("IsContactEdit"))
            {
                edit = (bool)parameters["IsContactEdit"];
                // The as-cast yields null for a missing model of another type, and then no fields
                // are filled.
                _editCus = parameters["ContactEditModel"] as CustomerModal;
                if (_editCus != null)
                {
                    // This branch uses the stored id directly as the picker position, while the
                    // CustomerModel branch converts it with IndexOf. The two agree only when the
                    // enum values run 0, 1, 2 in declaration order.
                    ResidenceTypeIndex = _editCus.ResidentTypeId == null ? -1 : (int)_editCus.ResidentTypeId;
                    Stay = _editCus.StayDuration == null ? null as int? : _editCus.StayDuration;
                    OwnerName = _editCus.OwnerName;
                    Electricity = _editCus.ElectricityAccountNo;
                    GAS = _editCus.GASAccountNo;
                    DTH = _editCus.DTHAccountNo;
                    Driving = _editCus.CustomerDetail.DrivingLicenseIssueDate == null ? "" : _editCus.CustomerDetail.DrivingLicenseIssueDate?.ToString("dd-MM-yyyy");
                    LicenseExpiry = _editCus.CustomerDetail.DrivingLicenseExpiryDate == null ? "" : _editCus.CustomerDetail.DrivingLicenseExpiryDate?.ToString("dd-MM-yyyy");
                    PassportIssue = _editCus.CustomerDetail.PassportIssueDate == null ? "" : _editCus.CustomerDetail.PassportIssueDate?.ToString("dd-MM-yyyy");
                    PassportExpiry = _editCus.CustomerDetail.PassportExpiryDate == null ? "" : _editCus.CustomerDetail.PassportExpiryDate?.ToString("dd-MM-yyyy");
                    Demat = _editCus.CustomerDetail.DematAccountNumber;
                    DematId = _editCus.CustomerDetail.DematId;
                    AdditionalInfo = _editCus.AdditionalInfo;
                    RentPerMonth = _editCus.RentPerMonth == null ? 0 : (float)_editCus.RentPerMonth;
                    AreaTypeIndex = areaTypes.Keys.ToList().IndexOf((int)_editCus.CustomerArea);
                    MarketValue = _editCus.CustomerDetail.CustMarketvalUDF;
                }
            }
            try
            {
                // Adds one UploadDocument per comma-separated id in KYCIndividualDocs. If that
                // string is null, foreach over the null Split result throws and the list stays
                // empty. A non-numeric id stops the loop with a partial list.
                lstDocs.Clear();
                foreach (var item in AppConstants.loginModel.KYCIndividualDocs?.Split(','))
                {
                    // The file name is the type's description with spaces turned into underscores
                    // plus ".jpg". For example, "Id Proof" becomes "Id_Proof.jpg".
                    lstDocs.Add(new UploadDocument
                    {
                        DocumentTypeId = Int32.Parse(item),
                        EntityTypeId = EvtatoEntities.Customer,
                        UploadDate = DateTime.Now.Date,
                        FromBulkAssets = true,
                        DocumentName = AppConstants.GetEnumDescription((UploadDocumentTypes)Int32.Parse(item)).Replace(" ", "_") + ".jpg"
                    });
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Asks for confirmation, then navigates by an absolute URI. Prism then replaces the
        /// navigation stack with the login page.
        /// </summary>
        private async void LogOut()
        {
            var action = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
            if (action)
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }
        private int? _MarketValue;
        private bool _IsMarketValueVisible;

        /// <summary>
        /// Holds the value behind the market value field. GetMarketValue reads it for display in
        /// words, and MoveToDocs copies it into CustMarketvalUDF.
        /// </summary>
        public int? MarketValue
        {
            get { return _MarketValue; }
            set { SetProperty(ref _MarketValue, value); }
        }
        public bool IsMarketValueVisible
        {
            get { return _IsMarketValueVisible; }
            set { SetProperty(ref _IsMarketValueVisible, value); }
        }
        /// <summary>
        /// Shows the market value field only when some organisation UDF is named CustMarketvalUDF.
        /// A null or empty list leaves visibility unchanged. Any exception, such as an entry with a
        /// null UDF, is swallowed. With no awaits, it runs synchronously inside the constructor.
        /// </summary>
        private async void GetOrgUDF()
        {
            try
            {
                if (AppConstants.OrgUdf != null)
                {
                    if (AppConstants.OrgUdf.Count > 0)
                    {
                        if (AppConstants.OrgUdf.Any(a => a.UDF.Name == "CustMarketvalUDF"))
                        {
                            IsMarketValueVisible = true;
                        }
                        else
                        {
                            IsMarketValueVisible = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// Shows the current market value spelled out in words through
        /// GetNumberFromWords.NumberToWords. Nothing happens when the value is null. Formatting the
        /// int as a string and parsing it back gives the same number, and any exception from the
        /// conversion or alert is swallowed.
        /// </summary>
        private async void GetMarketValue()
        {
            try
            {
                var md = MarketValue.HasValue ? MarketValue.Value.ToString() : string.Empty;
                if (!string.IsNullOrEmpty(md))
                {
                    var mV = GetNumberFromWords.NumberToWords(int.Parse(md));
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", mV, "ok");
                }
            }
            catch (Exception e)
            {

            }
        }
    }
}
