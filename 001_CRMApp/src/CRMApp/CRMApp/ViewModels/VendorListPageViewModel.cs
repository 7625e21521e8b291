/*
 * Backs the vendor list screen with a fixed title and two commands: one pushes VendorCreatePage,
 * and the other asks for confirmation before returning to the login page. Its Prism navigation
 * hooks are empty, so incoming parameters are not read.
 */
using Prism.AppModel;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class VendorListPageViewModel : BindableBase, INavigationAware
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
        public ICommand AddVendorCommand { get; set; }

        #endregion

        #region Constructor

        public VendorListPageViewModel(INavigationService navigationService)
        {
            Title = "Vendors List";
            _navigationService = navigationService;

            AddVendorCommand = new Command(AddVendor);
            TapLogoutCommand = new Command(LogOut);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Only a Yes answer navigates. The absolute route replaces the whole stack with the login
        /// page, so back cannot return to the vendor list.
        /// </summary>
        private async void LogOut()
        {
            if (await App.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }
        /// <summary>
        /// Pushes VendorCreatePage relative to the current page with no parameters, so it lands on
        /// top of this list and back returns here. That view model fills its pickers from the login
        /// model on its own. A failed navigation is caught and ignored.
        /// </summary>
        private async void AddVendor(object obj)
        {
            try
            {
                await _navigationService.NavigateAsync("VendorCreatePage");
            }
            catch (Exception ex)
            { }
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
