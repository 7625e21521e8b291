/*
 * Shows a lead's history rows on a read-only page. The rows arrive under "ContactViewData" before
 * the page appears and are exposed through the bindable LeadHistory property. Logout asks for
 * confirmation, then resets navigation to the login page.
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
    public class LeadHistoryPageViewModel : BindableBase, INavigationAware
    {
        private INavigationService _navigationService;
        private List<LstLeadHistoryModel> _leadHistory = new List<LstLeadHistoryModel>(); 
        public List<LstLeadHistoryModel> LeadHistory
        {
            get => _leadHistory;
            set { SetProperty(ref _leadHistory, value); }
        }

        private string _title = "Lead History";
        public string Title
        {
            get => _title;
            set { SetProperty(ref _title, value); }
        }

        public ICommand TapLogoutCommand { get; set; }

        public LeadHistoryPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Lead History";
            TapLogoutCommand = new Command(LogOut);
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
                // Any parameter at all triggers this read. If the value is not a list of
                // LstLeadHistoryModel, the as-cast yields null and LeadHistory becomes null.
                LeadHistory = parameters["ContactViewData"] as List<LstLeadHistoryModel>;
            }
        }

        /// <summary>
        /// Runs as the command's async void handler. The absolute URI rebuilds the navigation stack
        /// with the login page as its root, and only after the user picks "Yes".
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
