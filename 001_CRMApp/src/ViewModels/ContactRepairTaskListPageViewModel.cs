/*
 * Shows the contacts waiting for repair and opens the selected one for editing. The list arrives
 * in OnNavigatingTo as a List of ContactRepairModel under the "ContactEditModel" key and is
 * wrapped in a new observable collection. Tapping an item clears the shared customer state, then
 * navigates to CreateCustomerDetailsPage with the item's ids and the edit flag set.
 */
using CRMApp.Models.CRM;
using CRMApp.UtilityComponents;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Prism.Mvvm;
using CRMApp.ServiceCalls;
using Xamarin.Forms;
using Newtonsoft.Json;
using Microsoft.AppCenter.Analytics;
using CRMApp.Models;
using Newtonsoft.Json.Linq;

namespace CRMApp.ViewModels
{
    public class ContactRepairTaskListPageViewModel : BindableBase, INavigationAware
    {
        bool _IsLoading;
        public INavigationService _navigationService { get; set; }
        private ObservableCollection<ContactRepairModel> _contactsSource = new ObservableCollection<ContactRepairModel>();
        public string Title { get; set; }
        public bool IsLoading { get { return _IsLoading; } set { SetProperty(ref _IsLoading, value); } }
        public ObservableCollection<ContactRepairModel> contactsSource { get { return _contactsSource; } set { SetProperty(ref _contactsSource, value); } }

        public ICommand TapItem { get; set; }
        public ICommand TapLogoutCommand { get; set; }

        public ContactRepairTaskListPageViewModel(INavigationService navigationService)
        {
            Title = "Contact Repair";
            _navigationService = navigationService;
            TapItem = new Command<ContactRepairModel>(TapItemMethod);
            TapLogoutCommand = new Command(LogOut);
        }
        private async void LogOut()
        {
            // Logout is ignored while an item navigation is in progress.
            if (!IsLoading)
            {
                if (await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
                {
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
            }
        }
        private async void TapItemMethod(ContactRepairModel Item)
        {
            // The IsLoading guard stops repeated taps from opening the details page more than
            // once.
            if (!IsLoading)
            {
                IsLoading = true;
                // Clearing these shared values first means no customer data or lead-edit flag left
                // over from an earlier flow is carried into the edit page.
                AppConstants.customerData = null;
                AppConstants.IsContactEditFromLead = false;
                NavigationParameters scanParams = new NavigationParameters();
                // CustomerId and WorkflowDataId identify the contact and its repair entry to the
                // next page.
                scanParams.Add("ContactId", Item.CustomerId);
                scanParams.Add("ContactRepairID", Item.WorkflowDataId);
                scanParams.Add("IsContactEdit", true);
                await _navigationService.NavigateAsync("CreateCustomerDetailsPage", scanParams);
                IsLoading = false;
            }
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
                if (parameters.ContainsKey("ContactEditModel"))
                {
                    // If the value is not a List of ContactRepairModel, the as-cast gives null and
                    // the ObservableCollection constructor throws ArgumentNullException.
                    List<ContactRepairModel> Models = parameters["ContactEditModel"] as List<ContactRepairModel>;
                    contactsSource = new ObservableCollection<ContactRepairModel>(Models);
                }
            }
        }
    }
}
