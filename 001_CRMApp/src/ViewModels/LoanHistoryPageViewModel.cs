/*
 * Shows a customer's loan history on a read-only page. The rows arrive under "ContactViewData"
 * before the page appears and are bound through Customerhistory. Logout asks for confirmation,
 * then resets navigation to the login page.
 */
using Prism.Mvvm;
using Prism.Navigation;
using CRMApp.Models.CRM;
using System.Collections.Generic;
using System.Windows.Input;
using CRMApp.Views;
using Xamarin.Forms;
using Prism;

namespace CRMApp.ViewModels
{
    public class LoanHistoryPageViewModel: BindableBase, INavigationAware
    {
        private INavigationService _navigationService;
        private string _title = "Loan History";
        public string Title
        {
            get => _title;
            set { SetProperty(ref _title, value); }
        }

        private List<LstCustomerhistory> _Customerhistory = new List<LstCustomerhistory>();
        public List<LstCustomerhistory> Customerhistory
        {
            get => _Customerhistory;
            set { SetProperty(ref _Customerhistory, value); }
        }
        public ICommand TapLogoutCommand { get; set; }

        public LoanHistoryPageViewModel(INavigationService navigationService)
        {
            Title = "Loan History";
            TapLogoutCommand = new Command(LogOut);
            _navigationService = navigationService;
        }
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
          
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
             
        }

        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                // Any parameter triggers this read. A value under the key that is not a list of
                // LstCustomerhistory yields null through the as-cast, leaving the page with no
                // list.
                Customerhistory = parameters["ContactViewData"] as List<LstCustomerhistory>;
            }
        }

        /// <summary>
        /// Runs as the command's async void handler. Only a "Yes" answer navigates, and the
        /// absolute URI makes the login page the new root of the stack.
        /// </summary>
        private async void LogOut()
        {
            var confirm = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");

            if (confirm)
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
             
        }
    }
}
