/*
 * Shows a lead's workflow status history on a read-only page. The entries arrive under
 * "ContactViewData" before the page appears and are bound through LeadWFHistory. Logout asks for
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
    public class LeadStatusPageViewModel : BindableBase, INavigationAware
    {
        private INavigationService _navigationService;
        private string _title = "Lead Status";
        public string Title
        {
            get => _title;
            set { SetProperty(ref _title, value); }
        }

        private List<LstLeadWFHistory> _leadWFHistory = new List<LstLeadWFHistory>();
        public List<LstLeadWFHistory> LeadWFHistory
        {
            get => _leadWFHistory;
            set { SetProperty(ref _leadWFHistory, value); }
        }

        public ICommand TapLogoutCommand { get; set; }

        public LeadStatusPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Lead Status"; 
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
                // Any parameter triggers this read. A value under the key that is not a list of
                // LstLeadWFHistory yields null through the as-cast, which clears the bound list.
                LeadWFHistory = parameters["ContactViewData"] as List<LstLeadWFHistory>;
            }
        }

        /// <summary>
        /// Runs as the command's async void handler. Declining the alert does nothing, and
        /// confirming navigates by absolute URI, which replaces the stack with the login page.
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
