/*
 * View model for the contact step of customer creation. It fills its fields from the shared
 * AppConstants.customerData or from an edited customer, then checks mobile numbers and emails
 * against patterns passed in as "Regex". Valid values are written into the customer model and into
 * AppConstants.customerData. Most other parameters it receives are only held and then forwarded to
 * AddressDetailsPage, so the pages of the flow pass this state along in a chain.
 */
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using CRMApp.UtilityComponents;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class ContactDetailsPageViewModel : BindableBase, INavigationAware
    {
        INavigationService _navigationService { get; set; }
        /// <summary>
        /// Only LeadStatusId has an initializer, so it is -1 until a LeadStatus parameter arrives,
        /// while LeadId and ProductTypeId start at 0.
        /// </summary>
        int LeadId, ProductTypeId, LeadStatusId = -1;
        /// <summary>
        /// Likewise, only SelectedLoanType starts as an empty string; LoanSegmentIndex stays null
        /// unless it is passed.
        /// </summary>
        string LoanSegmentIndex, SelectedLoanType = string.Empty;
        bool editContact, isfromenquiry;
        Enquiries enquirydetails;
        /// <summary>
        /// model is the customer being built and is replaced by the CustomerModel parameter;
        /// _customerModel holds the customer being edited and is forwarded as ContactEditModel.
        /// </summary>
        CustomerModal model = new CustomerModal(), _customerModel;
        AData scanData;
        /// <summary>
        /// Patterns are read by position, not by key: the fourth entry checks mobile numbers and
        /// the ninth checks emails. The dictionary passed in therefore needs at least nine entries,
        /// in that order.
        /// </summary>
        Dictionary<int, string> lstValidations = new Dictionary<int, string>();

        private string _title;
        public string Title { get { return _title; } set { SetProperty(ref _title, value); } }
        private bool _isLoading;
        public bool IsLoading { get { return _isLoading; } set { SetProperty(ref _isLoading, value); } }
        private bool _isMobileEnabled = true;
        public bool IsMobileEnabled { get { return _isMobileEnabled; } set { SetProperty(ref _isMobileEnabled, value); } }
        private string _mobile;
        public string Mobile { get { return _mobile; } set { SetProperty(ref _mobile, value); } }
        private string _landlineNumber;
        public string LandlineNumber { get { return _landlineNumber; } set { SetProperty(ref _landlineNumber, value); } }
        private string _alternateMobile;
        public string AlternateMobile { get { return _alternateMobile; } set { SetProperty(ref _alternateMobile, value); } }
        private string _email;
        public string Email { get { return _email; } set { SetProperty(ref _email, value); } }
        private string _alternateEmail;
        public string AlternateEmail { get { return _alternateEmail; } set { SetProperty(ref _alternateEmail, value); } }
        private string _familyBack;
        public string FamilyBack { get { return _familyBack; } set { SetProperty(ref _familyBack, value); } }

        public ICommand AddressNextCommand { get; set; }
        public ICommand TapLogoutCommand { get; set; }

        public ContactDetailsPageViewModel(INavigationService navigationService)
        {
            Title = "Create Contact";
            _navigationService = navigationService;
            AddressNextCommand = new Command(AddressDetailsPage);
            TapLogoutCommand = new Command(LogOut);
        }

        public void OnNavigatedFrom(INavigationParameters parameters) { }

        public void OnNavigatedTo(INavigationParameters parameters) { }

        public void OnNavigatingTo(INavigationParameters parameters)
        {
            // The fields come from AppConstants.customerData, not from the passed model, so values
            // this page stored there on an earlier visit show again.
            if (parameters.ContainsKey("CustomerModel"))
            {
                model = parameters["CustomerModel"] as CustomerModal;
                if (AppConstants.customerData != null)
                    PopulateData(AppConstants.customerData);
            }
            if (parameters.ContainsKey("LeadId"))
                LeadId = (int)parameters["LeadId"];
            if (parameters.ContainsKey("LoanSegmentIndex"))
                LoanSegmentIndex = parameters["LoanSegmentIndex"] as string;
            if (parameters.ContainsKey("LeadStatus"))
                LeadStatusId = (int)parameters["LeadStatus"];
            if (parameters.ContainsKey("scanData"))
                scanData = parameters["scanData"] as AData;
            if (parameters.ContainsKey("ProductTypeId"))
                ProductTypeId = Int32.Parse(parameters["ProductTypeId"].ToString());
            if (parameters.ContainsKey("LoanType"))
                SelectedLoanType = parameters["LoanType"].ToString();
            // Runs after the CustomerModel branch, so an edited customer's values overwrite those
            // taken from customerData.
            if (parameters.ContainsKey("IsContactEdit"))
            {
                editContact = (bool)parameters["IsContactEdit"];
                _customerModel = parameters["ContactEditModel"] as CustomerModal;
                if (_customerModel != null)
                {
                    PopulateData(_customerModel);
                    // The mobile field stays editable only when the edited customer has no number,
                    // because a positive ContactNumber fills Mobile.
                    IsMobileEnabled = string.IsNullOrEmpty(Mobile);
                }
            }
            if (parameters.ContainsKey("IsFromEnquiry"))
                isfromenquiry = bool.Parse(parameters["IsFromEnquiry"].ToString());
            if (parameters.ContainsKey("EnquiryDetails"))
                enquirydetails = parameters["EnquiryDetails"] as Enquiries;
            if (parameters.ContainsKey("Regex"))
                lstValidations = parameters["Regex"] as Dictionary<int, string>;
        }

        void PopulateData(CustomerModal data)
        {
            try
            {
                // A zero or negative number leaves Mobile empty; for example, 0 does not show as
                // "0".
                Mobile = data.ContactNumber > 0 ? data.ContactNumber.ToString() : string.Empty;
                LandlineNumber = data.LandLineNumber;
                AlternateMobile = data.AlternateMobileNo;
                Email = data.Email;
                AlternateEmail = data.CustomerDetail?.AlternateEmail;
                FamilyBack = data.CustomerDetail?.FamilyBackground;
            }
            catch (Exception) { }
        }

        private async void AddressDetailsPage()
        {
            try
            {
                // The IsLoading guard ignores taps while a previous navigation is still running.
                if (!IsLoading)
                {
                    // Mobile is required; the alternate mobile and both emails are checked only
                    // when they are filled.
                    if (string.IsNullOrEmpty(Mobile))
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Please enter mobile number", "Ok");
                        return;
                    }
                    // With fewer than four patterns, ElementAt throws; with lstValidations null,
                    // the pattern is null and IsMatch throws. Both cases end in the catch below
                    // with no message to the user.
                    if (!Regex.IsMatch(Mobile, lstValidations?.ElementAt(3).Value))
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Please enter valid mobile number", "Ok");
                        return;
                    }
                    if (!string.IsNullOrEmpty(AlternateMobile) && !Regex.IsMatch(AlternateMobile, lstValidations?.ElementAt(3).Value))
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Please enter valid alternate mobile number", "Ok");
                        return;
                    }
                    if (!string.IsNullOrEmpty(Email) && !Regex.IsMatch(Email, lstValidations?.ElementAt(8).Value))
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Please enter valid email", "Ok");
                        return;
                    }
                    if (!string.IsNullOrEmpty(AlternateEmail) && !Regex.IsMatch(AlternateEmail, lstValidations?.ElementAt(8).Value))
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Please enter valid alternate email", "Ok");
                        return;
                    }
                    // The busy flag is set only after every check passes, so a rejected entry can
                    // be retried at once.
                    IsLoading = true;
                    // Converts the text to a number, so leading zeros are lost: "0987654321" is
                    // stored as 987654321. Text that is not a plain integer throws into the catch.
                    model.ContactNumber = Convert.ToInt64(Mobile);
                    model.LandLineNumber = LandlineNumber;
                    model.AlternateMobileNo = AlternateMobile;
                    model.Email = Email;
                    if (model.CustomerDetail == null)
                        model.CustomerDetail = new CustomerDetail();
                    model.CustomerDetail.AlternateEmail = AlternateEmail;
                    model.CustomerDetail.FamilyBackground = FamilyBack;

                    var navigationParams = new NavigationParameters();
                    navigationParams.Add("CustomerModel", model);
                    navigationParams.Add("LeadId", LeadId);
                    navigationParams.Add("scanData", scanData);
                    navigationParams.Add("IsContactEdit", editContact);
                    navigationParams.Add("ContactEditModel", _customerModel);
                    navigationParams.Add("ProductTypeId", ProductTypeId);
                    navigationParams.Add("LoanSegmentIndex", LoanSegmentIndex);
                    navigationParams.Add("LoanType", SelectedLoanType);
                    navigationParams.Add("LeadStatus", LeadStatusId);
                    if (isfromenquiry == true)
                    {
                        navigationParams.Add("IsFromEnquiry", isfromenquiry);
                        navigationParams.Add("EnquiryDetails", enquirydetails);
                    }
                    // Mirrors the contact fields into the shared customerData that OnNavigatingTo
                    // reads back; CustomerDetail is shared by reference, not copied. A null
                    // customerData throws here, before any navigation.
                    AppConstants.customerData.ContactNumber = model.ContactNumber;
                    AppConstants.customerData.LandLineNumber = model.LandLineNumber;
                    AppConstants.customerData.AlternateMobileNo = model.AlternateMobileNo;
                    AppConstants.customerData.Email = model.Email;
                    AppConstants.customerData.CustomerDetail = model.CustomerDetail;
                    navigationParams.Add("Regex", lstValidations);
                    await _navigationService.NavigateAsync("AddressDetailsPage", navigationParams);
                    // Cleared only after NavigateAsync completes, so the button stays blocked
                    // during the page change.
                    IsLoading = false;
                }
            }
            catch (Exception) { IsLoading = false; }
        }

        /// <summary>
        /// Unlike AddressDetailsPage, logout does not check IsLoading; the absolute URI replaces
        /// the navigation stack with the login page.
        /// </summary>
        private async void LogOut()
        {
            bool isClose = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
            if (isClose)
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }
    }
}
