/*
 * Loads one customer bank-update record for a task passed in by navigation and shows it in a
 * bindable list. OnNavigatingTo reads the task model, fetches the record through
 * CRMCalls.GetCustomerBankModelByEntityId using the task's customer and task-data ids, and
 * deserializes the JSON into a CustomerBankUpdateTaskModel. Tapping the item forwards that record
 * to the BankUpdateApproval page. Logout asks for confirmation first, and IsLoading blocks it
 * while a fetch is running.
 */
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;

namespace CRMApp.ViewModels
{
    public class BankUpdateCustomersViewModel : BindableBase, INavigationAware
    {
         /// <summary>
         /// Set from the BulkTaskModel navigation parameter; supplies the two ids for the fetch.
         /// </summary>
         CRMApp.Models.CRM.LeadTaskTodoModel leadTaskTodoModel;

        INavigationService _navigationService { get; set; }
        IPageDialogService _pageDialogService { get; set; }

        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        /// <summary>
        /// The list is cleared and refilled in place, so the bound view gets Clear and Add
        /// notifications; it holds at most one record per navigation.
        /// </summary>
        private ObservableCollection<CustomerBankUpdateTaskModel> _customerBankUpdateTaskModels = new ObservableCollection<CustomerBankUpdateTaskModel>();

        public ObservableCollection<CustomerBankUpdateTaskModel> BankUpdateCustomers
        {
            get { return _customerBankUpdateTaskModels; }
            set { SetProperty(ref _customerBankUpdateTaskModels, value); }
        }
        public ICommand TapItem { get; set; }

        public ICommand TapLogoutCommand { get; set; }

        public BankUpdateCustomersViewModel(INavigationService navigationService, IPageDialogService pageDialogService)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            // The command parameter is the tapped record, which is forwarded as is.
            TapItem = new Command<CustomerBankUpdateTaskModel>(GoToBankUpdate);
            TapLogoutCommand = new Command(LogOut);
        }

        private async void GoToBankUpdate(CustomerBankUpdateTaskModel item)
        {
            try
            {
                var navigationParams = new NavigationParameters();
                // The record goes under the key BankUpdateCustomer to the page registered as
                // BankUpdateApproval.
                navigationParams.Add("BankUpdateCustomer", item);
                await _navigationService.NavigateAsync("BankUpdateApproval", navigationParams);
            }
            catch (Exception ex)
            { }
        }
        private async void LogOut()
        {
            // A logout tap while a fetch is running is ignored without a prompt.
            if (!IsLoading)
            {
                bool answer = await _pageDialogService.DisplayAlertAsync("", "Are you sure you want to logout?", "Yes", "No");

                if (answer == true)
                {
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
            }
        }
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public async void OnNavigatingTo(INavigationParameters parameters)
        {
            // Loading happens only when at least one parameter is present; otherwise the list
            // keeps its earlier contents.
            if (parameters.Count > 0)
            {
                leadTaskTodoModel = parameters["BulkTaskModel"] as CRMApp.Models.CRM.LeadTaskTodoModel;
                try
                {
                    if (leadTaskTodoModel != null)
                    {
                        IsLoading = true;
                        // Cleared before the await so a repeat navigation does not show the
                        // previous record while the new one loads.
                        BankUpdateCustomers.Clear();
                        var result = await CRMCalls.GetCustomerBankModelByEntityId(leadTaskTodoModel.CustomerId,leadTaskTodoModel.TaskDataId);

                        if (result != null)
                        {
                            // The response is first parsed as a JObject, so text that is not a
                            // JSON object throws into the catch and nothing is added.
                            var customerBankUpdateTaskModel = JsonConvert.DeserializeObject<CustomerBankUpdateTaskModel>(JObject.Parse(result).ToString());
                            BankUpdateCustomers.Add(customerBankUpdateTaskModel);
                        }
                    }
                }
                catch (Exception ex)
                { }
            }
            // Runs after the try/catch in every case, including a null result, an exception or no
            // parameters.
            IsLoading = false;
        }
    }
}
