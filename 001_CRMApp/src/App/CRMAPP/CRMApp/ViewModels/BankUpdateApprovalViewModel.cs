/*
 * View model for a page that shows one customer's bank-update task and lets the user correct and
 * approve it. Navigation passes the task in under the key "BankUpdateCustomer", and its values
 * fill the bound account, IFSC, branch and type fields. ApproveBank checks those fields. When the
 * task's penny-drop setting is active, it verifies the account with the server first, then posts
 * the approval and sends "RemovePage" on success. The account-type picker list is built once from
 * the BankAccountType enum, and AcntTypeIndex selects from it. IsLoading is a busy flag that
 * blocks a second approval or a logout while a request runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using Prism.Navigation;
using Prism.Services;
using Prism.Mvvm;
using System.Windows.Input;
using Xamarin.Forms;
using CRMApp.Models;
using AccountType = CRMApp.UtilityComponents.BankAccountType;

namespace CRMApp.ViewModels
{
    public class BankUpdateApprovalViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Bound busy flag; ApproveBank sets it before server calls and clears it on every exit
        /// after that point.
        /// </summary>
        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        public INavigationService _navigationService { get; set; }
        private IPageDialogService _pageDialogService { get; set; }

        /// <summary>
        /// Set only in OnNavigatingTo; ApproveBank reads its TaskDataId, CustomerId and
        /// PennyDropSettingData.
        /// </summary>
        CustomerBankUpdateTaskModel objBankUpdateCustomer;
        private List<BankDetails> _listofBanks = new List<BankDetails>();
        public List<BankDetails> ListofBanks
        {
            get { return _listofBanks; }
            set { SetProperty(ref _listofBanks, value); }
        }
        private string _BankName;
        public string BranchName
        {
            get { return _BankName; }
            set { SetProperty(ref _BankName, value); }
        }
        private string _IFSCCode;
        public string IFSCCode
        {
            get { return _IFSCCode; }
            set { SetProperty(ref _IFSCCode, value); }
        }

        private string _BankSearch;
        public string BankSearch
        {
            get { return _BankSearch; }
            set { SetProperty(ref _BankSearch, value); }
        }
        /// <summary>
        /// -1 means no account type chosen, which ApproveBank rejects with an alert.
        /// </summary>
        private int _acntTypeIndex = -1;
        public int AcntTypeIndex
        {
            get { return _acntTypeIndex; }
            set
            {
                SetProperty(ref _acntTypeIndex, value);
            }
        }
        private string _accountNo;
        public string AccountNo
        {
            get { return _accountNo; }
            set { SetProperty(ref _accountNo, value); }
        }
        /// <summary>
        /// Maps each enum value to its description, filled in enum order; AccountTypeSource lists
        /// the descriptions in that same order, so ApproveBank pairs picker position i with
        /// ElementAt(i).Key.
        /// </summary>
        private Dictionary<int, string> accountTypeSource = new Dictionary<int, string>();
        private List<string> _accountTypeSource;
        public List<string> AccountTypeSource
        {
            get { return _accountTypeSource; }
            set { SetProperty(ref _accountTypeSource, value); }
        }
        public List<BankDetails> lstBankDetails = new List<BankDetails>();

        /// <summary>
        /// Copied from the task on navigation and sent back in the approval request.
        /// </summary>
        public int? BankDetailId;
        public int? BankId;
        private string _accountName;
        public string AccountName
        {
            get { return _accountName; }
            set { SetProperty(ref _accountName, value); }
        }
        public ICommand TapLogoutCommand { get; set; }
        public ICommand ApproveCommand { get; set; }

        public BankUpdateApprovalViewModel(INavigationService navigationService, IPageDialogService pageDialogService)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            TapLogoutCommand = new Command(LogOut);
            ApproveCommand = new Command(ApproveBank);

            // Enum.GetValues yields each member once, so the picker gets one entry per
            // BankAccountType member.
            foreach (AccountType account in Enum.GetValues(typeof(AccountType)))
            {
                accountTypeSource.Add((int)account, AppConstants.GetEnumDescription(account).ToString());
            }
            AccountTypeSource = accountTypeSource.Select(a => a.Value).ToList();

        }

        /// <summary>
        /// Runs from ApproveCommand. Checks run in order: account number, IFSC code, account type.
        /// The first failure shows its alert and returns before IsLoading is touched.
        /// </summary>
        private async void ApproveBank()
        {
            try
            {
                if (string.IsNullOrEmpty(AccountNo))
                {
                    await _pageDialogService.DisplayAlertAsync("", "Please enter Account Number", "Ok");
                    return;
                }
                if (string.IsNullOrEmpty(IFSCCode))
                {
                    await _pageDialogService.DisplayAlertAsync("", "Please search bank.IFSC Code and Branch are Mandatory to update bank", "Ok");
                    return;
                }
                if (AcntTypeIndex == -1)
                {
                    await _pageDialogService.DisplayAlertAsync("", "Please select Account Type", "Ok");
                    return;
                }
                // A second tap while a request is in flight falls through and does nothing.
                if (!IsLoading)
                {
                    IsLoading = true;

                    
                    // The account type comes from the picker position; for example, AcntTypeIndex
                    // 1 takes the key of the second dictionary entry and casts it back to the
                    // enum.
                    var obj = new BankUpdateInput()
                    {

                        TaskDataId = objBankUpdateCustomer.TaskDataId,
                        BankId = BankId,
                        BankDetailId = BankDetailId.Value,
                        AccountType = (AccountType)accountTypeSource.ElementAt(AcntTypeIndex).Key,
                        AccountNo = AccountNo,
                        IFSCCode = IFSCCode,
                        CustomerId = objBankUpdateCustomer.CustomerId,
                        BankAccountName=AccountName,
                        BranchName = BranchName
                    };
                    // The penny-drop check runs only when the task carries a setting whose status
                    // is Active; otherwise the approval is posted without verification.
                    if (objBankUpdateCustomer.PennyDropSettingData != null && objBankUpdateCustomer.PennyDropSettingData.StatusId == PennyDropSettingStatus.Active)
                    {
                        try
                        {
                            // The reply is a JSON string literal, so it is deserialized to a
                            // string and then parsed; for example, "\"true\"" becomes "true" and
                            // then true.
                            var verifyResult = JsonConvert.DeserializeObject<string>(await CRMCalls.VerifyCustomerBankAccount(JsonConvert.SerializeObject(new BankAccountInputModel()
                            {
                                BeneficiaryAccountNo = AccountNo,
                                BeneficiaryName = AccountName,
                                IFSCCode = IFSCCode,
                                TaskDataId = objBankUpdateCustomer.TaskDataId
                            })));
                            // A reply that is neither "true" nor "false" makes Boolean.Parse
                            // throw, which lands in the catch below.
                            if (!Boolean.Parse(verifyResult))
                            {
                                IsLoading = false;
                                await _pageDialogService.DisplayAlertAsync("", "Please enter valid bank details", "Ok");
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            IsLoading = false;
                            _pageDialogService.DisplayAlertAsync("", "Failed to validate bank details. Please try again later", "Ok");
                            return;
                        }
                    }
                    // This reply is parsed directly with Boolean.Parse, not deserialized first;
                    // unparsable text throws and reaches the outer catch, which shows the generic
                    // failure alert.
                    var result = await CRMCalls.ApprovalCustomerBankUpdateTask(JsonConvert.SerializeObject(obj));

                    if (Boolean.Parse(result))
                    {

                        IsLoading = false;
                        await _pageDialogService.DisplayAlertAsync("", "Bank Details Updated Successfully", "Ok");

                        // Uses this view model as sender, for any subscriber registered to
                        // "RemovePage".
                        MessagingCenter.Send(this, "RemovePage");
                    }
                    else
                    {
                        IsLoading = false;
                        await _pageDialogService.DisplayAlertAsync("", "Failed to update the Bank Details", "Ok");
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await _pageDialogService.DisplayAlertAsync("", "Failed to update the Bank Details", "Ok");
            }
            // Reached after a success, so the busy flag is clear once the method ends.
            IsLoading = false;
        }
        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }
        public void OnNavigatedTo(INavigationParameters parameters)
        {

        }
        /// <summary>
        /// Fills the bound fields before the page appears. If the key is absent, the previously
        /// held task, if any, is reused. Any exception here is swallowed and leaves the fields
        /// partly filled.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            try
            {
                if (parameters.ContainsKey("BankUpdateCustomer"))
                {
                    objBankUpdateCustomer = parameters["BankUpdateCustomer"] as CustomerBankUpdateTaskModel;
                }
                if (objBankUpdateCustomer != null)
                {
                    // Uses only the first bank entry's name; the "Bank" message is sent only for
                    // names longer than one character, since null, empty and one-letter values are
                    // all skipped.
                    BankSearch = objBankUpdateCustomer.lstBankDetailViewModel?.FirstOrDefault()?.BankName;
                    if (!String.IsNullOrEmpty(BankSearch) && BankSearch.Length != 1)
                        MessagingCenter.Send(this, "Bank");
                    // Takes the enum's integer value as the picker position.
                    AcntTypeIndex = (int)objBankUpdateCustomer.AccountType;
                    AccountNo = objBankUpdateCustomer.AccountNo;
                    AccountName = objBankUpdateCustomer.BankAccountName;
                    BranchName = objBankUpdateCustomer.BranchName;
                    IFSCCode = objBankUpdateCustomer.IFSCCode;
                    BankId = objBankUpdateCustomer.BankId;
                    BankDetailId = objBankUpdateCustomer.BankDetailId;
                }

            }
            catch (Exception ex)
            { }
        }
        /// <summary>
        /// Ignored while a request is running; after a "Yes", the absolute URI replaces the
        /// navigation stack with the login page.
        /// </summary>
        private async void LogOut()
        {
            if (!IsLoading)
            {
                bool answer = await _pageDialogService.DisplayAlertAsync("", "Are you sure you want to logout?", "Yes", "No");

                if (answer == true)
                {
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
            }
        }
        /// <summary>
        /// Clears the list first so stale results vanish during the search; a null reply leaves it
        /// empty, otherwise the reply text is deserialized into the new list.
        /// </summary>
        public async Task GetBankLists(string strSearch)
        {
            ListofBanks = new List<BankDetails>();
            var result = await CRMCalls.GetBankDetailsBySearch(strSearch);
            if (result != null)
            {
                ListofBanks = JsonConvert.DeserializeObject<List<BankDetails>>(result.ToString());
            }
        }

    }
}
