/*
 * Holds the list of contact references collected while creating or editing a customer, and carries
 * the rest of the form's state from page to page. OnNavigatingTo copies the incoming parameters
 * into fields. The add command sends that state, including the live reference collection, to the
 * AddContactReference page. The next command first copies the references into the customer model
 * and into the shared AppConstants.customerData, then sends the same state on to KYCDetails.
 * IsLoading works as a re-entry guard for both of these navigations.
 */
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.UtilityComponents;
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
    public class ContactReferencesViewModel : BindableBase, INavigationAware
    {
        #region Properties

        int LeadId;
        string LoanSegmentIndex;
        int ProductTypeId;
        string _title;
        bool _isLoading;
        public AData scanData;
        bool isEdit;
        CustomerModal _editCustomer;
        INavigationService _navigationService { get; set; }
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }
        public ObservableCollection<ContactReference> ContactReferences { get { return _contactReferences; } set { SetProperty(ref _contactReferences, value); } }
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        #endregion
        #region Methods
        public ICommand NextKYCDtlsCommand { get; set; }
        public ICommand AddReferenceCommand { get; set; }
        public ICommand RemoveContactReference { get; set; }
        public ICommand TapLogoutCommand { get; set; }
        string SelectedLoanType = "";
        private ObservableCollection<ContactReference> _contactReferences = new ObservableCollection<ContactReference>();
        public CustomerModal objModel = new CustomerModal();
        /// <summary>
        /// Stays -1 until a "LeadStatus" parameter arrives, and is forwarded to the next page
        /// either way.
        /// </summary>
        int LeadStatusId = -1;
        /// <summary>
        /// Received under the "Regex" key and forwarded unchanged to both follow-on pages; this
        /// class never reads the entries itself.
        /// </summary>
        Dictionary<int, string> lstValidations = new Dictionary<int, string>();
        public ContactReferencesViewModel(INavigationService navigationService)
        {
            Title = "Create Contact";
            _navigationService = navigationService;

            NextKYCDtlsCommand = new Command(MoveToKYC);
            AddReferenceCommand = new Command(GoToAddReferencePage);
            RemoveContactReference = new Command<ContactReference>(RemoveContact);

            TapLogoutCommand = new Command(LogOut);
        }
        private async void RemoveContact(ContactReference obj)
        {
            try
            {
                // The reference is removed only after the user confirms the prompt.
                if (await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("", "Are you sure you want to delete", "Yes", "No"))
                {
                    ContactReferences.Remove(obj);
                    // Replacing the collection with a copy raises a change notification for the
                    // ContactReferences property itself, not just a collection-changed event, so
                    // bindings to the property pick up the new instance.
                    ContactReferences = new ObservableCollection<ContactReference>(ContactReferences);
                }
            }
            catch (Exception ex)
            {

            }
        }
        private async void GoToAddReferencePage(object obj)
        {
            try
            {
                // Ignores the command while a navigation is already running, so a double tap
                // cannot push the page twice.
                if (!IsLoading)
                {
                    IsLoading = true;
                    NavigationParameters _params = new NavigationParameters();
                    _params.Add("CustomerModel", objModel);
                    // Passes the same collection instance this view model holds, not a copy, so
                    // any change made to that instance elsewhere also shows up here.
                    _params.Add("ContactReference", ContactReferences);
                    _params.Add("LeadId", LeadId);
                    _params.Add("LoanSegmentIndex", LoanSegmentIndex);
                    _params.Add("scanData", scanData);
                    _params.Add("IsContactEdit", isEdit);
                    _params.Add("ContactEditModel", _editCustomer);
                    _params.Add("ProductTypeId", ProductTypeId);
                    _params.Add("LoanType", SelectedLoanType);
                    _params.Add("LeadStatus", LeadStatusId);
                    _params.Add("Regex", lstValidations);
                    await _navigationService.NavigateAsync("AddContactReference", _params);
                    IsLoading = false;
                }
            }
            catch (Exception ex)
            {
                // Clears the flag on failure as well, otherwise both navigation commands would
                // stay blocked.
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
        /// The order of these checks decides where ContactReferences comes from, because later
        /// assignments win. The edit model's list is used only when no "ContactReference" key is
        /// present. A "CustomerModel" key then reloads the list from AppConstants.customerData when
        /// that list is non-null. An explicit "ContactReference" collection overrides both. For
        /// example, returning with CustomerModel and ContactReference ends with the passed
        /// collection.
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
                if (parameters.ContainsKey("IsContactEdit"))
                {
                    isEdit = (bool)parameters["IsContactEdit"];
                    // ContactEditModel is read whenever IsContactEdit is present; the as-cast
                    // yields null if the value is missing or of another type.
                    _editCustomer = parameters["ContactEditModel"] as CustomerModal;
                    if (_editCustomer != null && !parameters.ContainsKey("ContactReference"))
                    {
                        if (_editCustomer.lstContactReferences != null)
                        {
                            ContactReferences = new ObservableCollection<ContactReference>(_editCustomer.lstContactReferences);
                        }
                    }
                }
                if (parameters.ContainsKey("ProductTypeId"))
                {
                    // Going through ToString accepts either a boxed int or a numeric string; a
                    // non-numeric value throws FormatException.
                    ProductTypeId = int.Parse(parameters["ProductTypeId"].ToString());
                }
                if (parameters.ContainsKey("LoanType"))
                {
                    SelectedLoanType = parameters["LoanType"].ToString();
                }
                if (parameters.ContainsKey("CustomerModel"))
                {
                    objModel = parameters["CustomerModel"] as CustomerModal;

                    if (AppConstants.customerData.lstContactReferences != null)
                    {
                        ContactReferences = new ObservableCollection<ContactReference>(AppConstants.customerData.lstContactReferences);
                    }
                }
                if (parameters.ContainsKey("LeadId"))
                {
                    LeadId = (int)parameters["LeadId"];
                }
                if (parameters.ContainsKey("ContactReference"))
                {
                    ContactReferences = parameters["ContactReference"] as ObservableCollection<ContactReference>;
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


        private async void MoveToKYC()
        {
            try
            {
                if (!IsLoading)
                {
                    IsLoading = true;
                    // Takes a snapshot with ToList, so the model keeps a plain list that later
                    // edits to the observable collection do not change.
                    objModel.lstContactReferences = ContactReferences.ToList();

                    NavigationParameters _params = new NavigationParameters();
                    _params.Add("CustomerModel", objModel);
                    _params.Add("LeadId", LeadId);
                    _params.Add("LoanSegmentIndex", LoanSegmentIndex);
                    _params.Add("scanData", scanData);
                    _params.Add("IsContactEdit", isEdit);
                    _params.Add("ContactEditModel", _editCustomer);
                    _params.Add("ProductTypeId", ProductTypeId);
                    _params.Add("LoanType", SelectedLoanType);
                    _params.Add("LeadStatus", LeadStatusId);
                    // Storing the list in the shared customer data lets a later arrival here with
                    // a "CustomerModel" key restore the same references.
                    AppConstants.customerData.lstContactReferences = objModel.lstContactReferences;
                    _params.Add("Regex", lstValidations);
                    await _navigationService.NavigateAsync("KYCDetails", _params);
                    IsLoading = false;
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
            }
        }
        #endregion
        private async void LogOut()
        {
            if (await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }
    }
}
