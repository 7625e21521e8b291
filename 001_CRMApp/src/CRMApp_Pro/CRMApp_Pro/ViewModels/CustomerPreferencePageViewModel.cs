/*
 * Shows the signed-in user's preference details and a detail-view toggle on one page. The
 * constructor copies organisation, name, first role and mobile number from AppConstants.loginModel
 * into a PreferenceModel. It also seeds IsDetailedView from the shared AppConstants.IsDetailView
 * flag, and OnNavigatedFrom writes the toggle back so the choice outlives the page. LogOut asks
 * for confirmation before going to the login page.
 */
using CRMApp.Models;
using CRMApp.UtilityComponents;
using CRMApp.Views;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Prism.Navigation;
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class CustomerPreferencePageViewModel : Prism.Mvvm.BindableBase, INavigationAware
    {
        INavigationService _navigationService { get; set; }
        #region Properties

        #region public properties
        string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        PreferenceModel prefModel = new PreferenceModel();
        public PreferenceModel Preference
        {
            get => prefModel;
            set => SetProperty(ref prefModel, value);
        }

        bool _isDetailedView;
        public bool IsDetailedView
        {
            get => _isDetailedView;
            set => SetProperty(ref _isDetailedView, value);
        }

        #endregion

        #region Commands
        public ICommand TapLogoutCommand { get; set; }

        #endregion

        #endregion

        #region Constructor
        public CustomerPreferencePageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "User Preference";
            TapLogoutCommand = new Command(LogOut);
            // Reads the shared flag so the toggle starts where the user last left it.
            IsDetailedView = AppConstants.IsDetailView;
            // AppConstants.loginModel must be set before this page is built; UserRole becomes null
            // when UserRoles is empty, because of FirstOrDefault.
            PreferenceModel pm = new PreferenceModel
            {
                OrgName = AppConstants.loginModel.orgName,
                Name = AppConstants.loginModel.fullname,
                UserRole = AppConstants.loginModel.UserRoles.FirstOrDefault(),
                MobileNo = AppConstants.loginModel.mobile
            };
            Preference = pm;
        }
        #endregion

        #region Implemented Methods
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // The toggle is written back only when leaving the page, so AppConstants does not see
            // changes made while the page is open until then.
            AppConstants.IsDetailView = IsDetailedView;
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(INavigationParameters parameters)
        {
        }
        #endregion

        #region Commands
        private async void LogOut()
        {
            if (await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
            {
                // The absolute URI makes Prism replace the navigation stack with the login page
                // rather than push onto it.
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }

        }
        #endregion
    }
}
