/*
 * Supplies the reports page with its Title and a logout command that asks for confirmation before
 * returning to the login page.
 */
using CRMApp.Models;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Microcharts;
using Newtonsoft.Json;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CRMApp.ViewModels
{
	public class CRMDashbordPageViewModel : BindableBase
    {
        INavigationService _navigationService;
        bool _isLoading = false;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        public ICommand TapLogoutCommand { get; set; }

        string title;
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }
        public CRMDashbordPageViewModel(INavigationService navigationService)
        {
            Title = "Reports";
            _navigationService = navigationService;

            TapLogoutCommand = new Command(LogOut);
        }

        /// <summary>
        /// IsLoading is public and is not set within this class, so the prompt is skipped only when
        /// something else sets it. A confirmed logout navigates to an absolute URI, which in Prism
        /// replaces the navigation stack.
        /// </summary>
        async void LogOut()
        {
            if (!IsLoading)
            {
                bool result = await App.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
                if (result)
                {
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
            }
        }
    }
}
