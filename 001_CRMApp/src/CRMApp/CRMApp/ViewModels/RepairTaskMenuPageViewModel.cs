/*
 * Backs a menu that offers two repair-task lists and a logout. IsLoading acts as a busy flag: each
 * command does nothing while it is true, and the two list commands set it before awaiting, so
 * repeated taps cannot start a second navigation. The lead path navigates at once with a flag
 * parameter. The contact path first fetches customers under repair and opens their list only when
 * the result is non-empty. The navigation lifecycle methods are empty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using CRMApp.ServiceCalls;
using Newtonsoft.Json;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class RepairTaskMenuPageViewModel : BindableBase, INavigationAware
    {
        private bool _IsLoading;
        public INavigationService _navigationService { get; set; }
        public string Title { get; set; }

        public bool IsLoading { get { return _IsLoading; } set { SetProperty(ref _IsLoading, value); } }

        public ICommand GoToContactRepairTaskListCommand { get; set; }

        public ICommand GoToLeadRepairTaskListCommand { get; set; }
        public ICommand TapLogoutCommand { get; set; }
        #region Public Methods
        public RepairTaskMenuPageViewModel(INavigationService navigationService)
        {
            Title = "Repair Tasks";
            _navigationService = navigationService;
            GoToContactRepairTaskListCommand = new Command(this.GotoContactEdit);
            GoToLeadRepairTaskListCommand = new Command(this.GotoLeadRepair);
            TapLogoutCommand = new Command(LogOut);
        }


        private async void GotoLeadRepair()
        {
            if (!IsLoading)
            {
                // Set before the await, so a second tap arriving while the navigation is in
                // progress finds the flag set and is ignored.
                IsLoading = true;
                NavigationParameters param = new NavigationParameters();
                // LeadListPage receives this boolean under "RepairTasks", which sets this entry
                // apart from other navigations to the same page.
                param.Add("RepairTasks", true);
                await _navigationService.NavigateAsync(nameof(Views.CRM.LeadListPage), param);
                IsLoading = false;
            }
        }
        /// <summary>
        /// The busy flag is checked but not set here, so logout is blocked only while a list
        /// command is running.
        /// </summary>
        private async void LogOut()
        {
            if (!IsLoading)
            {
                var answer = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
                if (answer)
                {
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
            }
        }

        private async void GotoContactEdit()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    // The response is turned back into text with ToString and parsed as a JSON
                    // array of ContactRepairModel.
                    var resposnse = await CRMCalls.GetCustomersUnderRepair();
                    if (resposnse != null)
                    {
                        var list = JsonConvert.DeserializeObject<List<CRMApp.Models.CRM.ContactRepairModel>>(resposnse.ToString());
                        // The null-conditional makes a null list compare as false, so both null
                        // and empty results end here without any navigation or message.
                        if (list?.Count > 0)
                        {
                            NavigationParameters param = new NavigationParameters();
                            param.Add("ContactEditModel", list);
                            await _navigationService.NavigateAsync(nameof(Views.CRM.ContactRepairTaskListPage), param);
                        }
                    }
                }
                catch (Exception)
                {
                }
                // Reached after success, after an empty result, or after any exception from the
                // call, the parsing or the navigation, since the catch swallows them all, so the
                // menu is usable again.
                IsLoading = false;
            }
        }
        /// <summary>
        /// Navigated from.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }
        /// <summary>
        /// This method will be executed when we navigate to this page for any subsequent navigation.
        /// </summary>
        /// <param name="parameters">Parameters.</param>

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }
        /// <summary>
        /// This method will be executed when the View is about to appear.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
        }
        #endregion
    }
}
