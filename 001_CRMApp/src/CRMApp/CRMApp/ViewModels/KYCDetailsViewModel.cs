/*
 * Backs the identity-document (KYC) step of creating or editing a contact. OnNavigatingTo loads
 * the document numbers the page binds to from navigation parameters and shared AppConstants state.
 * The next command validates them and moves on to CustomerOtherDetails. ValidatePanNumber,
 * ValidateAadhaar and ValidateVoter look up existing customers through
 * CRMCalls.GetCustomerByIdentifier and record what they find in the DuplicatePan, DuplicateAadhaar
 * and DuplicateVoter flags, and MoveToOthers will not proceed while any flag is set. IsLoading is
 * both the busy indicator and a guard against starting a second lookup or submission while one
 * runs. Values that pass validation are written to the outgoing model and to
 * AppConstants.customerData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using CRMApp.Views;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Prism;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    /// <summary>
    /// Incoming data is read only in OnNavigatingTo, which runs before the page appears.
    /// OnNavigatedFrom and OnNavigatedTo do nothing.
    /// </summary>
    public class KYCDetailsViewModel : Prism.Mvvm.BindableBase, INavigationAware
    {
        INavigationService _navigationService { get; set; }
        /// <summary>
        /// Holds the customer being built across the creation pages. OnNavigatingTo replaces it
        /// with the "CustomerModel" parameter when one is passed. MoveToOthers then stamps the KYC
        /// fields onto it and hands it to the next page. Because the parameter is read with "as", a
        /// value of another type leaves this null.
        /// </summary>
        public CustomerModal objModel = new CustomerModal();

        #region Properties

        #region AddharUDF
        /// <summary>
        /// OnNavigatingTo fills this with the organisation UDFs named AadarCard, VoterId or PANCard
        /// and clears their answers, so each visit starts with empty inputs.
        /// </summary>
        public List<OrganizationUDF> lstAadharUDF = new List<OrganizationUDF>();
        /// <summary>
        /// MoveToOthers validates and reads the user's answers from this list, matching entries by
        /// UDF.Name. In this class it starts empty and is not filled anywhere.
        /// </summary>
        public List<OrganizationUDF> lstAnsAadharUDF = new List<OrganizationUDF>();
        /// <summary>
        /// Assigned the AppConstants.lstAddress list by reference, so changes made through either
        /// name affect the same list.
        /// </summary>
        public List<CountryAddress> lstAddr = new List<CountryAddress>();

        #endregion

        string _passport;
        public string Passport
        {
            get => _passport;
            set => SetProperty(ref _passport, value);
        }

        string _pANNo;
        public string PANNo
        {
            get => _pANNo;
            set => SetProperty(ref _pANNo, value);
        }



        string _aadharcard;
        public string Aadharcard
        {
            get => _aadharcard;
            set => SetProperty(ref _aadharcard, value);
        }

        string _voterId;
        public string VoterId
        {
            get => _voterId;
            set => SetProperty(ref _voterId, value);
        }

        string _rationCard;
        public string RationCard
        {
            get => _rationCard;
            set => SetProperty(ref _rationCard, value);
        }

        string _drivingLicense;
        public string DrivingLicense
        {
            get => _drivingLicense;
            set => SetProperty(ref _drivingLicense, value);
        }

        string _others;
        public string Others
        {
            get => _others;
            set => SetProperty(ref _others, value);
        }

        string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        /// <summary>
        /// Navigation context that this page does not use itself. It is read in OnNavigatingTo and
        /// passed through unchanged to CustomerOtherDetails. LeadStatusId stays -1 when no
        /// "LeadStatus" parameter arrives.
        /// </summary>
        string SelectedLoanType = "";
        int LeadId;
        string LoanSegmentIndex;
        int ProductTypeId;
        int LeadStatusId = -1;

        /// <summary>
        /// Validation patterns supplied by the previous page under "Regex". MoveToOthers reads them
        /// by position in enumeration order through ElementAt, not by key.
        /// </summary>
        Dictionary<int, string> lstValidations = new Dictionary<int, string>();

        #endregion

        public ICommand NextOtherDtlsCommand { get; set; }
        /// <summary>
        /// Set by the duplicate-lookup methods and read as gates by MoveToOthers. A true value
        /// blocks navigation until a later lookup or an emptied field resets it.
        /// </summary>
        public bool DuplicateAadhaar = false;
        public bool DuplicateVoter = false;
        public ICommand TapLogoutCommand { get; set; }

        #region Contact Edit
        string _AadhaarNo;
        public string AadhaarNo
        {
            get => _AadhaarNo;
            set => SetProperty(ref _AadhaarNo, value);
        }

        /// <summary>
        /// Default captions for the bound labels. Nothing in this class changes them, so they keep
        /// these values unless set from outside.
        /// </summary>
        private string _PassportLabel = "Passport";

        public string PassportLabel
        {
            get { return _PassportLabel; }
            set { SetProperty(ref _PassportLabel, value); }
        }
        private string _PANNoLabel = "Pan No";

        public string PANNoLabel
        {
            get { return _PANNoLabel; }
            set { SetProperty(ref _PANNoLabel, value); }
        }
        private string _RationCardLabel = "Ration Card";

        public string RationCardLabel
        {
            get { return _RationCardLabel; }
            set { SetProperty(ref _RationCardLabel, value); }
        }
        private string _DrivingLicenseLabel = "Driving License";

        public string DrivingLicenseLabel
        {
            get { return _DrivingLicenseLabel; }
            set { SetProperty(ref _DrivingLicenseLabel, value); }
        }
        /// <summary>
        /// Becomes true in OnNavigatingTo whenever scan data was passed in.
        /// </summary>
        public bool isScanner = false;

        /// <summary>
        /// True when the page opens to edit an existing contact. It is forwarded to the next page
        /// and makes the Aadhaar and voter lookups accept a match on the same customer.
        /// </summary>
        public bool isEdit = false;
        public CustomerModal _editCustomer;
        public AData scanData;
        /// <summary>
        /// Turned off in edit mode when the contact already has a passport value, so the bound
        /// passport field can no longer be changed.
        /// </summary>
        private bool _IsPassportEnabled = true;

        public bool IsPassportEnabled
        {
            get { return _IsPassportEnabled; }
            set { SetProperty(ref _IsPassportEnabled, value); }
        }

        #endregion

        public bool DuplicatePan = false;
        public ICommand ContactPanChanged { get; set; }
        /// <summary>
        /// Handler for the PAN field change. An empty PAN clears the duplicate flag right away, and
        /// the database lookup runs only for individual customers. ValidatePanNumber is async void,
        /// so this method returns before the lookup finishes.
        /// </summary>
        public async void PanCardChanged()
        {
            if (string.IsNullOrEmpty(PANNo))
            {
                DuplicatePan = false;
            }
            if (objModel.EntityType == (int)CustomerType.Individual)
            {
                ValidatePanNumber();
            }
        }
        #region Constructors

        /// <summary>
        /// Wires the commands to their handlers. State that depends on navigation is set later, in
        /// OnNavigatingTo.
        /// </summary>
        public KYCDetailsViewModel(INavigationService navigationService)
        {
            Title = "Create Contact";
            _navigationService = navigationService;
            NextOtherDtlsCommand = new Command(MoveToOthers);
            TapLogoutCommand = new Command(LogOut);
            ContactPanChanged = new Xamarin.Forms.Command(PanCardChanged);
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {

        }

        /// <summary>
        /// Every key is optional and is read only when present. The casts assume a boxed int for
        /// "LeadStatus" and "LeadId" and a bool for "IsContactEdit". A value of another type throws
        /// here.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                if (parameters.ContainsKey("LeadStatus"))
                {
                    LeadStatusId = (int)parameters["LeadStatus"];
                }
                if (parameters.ContainsKey("LoanSegmentIndex"))
                {
                    LoanSegmentIndex = parameters["LoanSegmentIndex"] as string;
                }
                if (parameters.ContainsKey("ProductTypeId"))
                {
                    // Parsed from its string form, so both an int and a numeric string are
                    // accepted. A non-numeric value throws a FormatException.
                    ProductTypeId = int.Parse(parameters["ProductTypeId"].ToString());
                }
                if (parameters.ContainsKey("LoanType"))
                {
                    SelectedLoanType = parameters["LoanType"].ToString();
                }

                if (parameters.ContainsKey("CustomerModel"))
                {
                    objModel = parameters["CustomerModel"] as CustomerModal;
                    // The document fields are copied from the incoming model only when the shared
                    // customerData exists. Otherwise the bound fields keep their current values
                    // even though objModel was replaced.
                    if (AppConstants.customerData != null)
                    {
                        Passport = objModel.Passport;
                        PANNo = objModel.PanCard;
                        RationCard = objModel.RationCard;
                        DrivingLicense = objModel.DrivingLicense;
                        Others = objModel.Others;
                    }
                }
                // The "ContactEditModel" parameter is expected whenever "IsContactEdit" is sent.
                // If it is missing or is not a CustomerModal, _editCustomer is null and the fields
                // are left alone.
                if (parameters.ContainsKey("IsContactEdit"))
                {
                    isEdit = (bool)parameters["IsContactEdit"];
                    _editCustomer = parameters["ContactEditModel"] as CustomerModal;
                    if (_editCustomer != null)
                    {
                        Passport = _editCustomer.Passport;
                        // Any non-null passport disables the field, even an empty string. Only
                        // null leaves it editable.
                        if (Passport != null)
                        {
                            IsPassportEnabled = false;
                        }
                        PANNo = _editCustomer.PanCard;
                        RationCard = _editCustomer.RationCard;
                        DrivingLicense = _editCustomer.DrivingLicense;
                        Others = _editCustomer.Others;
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
                // Because this tests the field and not the parameter, scan data kept from an
                // earlier navigation also sets isScanner.
                if (scanData != null)
                {
                    isScanner = true;
                }
                // The UDF list is rebuilt only when shared organisation UDFs are loaded. The
                // "Aadhar" message lets subscribers of this view model, such as the page, react to
                // the newly cleared UDF list.
                if (AppConstants.OrgUdf != null && AppConstants.OrgUdf.Count > 0)
                {
                    // Keeps the UDFs whose name is exactly one of the three identity names. It
                    // assumes every entry has a non-null UDF, since x.UDF.Name would throw
                    // otherwise.
                    lstAadharUDF = AppConstants.OrgUdf.Where(x => x.UDF.Name == "AadarCard" || x.UDF.Name == "VoterId" || x.UDF.Name == "PANCard").ToList();
                    if (lstAadharUDF.Count > 0)
                    {
                        foreach (OrganizationUDF item in lstAadharUDF)
                        {
                            item.UserAns = "";
                        }
                    }
                    lstAddr = AppConstants.lstAddress;
                    MessagingCenter.Send(this, "Aadhar");
                }
                if (parameters.ContainsKey("Regex"))
                {
                    lstValidations = parameters["Regex"] as Dictionary<int, string>;
                }
            }
        }


        #endregion

        #region Methods

        /// <summary>
        /// Next-step handler. Validation runs in a fixed order: busy guard, the three duplicate
        /// flags, the regex checks on each typed document, then the UDF answers. The first failure
        /// shows an alert, clears IsLoading and stops. Only when everything passes is the model
        /// updated, copied into AppConstants.customerData, and the page navigated. The outer catch
        /// turns any exception into a quiet reset of IsLoading.
        /// </summary>
        async void MoveToOthers()
        {
            try
            {
                // A repeated tap while a submission or lookup is running does nothing, so no
                // second navigation or lookup starts.
                if (!IsLoading)
                {
                    // The flags are tested in the order PAN, Aadhaar, voter. When several are set,
                    // only the PAN alert in the matching else branch is shown.
                    if (!DuplicatePan)
                    {
                        if (!DuplicateAadhaar)
                        {
                            if (!DuplicateVoter)
                            {
                                IsLoading = true;
                                if (!string.IsNullOrEmpty(Passport))
                                {

                                    // Uses the fifth dictionary entry in enumeration order as the
                                    // passport pattern. A null dictionary gives a null pattern and
                                    // too few entries throws in ElementAt. Either way
                                    // Regex.IsMatch or ElementAt throws and the catch below only
                                    // clears IsLoading.
                                    if (!System.Text.RegularExpressions.Regex.IsMatch(Passport, lstValidations?.ElementAt(4).Value))
                                    {
                                        await PrismApplicationBase.Current.MainPage.DisplayAlert("", "Please enter valid passport", "Ok");
                                        IsLoading = false;
                                        return;
                                    }
                                }
                                if (!string.IsNullOrEmpty(PANNo))
                                {
                                    // The PAN pattern is the first entry in enumeration order. The
                                    // match runs on the value as typed, without the upper-casing
                                    // that ValidatePanNumber applies before its lookup.
                                    if (!System.Text.RegularExpressions.Regex.IsMatch(PANNo, lstValidations?.ElementAt(0).Value))
                                    {
                                        await PrismApplicationBase.Current.MainPage.DisplayAlert("", "Please enter valid pan card", "Ok");
                                        IsLoading = false;
                                        return;
                                    }
                                }
                                if (!string.IsNullOrEmpty(RationCard))
                                {
                                    // A ration card must pass two checks: this fixed character-set
                                    // pattern, and then the configured pattern read from the sixth
                                    // entry below. Failing either shows the same message.
                                    if (!System.Text.RegularExpressions.Regex.IsMatch(RationCard, "^([A-Za-z0-9-/.]*$)"))
                                    {
                                        await PrismApplicationBase.Current.MainPage.DisplayAlert("", "Please enter valid ration card", "Ok");
                                        IsLoading = false;
                                        return;
                                    }
                                }
                                if (!string.IsNullOrEmpty(RationCard))
                                {
                                    if (!System.Text.RegularExpressions.Regex.IsMatch(RationCard, lstValidations?.ElementAt(5).Value))
                                    {
                                        await PrismApplicationBase.Current.MainPage.DisplayAlert("", "Please enter valid ration card", "Ok");
                                        IsLoading = false;
                                        return;
                                    }
                                }

                                if (!string.IsNullOrEmpty(DrivingLicense))
                                {
                                    // The driving licence pattern is the seventh entry in
                                    // enumeration order. An empty licence skips the check
                                    // entirely.
                                    if (!System.Text.RegularExpressions.Regex.IsMatch(DrivingLicense, lstValidations?.ElementAt(6).Value))
                                    {
                                        await PrismApplicationBase.Current.MainPage.DisplayAlert("", "Please enter valid Driving License", "Ok");
                                        IsLoading = false;
                                        return;
                                    }
                                }
                                // UDF answers are checked only when the answer list has entries.
                                // The PAN UDF answer is first overwritten with the PANNo field, so
                                // the mandatory and format checks see what the user typed there.
                                if (lstAnsAadharUDF.Count > 0)
                                {
                                    if (lstAnsAadharUDF.Any(x => x.UDF.Name == "PANCard"))
                                    {
                                        lstAnsAadharUDF.Where(w => w.UDF.Name == "PANCard").FirstOrDefault().UserAns = PANNo;
                                    }
                                    foreach (OrganizationUDF item in lstAnsAadharUDF.Where(x => (x.UDF.Name == "AadarCard" || x.UDF.Name == "VoterId" || x.UDF.Name == "PANCard")))
                                    {
                                        // Required is compared with 0, and an empty answer under
                                        // that setting stops navigation with "is mandatory".
                                        if (item.Required == 0 && String.IsNullOrEmpty(item.UserAns))
                                        {
                                            IsLoading = false;
                                            await PrismApplicationBase.Current.MainPage.DisplayAlert("", item.UDFLabel + " is mandatory", "Ok");
                                            return;
                                        }
                                        // An answer with a configured expression must match it.
                                        // Empty answers and UDFs with no expression skip the
                                        // format check.
                                        if (!string.IsNullOrEmpty(item.UserAns) && !string.IsNullOrEmpty(item.RegExpression))
                                        {
                                            if (!System.Text.RegularExpressions.Regex.IsMatch(item.UserAns, item.RegExpression))
                                            {
                                                await PrismApplicationBase.Current.MainPage.DisplayAlert("", item.UDFLabel + " not in correct format", "Ok");
                                                IsLoading = false;
                                                return;
                                            }
                                        }
                                        // Only UDFs with Required equal to 0 are looked up for
                                        // duplicates, and never in edit mode. The identifier type
                                        // comes from the UDF name: AadarCard maps to the Aadhaar
                                        // identifier and any other name to the voter identifier.
                                        if (item.Required == 0)
                                        {
                                            CustomerIdentifier customerIdentifier = item.UDF.Name == "AadarCard" ? CustomerIdentifier.AadarCard : CustomerIdentifier.VoterId;
                                            if (!isEdit)
                                            {
                                                string sDetails = await CRMCalls.GetCustomerByIdentifier(item.UserAns, customerIdentifier);
                                                // The service returns either nothing or the JSON
                                                // literal "null" when no customer matches. Any other
                                                // text is treated as an existing customer and
                                                // deserialized.
                                                if (sDetails != null && sDetails != "null")
                                                {
                                                    IsLoading = false;
                                                    var data = JsonConvert.DeserializeObject<CustomerDetails>(sDetails);
                                                    // A match pending approval only shows an alert. Any
                                                    // other match offers to open the existing contact.
                                                    // In both cases the method returns without moving to
                                                    // the next step.
                                                    if (data.StatusId == (int)CustomerStatus.PendingForApproval)
                                                    {
                                                        await PrismApplicationBase.Current.MainPage.DisplayAlert("", "A customer with this " + item.UDF.Name + " already exists and it's in Pending for Approval", "Ok");
                                                        return;
                                                    }
                                                    else
                                                    {
                                                        if (await PrismApplicationBase.Current.MainPage.DisplayAlert("", "A customer with this " + item.UDF.Name + " already exists.Do You want to View", "Yes", "No"))
                                                        {
                                                            NavigationParameters parameterView = new NavigationParameters();
                                                            parameterView.Add("ContactId", data.CustomerId);
                                                            await _navigationService.NavigateAsync("ContactViewPage", parameterView);
                                                        }
                                                        return;
                                                    }
                                                }
                                            }
                                            // Cleared after each lookup that found nothing, and
                                            // the loop goes on to the next UDF.
                                            IsLoading = false;
                                        }
                                    }
                                }

                                objModel.Passport = Passport;
                                objModel.PanCard = PANNo;
                                // Reads the Aadhaar and voter answers from the UDF list, giving
                                // null when the list has no such entry. The Any test matches on
                                // Contains but the pick uses the exact name, so FirstOrDefault can
                                // return null if only a longer name matched.
                                objModel.AadharCard = lstAnsAadharUDF?.Any(x => x.UDF.Name.Contains("AadarCard")) == true ? lstAnsAadharUDF?.Where(x => x.UDF.Name == "AadarCard")?.FirstOrDefault().UserAns : null;
                                objModel.VoterId = lstAnsAadharUDF?.Any(x => x.UDF.Name.Contains("VoterId")) == true ? lstAnsAadharUDF?.Where(x => x.UDF.Name == "VoterId")?.FirstOrDefault().UserAns : null;
                                objModel.RationCard = RationCard;
                                objModel.DrivingLicense = DrivingLicense;
                                objModel.Others = Others;
                                // Parameter keys mirror those OnNavigatingTo reads. A page that
                                // handles them the same way receives the full context, including
                                // edit state and the regex-free values.
                                NavigationParameters parameters = new NavigationParameters();
                                parameters.Add("CustomerModel", objModel);
                                parameters.Add("LeadId", LeadId);
                                parameters.Add("LoanSegmentIndex", LoanSegmentIndex);
                                parameters.Add("IsContactEdit", isEdit);
                                parameters.Add("ContactEditModel", _editCustomer);
                                parameters.Add("ProductTypeId", ProductTypeId);
                                parameters.Add("LoanType", SelectedLoanType);
                                parameters.Add("LeadStatus", LeadStatusId);

                                // Writes the validated values into the shared customer record as
                                // well. This assumes AppConstants.customerData is set; if it is
                                // null the exception is caught, IsLoading is cleared and no
                                // navigation happens.
                                AppConstants.customerData.Passport = objModel.Passport;
                                AppConstants.customerData.PanCard = objModel.PanCard;
                                AppConstants.customerData.AadharCard = objModel.AadharCard;
                                AppConstants.customerData.VoterId = objModel.VoterId;
                                AppConstants.customerData.RationCard = objModel.RationCard;
                                AppConstants.customerData.DrivingLicense = objModel.DrivingLicense;
                                AppConstants.customerData.Others = objModel.Others;

                                await _navigationService.NavigateAsync("CustomerOtherDetails", parameters);
                                // Runs only after NavigateAsync completes, so IsLoading stays true
                                // while the navigation is in progress.
                                IsLoading = false;
                            }
                            else
                            {
                                // The duplicate alerts in these else branches return without
                                // touching IsLoading, which is still false because these branches
                                // are reached before it is set.
                                await PrismApplicationBase.Current.MainPage.DisplayAlert("", "A customer with this VoterId  already exists", "Ok");
                                return;
                            }
                        }
                        else
                        {
                            await PrismApplicationBase.Current.MainPage.DisplayAlert("", "A customer with this Aadhaar Number already exists", "Ok");
                            return;
                        }
                    }
                    else
                    {
                        await PrismApplicationBase.Current.MainPage.DisplayAlert("", "A customer with this PAN Number already exists", "Ok");
                        return;
                    }
                }
            }
            catch (Exception exc)
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Asks for confirmation first. The absolute "///" URI makes Prism rebuild the navigation
        /// stack with the login page as its root, so Back cannot return to this screen.
        /// </summary>
        async void LogOut()
        {
            if (await PrismApplicationBase.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
        }

        /// <summary>
        /// Applies only to individual customers. For any other entity type the Aadhaar duplicate
        /// flag is cleared without a lookup. The lookup runs only once the number reaches exactly
        /// 12 characters. For example, "12345678901" does nothing and a 12th digit triggers the
        /// query. Any other length keeps the previous flag value, except for an empty value, which
        /// clears it.
        /// </summary>
        public async void ValidateAadhaar()
        {
            if (objModel.EntityType == (int)CustomerType.Individual)
            {
                if (string.IsNullOrEmpty(AadhaarNo))
                {
                    DuplicateAadhaar = false;
                }
                if (AadhaarNo?.Length == 12)
                {
                    if (!IsLoading)
                    {
                        try
                        {
                            IsLoading = true;
                            string sResponse = await CRMCalls.GetCustomerByIdentifier(AadhaarNo, CustomerIdentifier.AadarCard);
                            if (sResponse != null && sResponse != "null")
                            {
                                var data = JsonConvert.DeserializeObject<CustomerDetails>(sResponse);
                                // In edit mode, finding the contact being edited is not a
                                // duplicate. The flag is cleared and the method returns before any
                                // alert.
                                if (_editCustomer != null && isEdit)
                                {
                                    if (_editCustomer.CustomerId == data.CustomerId)
                                    {
                                        IsLoading = false;
                                        DuplicateAadhaar = false;
                                        return;
                                    }

                                }
                                // Any other match sets DuplicateAadhaar, which blocks
                                // MoveToOthers. A pending-approval match only shows an alert.
                                // Otherwise the user may open the existing contact, but the flag
                                // stays set whatever they choose.
                                if (data.StatusId == (int)CustomerStatus.PendingForApproval)

                                {
                                    IsLoading = false;
                                    await PrismApplicationBase.Current.MainPage.DisplayAlert("", "A customer with this Aadhaar Number already exists and it's in Pending for Approval", "Ok");
                                    DuplicateAadhaar = true;

                                    return;
                                }
                                else
                                {
                                    IsLoading = false;

                                    var Ischeck = await PrismApplicationBase.Current.MainPage.DisplayAlert("", "A customer with this Aadhaar Number already exists.Do You want to View", "Yes", "No");
                                    DuplicateAadhaar = true;
                                    if (Ischeck)
                                    {
                                        DuplicateAadhaar = true;
                                        NavigationParameters parameterView = new NavigationParameters();
                                        parameterView.Add("ContactId", data.CustomerId);
                                        await _navigationService.NavigateAsync("ContactViewPage", parameterView);

                                    }
                                    else
                                    {
                                        DuplicateAadhaar = true;
                                        return;
                                    }

                                }

                            }
                            else
                                DuplicateAadhaar = false;
                        }
                        catch (Exception exc)
                        {
                            IsLoading = false;
                        }
                        IsLoading = false;
                    }
                }
            }
            else
            {
                DuplicateAadhaar = false;
            }
        }
        /// <summary>
        /// Unlike the Aadhaar check, this runs for every entity type. The lookup happens only for
        /// lengths 10 to 20 inclusive. For example, a 9-character value does nothing, while 10 or
        /// 20 characters query the service. A null VoterId makes both comparisons false and skips
        /// it.
        /// </summary>
        public async void ValidateVoter()
        {
            if (string.IsNullOrEmpty(VoterId))
            {
                DuplicateVoter = false;
            }
            if ((VoterId?.Length) >= 10)
            {
                if ((VoterId?.Length) <= 20)
                {
                    if (!IsLoading)
                    {
                        try
                        {
                            IsLoading = true;
                            string sResponse = await CRMCalls.GetCustomerByIdentifier(VoterId, CustomerIdentifier.VoterId);
                            if (sResponse != null && sResponse != "null")
                            {
                                var data = JsonConvert.DeserializeObject<CustomerDetails>(sResponse);
                                // In edit mode a match on the contact being edited clears the flag
                                // and returns early, clearing IsLoading first so the guard is
                                // released.
                                if (_editCustomer != null && isEdit)
                                {
                                    if (_editCustomer.CustomerId == data.CustomerId)
                                    {
                                        IsLoading = false;
                                        DuplicateVoter = false;
                                        return;
                                    }

                                }
                                // Here IsLoading is still true while the alert is shown. It is
                                // cleared at the end of the method once the dialog, or the
                                // navigation to the existing contact, completes.
                                if (data.StatusId == (int)CustomerStatus.PendingForApproval)

                                {
                                    await PrismApplicationBase.Current.MainPage.DisplayAlert("", "A customer with this VoterId  already exists and it's in Pending for Approval", "Ok");
                                    DuplicateVoter = true;
                                }
                                else
                                {
                                    var Ischeck = await PrismApplicationBase.Current.MainPage.DisplayAlert("", "A customer with this VoterId already exists.Do You want to View", "Yes", "No");
                                    DuplicateVoter = true;
                                    if (Ischeck)
                                    {
                                        DuplicateVoter = true;
                                        NavigationParameters parameterView = new NavigationParameters();
                                        parameterView.Add("ContactId", data.CustomerId);
                                        await _navigationService.NavigateAsync("ContactViewPage", parameterView);

                                    }
                                    else
                                    {
                                        DuplicateVoter = true;
                                    }

                                }

                            }
                            else
                                DuplicateVoter = false;
                        }
                        catch (Exception exc)
                        {
                            IsLoading = false;
                        }
                        IsLoading = false;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the same duplicate alerts as the inline code in MoveToOthers for a given match. A
        /// pending-approval customer gets an information alert. Any other customer gets a Yes/No
        /// prompt, and Yes navigates to ContactViewPage with its CustomerId. Exceptions are
        /// swallowed.
        /// </summary>
        async void ValidateKYC(CustomerDetails data, OrganizationUDF item)
        {
            try
            {
                if (data.StatusId == (int)CustomerStatus.PendingForApproval)

                {
                    await PrismApplicationBase.Current.MainPage.DisplayAlert("", "A customer with this " + item.UDF.Name + " already exists and it's in Pending for Approval", "Ok");
                    return;
                }
                else
                {
                    if (await PrismApplicationBase.Current.MainPage.DisplayAlert("", "A customer with this " + item.UDF.Name + " already exists.Do You want to View", "Yes", "No"))
                    {
                        NavigationParameters parameterView = new NavigationParameters();
                        parameterView.Add("ContactId", data.CustomerId);
                        await _navigationService.NavigateAsync("ContactViewPage", parameterView);

                    }
                    return;

                }
            }
            catch (Exception exc)
            {

            }
        }

        /// <summary>
        /// Checks PAN numbers of exactly 10 characters, upper-cased before the lookup. For example,
        /// "abcde1234f" is sent as "ABCDE1234F". There is no edit-mode exemption here, so any match
        /// sets DuplicatePan, which blocks MoveToOthers until the PAN changes and a new lookup
        /// finds nothing.
        /// </summary>
        public async void ValidatePanNumber()
        {
            if (string.IsNullOrEmpty(PANNo))
            {
                DuplicatePan = false;
            }
            if (PANNo?.Length == 10)
            {

                if (!IsLoading)
                {
                    try
                    {
                        IsLoading = true;
                        string sResponse = await CRMCalls.GetCustomerByIdentifier(PANNo.ToUpper(), CustomerIdentifier.PANCard);
                        if (sResponse != null && sResponse != "null")
                        {
                            // IsLoading is cleared before the dialogs because the pending and
                            // declined branches return without reaching the reset at the end.
                            IsLoading = false;
                            var data = JsonConvert.DeserializeObject<CustomerDetails>(sResponse);
                            if (data.StatusId == (int)CustomerStatus.PendingForApproval)

                            {
                                await PrismApplicationBase.Current.MainPage.DisplayAlert("", "A customer with this PAN Number already exists and it's in Pending for Approval", "Ok");
                                DuplicatePan = true;

                                return;
                            }
                            else
                            {
                                var Ischeck = await PrismApplicationBase.Current.MainPage.DisplayAlert("", "A customer with this PAN Number already exists.Do You want to View", "Yes", "No");
                                DuplicatePan = true;
                                if (Ischeck)
                                {
                                    DuplicatePan = true;
                                    NavigationParameters parameterView = new NavigationParameters();
                                    parameterView.Add("ContactId", data.CustomerId);
                                    await _navigationService.NavigateAsync("ContactViewPage", parameterView);
                                }
                                else
                                {
                                    DuplicatePan = true; return;
                                }


                            }

                        }
                        else
                            DuplicatePan = false;
                    }
                    catch (Exception exc)
                    {
                        DuplicatePan = false;
                        Dictionary<string, string> dist = new Dictionary<string, string>() { { nameof(KYCDetailsViewModel), nameof(ValidatePanNumber) } };
                        Crashes.TrackError(exc, dist);
                    }
                    IsLoading = false;
                }
            }
        }

        #endregion
    }
}
