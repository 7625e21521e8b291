/*
 * Backs the vendor view screen with a fixed title and a logout command. The Prism navigation hooks
 * are empty, so nothing is read from incoming parameters.
 */
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class VendorViewPageViewModel : BindableBase, INavigationAware
    {
        #region Private Variables

        private INavigationService _navigationService;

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

        public ICommand TapLogoutCommand { get; set; }

        #endregion

        #region Constructor
        public VendorViewPageViewModel(INavigationService navigationService)
        {
            Title = "Vendors View";
            _navigationService = navigationService;

            TapLogoutCommand = new Command(LogOut);
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Asks for confirmation first. Only a Yes answer navigates, and the absolute route makes
        /// the login page the new root of the stack.
        /// </summary>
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
