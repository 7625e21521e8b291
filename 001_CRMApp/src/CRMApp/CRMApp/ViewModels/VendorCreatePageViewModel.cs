/*
 * Backs a vendor entry form. The constructor builds the state picker items from the States enum
 * descriptions and the branch picker items from the company roles in the logged-in user's model,
 * so AppConstants.loginModel must be set before this page is created. Entering a six-character pin
 * code runs PinChanged, which looks the code up through CRMCalls, fills City and selects the
 * matching state. SelState is the picker's index into States, with -1 meaning nothing is selected.
 */
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class VendorCreatePageViewModel : BindableBase, INavigationAware
    {
        #region Private Variables

        private INavigationService _navigationService;
        /// <summary>
        /// Starts at -1 so the state picker opens with no selection.
        /// </summary>
        private int _selState = -1;
        /// <summary>
        /// Maps each enum member's integer value to its description text. Only the values are used,
        /// to build States.
        /// </summary>
        Dictionary<int, string> states = new Dictionary<int, string>();
        List<CompanyRole> _lstRoles = new List<CompanyRole>();
        #endregion

        #region Public Variables
        bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        /// <summary>
        /// Holds a position in States, not an enum value. FindIndex gives -1 when the returned
        /// state name matches no entry, which shows as no selection.
        /// </summary>
        public int SelState
        {
            get { return _selState; }
            set { SetProperty(ref _selState, value); }
        }

        /// <summary>
        /// These are plain auto-properties without change notification, set once in the constructor
        /// before the view binds to them.
        /// </summary>
        public List<string> BranchNames { get; set; }
        public List<string> States { get; set; }
        public string PinCode
        {
            get { return _pinCode; }
            set { SetProperty(ref _pinCode, value); }
        }
        string _pinCode;

        public string VendorName
        {
            get { return _vendorName; }
            set { SetProperty(ref _vendorName, value); }
        }
        string _vendorName;

        public string Contact
        {
            get { return _contact; }
            set { SetProperty(ref _contact, value); }
        }
        string _contact;

        public string City
        {
            get { return _city; }
            set { SetProperty(ref _city, value); }
        }
        string _city;

        public string Address
        {
            get { return _address; }
            set { SetProperty(ref _address, value); }
        }
        string _address;

        public string Area
        {
            get { return _area; }
            set { SetProperty(ref _area, value); }
        }
        string _area;

        public List<CompanyRole> companyRoles
        {
            get { return _lstRoles; }
            set { SetProperty(ref _lstRoles, value); }
        }

        public ICommand TapLogoutCommand { get; set; }
        public ICommand CreateVendorCommand { get; set; }
        public ICommand PincodeChanged { get; set; }

        #endregion

        #region Constructor

        public VendorCreatePageViewModel(INavigationService navigationService)
        {
            Title = "Vendor Creation";
            _navigationService = navigationService;

            TapLogoutCommand = new Command(LogOut);
            CreateVendorCommand = new Command(CreateVendor);
            PincodeChanged = new Command(PinChanged);

            foreach (var item in Enum.GetValues(typeof(States)))
                states.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());

            States = states.Select(a => a.Value).ToList();
            // BranchNames and companyRoles come from the same CompanyRoles sequence in the same
            // order, so an index chosen in the branch picker also picks out the matching
            // CompanyRole.
            BranchNames = AppConstants.loginModel.CompanyRoles.Select(a => a.RoleName).ToList();
            companyRoles = AppConstants.loginModel.CompanyRoles.ToList();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// For example, "56000" (five characters) does nothing, while "560001" is converted to
        /// 560001 and looked up. Non-digit text makes Convert.ToInt32 throw, and the catch reports
        /// that to App Center tagged with the view model name and "AddressAreaCitySearch".
        /// IsLoading drops a change that arrives while a lookup is still running.
        /// </summary>
        private async void PinChanged(object obj)
        {
            if (this.PinCode.Length == 6 && !IsLoading)
            {
                IsLoading = true;
                try
                {
                    var addressResponse = await CRMCalls.GetCustomerAddressByPinCode(Convert.ToInt32(PinCode));
                    if (addressResponse != null)
                    {
                        var areas = JsonConvert.DeserializeObject<List<Area>>(addressResponse);
                        if (areas != null && areas.Count > 0)
                        {
                            // Only the first returned area is used, for both the town and the
                            // state, even when the pin code maps to several areas.
                            City = areas.FirstOrDefault().Town;
                            // The comparison ignores case, so a response whose state name differs
                            // from the enum description only in letter case still selects that
                            // entry.
                            SelState = States.FindIndex(x => x.Equals(areas.FirstOrDefault().State, StringComparison.OrdinalIgnoreCase));
                        }
                        else
                        {
                            // Reached when the response deserializes to a null or empty list. It
                            // clears any city and state left over from an earlier pin code,
                            // whereas a null response string changes nothing.
                            await App.Current.MainPage.DisplayAlert("", "No address found for given pincode", "Ok");
                            City = "";
                            SelState = -1;
                        }
                    }
                }
                catch (Exception ex)
                {
                    var props = new Dictionary<string, string> { { nameof(VendorCreatePageViewModel), "AddressAreaCitySearch" } };
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, props);
                }
                IsLoading = false;
            }
        }

        private void CreateVendor(object obj)
        {
        }

        private async void LogOut()
        {
            if (await App.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }
        #endregion

        #region INavigatingAware implementation
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(INavigationParameters parameters)
        {
        }

        #endregion
    }
}
