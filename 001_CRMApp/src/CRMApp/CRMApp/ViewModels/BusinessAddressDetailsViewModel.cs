/*
 * Holds the list of business addresses for a contact being created or edited, and passes it
 * between pages. OnNavigatingTo fills the fields from the incoming navigation parameters. The two
 * forward commands then pass the same values on, either to the add-address page or to the bank
 * details page. The address list travels three ways: as a navigation parameter, as the edit
 * model's assigned addresses, and through AppConstants.customerData, which MoveToBankDtls writes
 * and OnNavigatingTo reads back. While IsLoading is set, the navigating commands ignore further
 * taps.
 */
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.UtilityComponents;
using CRMApp.Views;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class BusinessAddressDetailsViewModel : BindableBase, INavigationAware
    {
        int LeadId;
        int ProductTypeId;
        string LoanSegmentIndex;

        private INavigationService _navigationService { get; set; }
        string SelectedLoanType = "";
        /// <summary>
        /// Stays -1 unless a LeadStatus parameter arrives, and is then passed on unchanged.
        /// </summary>
        int LeadStatusId = -1;

        private string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }
        private ObservableCollection<BusinessAddress> _businessAddress = new ObservableCollection<BusinessAddress>();
        public ObservableCollection<BusinessAddress> BusinessAddress
        {
            get { return _businessAddress; }
            set { SetProperty(ref _businessAddress, value); }
        }
        public CustomerModal objModel = new CustomerModal();
        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        public AData scanData;
        bool isEdit;
        CustomerModal _editCustomer;
        public ICommand NextBankDtlsCommand { get; set; }
        public ICommand AddBusinessCommand { get; set; }
        public ICommand RemoveAddress { get; set; }
        public ICommand TapLogoutCommand { get; set; }
        /// <summary>
        /// Passed under the Regex key. It is replaced by whatever arrives there, so it becomes null
        /// if the incoming value is not a Dictionary&lt;int, string&gt;.
        /// </summary>
        Dictionary<int, string> lstValidations = new Dictionary<int, string>();
        public BusinessAddressDetailsViewModel(INavigationService navigationService)
        {
            Title = "Create Contact";
            _navigationService = navigationService;
            NextBankDtlsCommand = new Command(MoveToBankDtls);
            AddBusinessCommand = new Command(GoToAddBusinessPage);
            RemoveAddress = new Command<BusinessAddress>(Remove);
            TapLogoutCommand = new Command(LogOut);
        }

        /// <summary>
        /// Bound with the tapped address as the parameter, and deletes only after the user answers
        /// Yes.
        /// </summary>
        async void Remove(BusinessAddress obj)
        {
            try
            {
                if (await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to delete", "Yes", "No"))
                {
                    BusinessAddress.Remove(obj);
                    // Wrapping the list in a new collection gives SetProperty a new reference, so
                    // a change is raised for BusinessAddress and anything bound to the property
                    // itself is refreshed too.
                    BusinessAddress = new ObservableCollection<BusinessAddress>(BusinessAddress);
                }
            }
            catch (Exception)
            {
            }
        }
        async void GoToAddBusinessPage(object obj)
        {
            try
            {
                // Skips the tap while an earlier navigation is running. The flag is cleared when
                // NavigateAsync returns or throws.
                if (!IsLoading)
                {
                    IsLoading = true;
                    NavigationParameters parameters = new NavigationParameters();
                    // Passes the live collection, not a copy. OnNavigatingTo adopts a collection
                    // under this key only if it holds at least one item.
                    parameters.Add("BusinessAddress",BusinessAddress);
                    parameters.Add("CustomerModel", objModel);
                    parameters.Add("LeadId", LeadId);
                    parameters.Add("LoanSegmentIndex", LoanSegmentIndex);
                    parameters.Add("scanData", scanData);
                    parameters.Add("IsContactEdit", isEdit);
                    parameters.Add("ContactEditModel", _editCustomer);
                    parameters.Add("ProductTypeId", ProductTypeId);
                    parameters.Add("LoanType", SelectedLoanType);
                    parameters.Add("LeadStatus", LeadStatusId);
                    parameters.Add("Regex", lstValidations);
                    await _navigationService.NavigateAsync("AddBusinessAddress", parameters);
                    IsLoading = false;
                }
            }
            catch (Exception)
            {
                IsLoading = false;
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public async void MoveToBankDtls()
        {
            try
            {
                if (!IsLoading)
                {
                    IsLoading = true;
                    // Snapshots the addresses into the customer model and into
                    // AppConstants.customerData. OnNavigatingTo reloads that shared list whenever
                    // a CustomerModel parameter comes back.
                    objModel.lstBusinessAddresses = BusinessAddress.ToList();
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("CustomerModel", objModel);
                    parameters.Add("LeadId", LeadId);
                    parameters.Add("scanData", scanData);
                    parameters.Add("IsContactEdit", isEdit);
                    parameters.Add("ContactEditModel", _editCustomer);
                    parameters.Add("ProductTypeId", ProductTypeId);
                    parameters.Add("LoanType", SelectedLoanType);
                    parameters.Add("LeadStatus", LeadStatusId);
                    parameters.Add("LoanSegmentIndex", LoanSegmentIndex);
                    AppConstants.customerData.lstBusinessAddresses = objModel.lstBusinessAddresses;
                    parameters.Add("Regex", lstValidations);
                    await _navigationService.NavigateAsync("CustomerBankDetailsPage", parameters);

                    IsLoading = false;
                }
            }
            catch (Exception)
            {
                IsLoading = false;
            }
        }

        async void LogOut()
        {
            if (await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
            {
                // Uses an absolute URI, so Prism rebuilds the navigation stack with the login page
                // instead of pushing onto the current stack.
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }

        /// <summary>
        /// Steps run in a fixed order, and later ones overwrite a BusinessAddress set by earlier
        /// ones. Example: editing a contact with 2 assigned addresses, together with a
        /// CustomerModel while AppConstants holds 3 addresses, ends with 3. A non-empty
        /// BusinessAddress parameter then wins over both.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count>0)
            {
                if (parameters.ContainsKey("LeadStatus"))
                {
                    // This cast, and those for LeadId and IsContactEdit, needs a boxed int or
                    // bool, or an InvalidCastException is thrown. Nothing in this method catches
                    // it.
                    LeadStatusId = (int)parameters["LeadStatus"];
                }
                if (parameters.ContainsKey("LoanSegmentIndex"))
                {
                    LoanSegmentIndex = parameters["LoanSegmentIndex"]as string;
                }
                if (parameters.ContainsKey("IsContactEdit"))
                {
                    isEdit = (bool)parameters["IsContactEdit"];
                    // Read without a key check. A missing or mistyped ContactEditModel gives null,
                    // and the edit branch is skipped.
                    _editCustomer = parameters["ContactEditModel"] as CustomerModal;
                    if (isEdit && _editCustomer!=null)
                    {
                        // Assigned addresses are loaded only when no working list came back from
                        // another page.
                        if (!parameters.ContainsKey("BusinessAddress"))
                        {
                            if (_editCustomer.lstAssignedBusinessAddresses != null)
                            {
                                BusinessAddress = new ObservableCollection<BusinessAddress>(_editCustomer.lstAssignedBusinessAddresses);
                            }
                        }
                    }
                }
                if (parameters.ContainsKey("ProductTypeId"))
                {
                    // Going through ToString accepts both an int and its text form. Any other text
                    // throws FormatException.
                    ProductTypeId = int.Parse(parameters["ProductTypeId"].ToString());
                }
                if (parameters.ContainsKey("LoanType"))
                {
                    SelectedLoanType = parameters["LoanType"].ToString();
                }
                if (parameters.ContainsKey("CustomerModel"))
                {
                    objModel = parameters["CustomerModel"] as CustomerModal;
                    if (AppConstants.customerData.lstBusinessAddresses!=null)
                    {
                        BusinessAddress = new ObservableCollection<BusinessAddress>(AppConstants.customerData.lstBusinessAddresses);
                    }
                }
                if (parameters.ContainsKey("LeadId"))
                {
                    LeadId = (int)parameters["LeadId"];
                }
                if (parameters.ContainsKey("BusinessAddress"))
                {
                    var offerList = parameters["BusinessAddress"] as ObservableCollection<BusinessAddress>;
                    if (offerList!=null)
                    {
                        // An empty list is ignored, which keeps whatever the earlier steps loaded.
                        if (offerList.Count>0)
                        {
                            BusinessAddress = offerList; 
                        }
                    }
                }
                if (parameters.ContainsKey("scanData"))
                {
                    scanData = parameters["scanData"] as AData;
                }
                if (parameters.ContainsKey("Regex"))
                {
                    lstValidations = parameters["Regex"] as Dictionary<int, string>;
                }
            }
        }
    }
}
