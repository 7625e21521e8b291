/*
 * View model for a dashboard of workflow task tiles, where each tile command opens a task list
 * page with navigation parameters saying which list to show. IsLoading is shared by most handlers
 * as a busy flag, so a second tap made while a navigation is still being awaited is ignored. When
 * the page is being navigated to, OnNavigatingTo reads the user's menu ids from
 * AppConstants.loginModel and sets the access flags. If lead access is present, it fetches
 * pending-task counts as JSON and sums them per workflow entity type into TasksCount and
 * LeadCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using Prism.Navigation;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class WorkflowTasksCountPageViewModel : Prism.Mvvm.BindableBase, INavigationAware
    {
        public INavigationService _navigationService { get; set; }
        /// <summary>
        /// Backing field for TasksCount, starting as an empty counts object so bindings have a
        /// non-null source before the first load.
        /// </summary>
        public WorkFlowTaskCounts _tasksCount = new WorkFlowTaskCounts();
        /// <summary>
        /// Busy flag, raised by SetProperty so the view can show progress, and also checked by most
        /// handlers below to block re-entry.
        /// </summary>
        private bool _IsLoading;
        public bool IsLoading
        {
            get { return _IsLoading; }
            set
            {
                SetProperty(ref _IsLoading, value);
            }
        }
        private int _leadCount;
        private bool _hasLeadAccessMenu;
        private bool _hasDocAccessMenu;

        /// <summary>
        /// OnNavigatingTo replaces this object at the start of each load and then assigns its count
        /// members one by one.
        /// </summary>
        public WorkFlowTaskCounts TasksCount
        {
            get { return _tasksCount; }
            set { SetProperty(ref _tasksCount, value); }
        }
        public int LeadCount
        {
            get { return _leadCount; }
            set { SetProperty(ref _leadCount, value); }
        }
        public ICommand TapLogoutCommand { get; set; }

        public ICommand FinanceCountTapped { get; set; }
        public ICommand CAMCountTapped { get; set; }
        public ICommand ContactCountTapped { get; set; }
        public ICommand LeadCountTapped { get; set; }
        public ICommand GoToBulkDocUpload { get; set; }
        public ICommand GoToBankUpdateApproval { get; set; }
        public ICommand GoToPDDDocUpload { get; set; }
        public ICommand GoToPreDisbursalDocUpload { get; set; }
        public ICommand GoToOTPValidation { get; set; }
        public ICommand GoToServiceSegment { get; set; }
        public ICommand GoToSecureSegments { get; set; }
        /// <summary>
        /// This class only ever sets this to true, from the user's menu ids in OnNavigatingTo.
        /// </summary>
        public bool HasLeadAccessMenu
        {
            get { return _hasLeadAccessMenu; }
            set { SetProperty(ref _hasLeadAccessMenu, value); }
        }
        public bool HasDocAccessMenu
        {
            get { return _hasDocAccessMenu; }
            set { SetProperty(ref _hasDocAccessMenu, value); }
        }

        public string Title { get; set; }
        /// <summary>
        /// Only wires each tile command to its navigation handler; counts are loaded later, in
        /// OnNavigatingTo.
        /// </summary>
        public WorkflowTasksCountPageViewModel(INavigationService navigationService)
        {

            Title = "Workflow Tasks";
            _navigationService = navigationService;

            TapLogoutCommand = new Command(LogoutClicked);
            FinanceCountTapped = new Command(GotoFinanceTaskLists);
            CAMCountTapped = new Command(GotoCAMTaskLists);
            ContactCountTapped = new Command(GotoContactTaskLists);
            LeadCountTapped = new Command(GotoLeadTaskLists);
            GoToBulkDocUpload = new Command(BulkUpload);
            GoToBankUpdateApproval = new Command(BankUpdateApproval);
            GoToPDDDocUpload = new Command(PDDUpload);
            GoToPreDisbursalDocUpload = new Command(GotoPreDisbursal);
            GoToOTPValidation = new Command(GotoOTPTasksLists);
            GoToServiceSegment = new Command(GotoLeadIncomeAssLists);
            GoToSecureSegments = new Command(GoToSecureSegmentsLists);

        }

        /// <summary>
        /// Opens the lead task list in secured-segment mode. As in the other TaskTodoListPage
        /// handlers, the entity type is passed under the key "Finance", whatever its value.
        /// </summary>
        private async void GoToSecureSegmentsLists(object obj)
        {
            // Skip the tap if another navigation or the count load is still running; the flag is
            // cleared only after NavigateAsync completes.
            if (!IsLoading)
            {
                IsLoading = true;
                NavigationParameters param = new NavigationParameters();
                param.Add("Finance", WorkflowDataEntityTypes.Lead);
                param.Add("IsSecuredSeg", true);
                await _navigationService.NavigateAsync("TaskTodoListPage", param);
                IsLoading = false;
            }
        }

        /// <summary>
        /// Shares the "PDDTasks" page with PDDUpload; the two differ only in IsPreDisbursal, which
        /// is true here and false there.
        /// </summary>
        private async void GotoPreDisbursal(object obj)
        {
            // The empty catch discards any navigation error, so a failed tap has no visible
            // effect.
            try
            {
                if (!IsLoading)
                {
                    IsLoading = true;
                    NavigationParameters param = new NavigationParameters();
                    param.Add("IsPreDisbursal", true);
                    await _navigationService.NavigateAsync("PDDTasks", param);
                    IsLoading = false;
                }

            }
            catch (Exception)
            {
            }
        }

        private async void PDDUpload(object obj)
        {
            try
            {
                if (!IsLoading)
                {
                    IsLoading = true;
                    NavigationParameters param = new NavigationParameters();
                    param.Add("IsPreDisbursal", false);
                    await _navigationService.NavigateAsync("PDDTasks", param);
                    IsLoading = false;
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unlike the tile handlers, this and BulkUpload neither check nor set IsLoading, so
        /// repeated taps each start a navigation.
        /// </summary>
        private async void BankUpdateApproval()
        {
            try
            {
                NavigationParameters param = new NavigationParameters();
                param.Add("IsBankUpdate", true);
                await _navigationService.NavigateAsync("TaskTodoListPage", param);
            }
            catch (Exception)
            {
            }
        }

        private async void BulkUpload()
        {
            try
            {
                NavigationParameters param = new NavigationParameters();
                param.Add("IsBulkDoc", true);
                await _navigationService.NavigateAsync("TaskTodoListPage", param);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// GotoFinanceTaskLists, GotoCAMTaskLists, GotoContactTaskLists and GotoLeadTaskLists share
        /// one pattern and differ only in the entity type sent under "Finance".
        /// </summary>
        public async void GotoFinanceTaskLists()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                NavigationParameters param = new NavigationParameters();
                param.Add("Finance", WorkflowDataEntityTypes.Finance);
                await _navigationService.NavigateAsync("TaskTodoListPage", param);
                IsLoading = false;
            }
        }
        public async void GotoCAMTaskLists()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                NavigationParameters param = new NavigationParameters();
                param.Add("Finance", WorkflowDataEntityTypes.CAMTab);
                await _navigationService.NavigateAsync("TaskTodoListPage", param);
                IsLoading = false;
            }
        }

        public async void GotoContactTaskLists()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                NavigationParameters param = new NavigationParameters();
                param.Add("Finance", WorkflowDataEntityTypes.LeadContact);
                await _navigationService.NavigateAsync("TaskTodoListPage", param);
                IsLoading = false;
            }
        }

        public async void GotoLeadTaskLists()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                NavigationParameters param = new NavigationParameters();
                param.Add("Finance", WorkflowDataEntityTypes.Lead);
                await _navigationService.NavigateAsync("TaskTodoListPage", param);
                IsLoading = false;
            }
        }
        /// <summary>
        /// Bound to GoToServiceSegment. It sends the same Lead entity type as GotoLeadTaskLists,
        /// plus IsIncomeAss set to true.
        /// </summary>
        public async void GotoLeadIncomeAssLists()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                NavigationParameters param = new NavigationParameters();
                param.Add("Finance", WorkflowDataEntityTypes.Lead);
                param.Add("IsIncomeAss", true);
                await _navigationService.NavigateAsync("TaskTodoListPage", param);
                IsLoading = false;
            }
        }

        /// <summary>
        /// Asks the user to confirm; a "No" answer leaves the page as it is.
        /// </summary>
        async void LogoutClicked()
        {
            var answer = await App.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
            if (answer)
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }


        /// <summary>
        /// The OTP list uses its own page and passes the Customer entity type under the key
        /// "Customer", not "Finance".
        /// </summary>
        private async void GotoOTPTasksLists()
        {
            try
            {
                if (!IsLoading)
                {
                    IsLoading = true;
                    NavigationParameters param = new NavigationParameters();
                    param.Add("Customer", WorkflowDataEntityTypes.Customer);
                    await _navigationService.NavigateAsync("OTPTasksListPage", param);
                    IsLoading = false;
                }

            }
            catch (Exception)
            {
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {


        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Loads menu access and tile counts each time the page is being navigated to; it is
        /// skipped while a previous load or tile navigation still holds IsLoading.
        /// </summary>
        public async void OnNavigatingTo(INavigationParameters parameters)
        {
            try
            {
                if (!IsLoading)
                {
                    // Menu ids are stored as ints, so the enum is cast before the lookup; a null
                    // list leaves both access flags unchanged.
                    if (AppConstants.loginModel.lstSourceCloudMenus != null && AppConstants.loginModel.lstSourceCloudMenus.Contains((int)SourceCloudApplicationMenu.LeadManagement))
                        HasLeadAccessMenu = true;
                    if (AppConstants.loginModel.lstSourceCloudMenus != null && AppConstants.loginModel.lstSourceCloudMenus.Contains((int)SourceCloudApplicationMenu.Documentupload))
                        HasDocAccessMenu = true;

                    // Without lead access, no counts are fetched and IsLoading is never raised.
                    if (!HasLeadAccessMenu)
                        return;

                    IsLoading = true;
                    // A fresh counts object is bound before the call, so the tiles show zero while
                    // loading, and they stay zero if the call returns null.
                    TasksCount = new WorkFlowTaskCounts();
                    // A null response also leaves LeadCount at its previous value, because only
                    // the TasksCount object was reset.
                    var res = await CRMCalls.GetPendingTaskListTileCount();
                    if (res != null)
                    {
                        // Each entry carries an entity type as int and a Count; the same type may
                        // appear in several entries.
                        var data = JsonConvert.DeserializeObject<List<PendingTasksCount>>(res);

                        // Entries of one type are summed, and Sum of no matches is 0. For example,
                        // entries (Finance, 3), (Finance, 2) and (Lead, 4) give
                        // FinanceCreationCount 5, LeadCount 4, and 0 for ContactsCount and CAMTAB.
                        TasksCount.FinanceCreationCount = data.Where(a => a.WorkflowDataEntityType == (int)WorkflowDataEntityTypes.Finance).Sum(a => a.Count);
                        LeadCount = data.Where(a => a.WorkflowDataEntityType == (int)WorkflowDataEntityTypes.Lead).Sum(a => a.Count);
                        TasksCount.ContactsCount = data.Where(a => a.WorkflowDataEntityType == (int)WorkflowDataEntityTypes.LeadContact).Sum(a => a.Count);
                        TasksCount.CAMTAB = data.Where(a => a.WorkflowDataEntityType == (int)WorkflowDataEntityTypes.CAMTab).Sum(a => a.Count);
                    }
                    IsLoading = false;
                }
            }
            catch (Exception)
            {
                // Clearing the flag here keeps the tiles tappable after a failed fetch or parse;
                // the counts stay at whatever was assigned before the failure.
                IsLoading = false;
            }
        }
    }
}
