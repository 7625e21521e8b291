/*
 * Collects a contact's bank account details in a Prism view model and passes them on to the
 * "ContactReferences" page. OnNavigatingTo reads the incoming navigation parameters into fields
 * and bindable properties, and pre-fills the form from either the passed customer model or the
 * edit model. NextCommand checks the form, copies the values into objModel and into the shared
 * AppConstants.customerData, then forwards the same set of parameter keys it received. The
 * account-type picker shows enum descriptions, and its selected position is turned back into an
 * enum value when the model is saved.
 */
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class CustomerBankDetailsPageViewModel : Prism.Mvvm.BindableBase, INavigationAware
    {
        private INavigationService _navigationService { get; set; }
        public ICommand NextContactCommand { get; set; }
        public List<BankDetails> ListofBanks { get { return _listofBanks; } set { SetProperty(ref _listofBanks, value); } }
        public string BranchName { get { return _BankName; } set { SetProperty(ref _BankName, value); } }
        public string IFSCCode { get { return _IFSCCode; } set { SetProperty(ref _IFSCCode, value); } }
        public string BankSearch { get { return _BankSearch; } set { SetProperty(ref _BankSearch, value); } }
        public int AcntTypeIndex { get { return _acntTypeIndex; } set { SetProperty(ref _acntTypeIndex, value); } }
        public string AccountNo { get { return _accountNo; } set { SetProperty(ref _accountNo, value); } }
        public List<string> AccountTypeSource { get { return _accountTypeSource; } set { SetProperty(ref _accountTypeSource, value); } }
        public string Title { get { return _title; } set { SetProperty(ref _title, value); } }
        public string AccountName { get { return _accountName; } set { SetProperty(ref _accountName, value); } }
        public bool IsLoading { get { return _isLoading; } set { SetProperty(ref _isLoading, value); } }
        public ICommand TapLogoutCommand { get; set; }
        /// <summary>
        /// Defaults stay in place when the matching parameter is not passed in, and both are
        /// forwarded unchanged by NextCommand.
        /// </summary>
        string SelectedLoanType = "";
        int LeadStatusId = -1;

        #region Veriables
        private IPageDialogService _pageDialogService { get; set; }
        private List<BankDetails> _listofBanks = new List<BankDetails>();
        private int _acntTypeIndex = -1;
        /// <summary>
        /// Maps each BankAccountType's integer value to its description. Picker position i stands
        /// for the i-th entry added here, which is how NextCommand turns AcntTypeIndex back into a
        /// key.
        /// </summary>
        Dictionary<int, string> accountTypeSource = new Dictionary<int, string>();
        public CustomerModal objModel = new CustomerModal();
        private int ProductTypeId;
        int LeadId;
        string LoanSegmentIndex;
        private string _BankName;
        private string _IFSCCode;
        private string _BankSearch;
        private string _accountNo;
        private List<string> _accountTypeSource;
        private string _title;
        /// <summary>
        /// Nullable so that a contact with no saved bank record is carried forward as null.
        /// </summary>
        public int? BankDetailId;
        private string _accountName;
        private bool _isLoading;
        /// <summary>
        /// Not used on this page; it is received and handed on to the next page unchanged.
        /// </summary>
        Dictionary<int, string> lstValidations = new Dictionary<int, string>();
        #endregion
        public AData scanData;
        public bool isEdit = false;
        public CustomerModal _editCustomer;
        public CustomerBankDetailsPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService)
        {
            Title = "Create Contact";
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            NextContactCommand = new Command(NextCommand);
            TapLogoutCommand = new Command(LogOut);
            // Enum.GetValues returns the members ordered by value, so the picker list follows that
            // order.
            foreach (BankAccountType c in Enum.GetValues(typeof(BankAccountType)))
            {
                accountTypeSource.Add((int)c, AppConstants.GetEnumDescription(c).ToString());
            }
            AccountTypeSource = accountTypeSource.Select(a => a.Value).ToList();
        }
        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {

        }

        public void OnNavigatingTo(INavigationParameters parameters)
        {
            // Each key is optional, and a missing key leaves the earlier value in place. The
            // direct (int) and (bool) casts need the parameter to hold exactly that type.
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
                if (parameters.ContainsKey("CustomerModel"))
                {
                    objModel = parameters["CustomerModel"] as CustomerModal;
                    // objModel is replaced either way, but the form fields are only pre-filled
                    // when the shared customer data already exists.
                    if (AppConstants.customerData != null)
                    {
                        BankDetailId = objModel.BankDetailId;
                        AcntTypeIndex = objModel.BankAccountType.HasValue ? objModel.BankAccountType.Value : -1;
                        AccountNo = objModel.BankNo;
                        AccountName = objModel.BankAccountName;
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
                if (parameters.ContainsKey("ProductTypeId"))
                {
                    // Parsing the value's string form accepts either an int or a numeric string,
                    // and a non-numeric value throws.
                    ProductTypeId = int.Parse(parameters["ProductTypeId"].ToString());
                }
                if (parameters.ContainsKey("LoanType"))
                {
                    SelectedLoanType = parameters["LoanType"].ToString();
                }
                // This block runs after the CustomerModel block, so edit-model values win. Branch
                // and IFSC stay null when the edit model has no bank or bank-details object.
                if (parameters.ContainsKey("IsContactEdit"))
                {
                    isEdit = (bool)parameters["IsContactEdit"];
                    _editCustomer = parameters["ContactEditModel"] as CustomerModal;
                    if (_editCustomer != null)
                    {
                        BankDetailId = _editCustomer.BankDetailId;
                        AcntTypeIndex = _editCustomer.BankAccountType.HasValue ? _editCustomer.BankAccountType.Value : -1;
                        AccountNo = _editCustomer.BankNo;
                        AccountName = _editCustomer.BankAccountName;
                        BranchName = _editCustomer.objBank?.objBankDetails?.BranchName;
                        IFSCCode = _editCustomer.objBank?.objBankDetails?.IFSCCode;
                    }
                }
                if (parameters.ContainsKey("Regex"))
                {
                    lstValidations = parameters["Regex"] as Dictionary<int, string>;
                }
            }
        }
        /// <summary>
        /// Replaces ListofBanks with the JSON array returned for the search text. A null response
        /// keeps the previous list.
        /// </summary>
        public async System.Threading.Tasks.Task GetBankLists(string strSearch)
        {
            var response = await CRMCalls.GetBankDetailsBySearch(strSearch);
            if (response != null)
            {
                ListofBanks = JsonConvert.DeserializeObject<List<BankDetails>>(response.ToString());
            }
        }
        /// <summary>
        /// The IsLoading check drops repeated taps while a save and navigation are already running.
        /// </summary>
        async void NextCommand()
        {
            try
            {
                if (!IsLoading)
                {
                    // The remaining fields are only checked when both IFSC and branch are filled
                    // in. Otherwise the page moves on with whatever values are set.
                    if (!string.IsNullOrEmpty(IFSCCode) && !string.IsNullOrEmpty(BranchName))
                    {
                        if (AcntTypeIndex == -1)
                        {
                            await _pageDialogService.DisplayAlertAsync("", "Please select Account Type", "Ok");
                            return;
                        }
                        else if (string.IsNullOrEmpty(AccountNo))
                        {
                            await _pageDialogService.DisplayAlertAsync("", "Please enter Account Number", "Ok");
                            return;
                        }
                        else if (string.IsNullOrEmpty(AccountName))
                        {
                            await _pageDialogService.DisplayAlertAsync("", "Please enter bank account Name", "Ok");
                            return;
                        }
                        else if (!System.Text.RegularExpressions.Regex.IsMatch(AccountName, "^[A-Za-z ]{4,50}$"))
                        {
                            await _pageDialogService.DisplayAlertAsync("", "Invalid account name", "Ok");
                            return;
                        }
                    }
                    IsLoading = true;
                    objModel.objBank = new Bank();
                    objModel.objBank.BankName = BankSearch;
                    objModel.BankDetailId = BankDetailId;
                    // Converts the picker position into the enum key. For example, index 0 stores
                    // the value of the first BankAccountType added in the constructor, and -1
                    // stores null.
                    objModel.BankAccountType = AcntTypeIndex == -1 ? null : (int?)accountTypeSource.ElementAt(AcntTypeIndex).Key;
                    objModel.BankNo = AccountNo;
                    objModel.BankAccountName = AccountName;
                    // The keys match the ones OnNavigatingTo reads, so the next page gets the same
                    // context plus the updated customer model.
                    NavigationParameters param = new NavigationParameters();
                    param.Add("CustomerModel", objModel);
                    param.Add("LeadId", LeadId);
                    param.Add("LoanSegmentIndex", LoanSegmentIndex);
                    param.Add("scanData", scanData);
                    param.Add("IsContactEdit", isEdit);
                    param.Add("ContactEditModel", _editCustomer);
                    param.Add("ProductTypeId", ProductTypeId);
                    param.Add("LoanType", SelectedLoanType);
                    param.Add("LeadStatus", LeadStatusId);
                    // The shared customer data gets new Bank and BankDetails objects each time,
                    // replacing any earlier ones, and the branch and IFSC are only kept here.
                    AppConstants.customerData.objBank = new Bank();
                    AppConstants.customerData.objBank.BankName = BankSearch;
                    AppConstants.customerData.BankDetailId = objModel.BankDetailId;
                    AppConstants.customerData.BankAccountType = objModel.BankAccountType;
                    AppConstants.customerData.BankNo = objModel.BankNo;
                    AppConstants.customerData.BankAccountName = objModel.BankAccountName;
                    AppConstants.customerData.objBank.objBankDetails = new BankDetails();
                    AppConstants.customerData.objBank.objBankDetails.BranchName = BranchName;
                    AppConstants.customerData.objBank.objBankDetails.IFSCCode = IFSCCode;
                    param.Add("Regex", lstValidations);
                    await _navigationService.NavigateAsync("ContactReferences", param);
                    // Cleared once navigation completes. The catch block also clears it, so the
                    // command stays usable after an exception.
                    IsLoading = false;
                }
            }
            catch (Exception)
            {
                IsLoading = false;
            }
        }
        private async void LogOut()
        {
            bool isMsg = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
            if (isMsg)
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }
    }
}
