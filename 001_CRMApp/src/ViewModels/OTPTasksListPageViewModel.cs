/*
 * Backs a page that lists tasks awaiting OTP approval. On navigation it fetches a batch of tasks
 * from CRMCalls and shows them in OTPTasksList, and the user can filter them by customer name,
 * open one or log out. LoadTasks fills OTPTasksList and points filteredList at that same
 * collection. SearchTasks then builds a new OTPTasksList from filteredList, so the full loaded set
 * survives searches. IsLoading is a busy flag shared by loading, task navigation and logout, so an
 * action started while another runs is ignored.
 */
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class OTPTasksListPageViewModel : BindableBase, INavigationAware
    {
        #region User properties

        private INavigationService _navigationService;
        /// <summary>
        /// Page size sent to the service; after each non-empty load Offset grows by this amount, so
        /// successive LoadRows requests start at 0, then 2000, then 4000.
        /// </summary>
        int limit = 2000;
        int Offset;
        string _title = "Tasks List";
        int WorkFlowID;
        #endregion

        #region Properties

        private bool _isLoading;

        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }
        private string _searchString;

        public string SearchString
        {
            get { return _searchString; }
            set { SetProperty(ref _searchString, value); }
        }

        List<OTPTaskViewModalApp> OTPTaskTodo = new List<OTPTaskViewModalApp>();
        /// <summary>
        /// Unfiltered source for SearchTasks; after a load it refers to the same collection object
        /// as OTPTasksList until a search assigns a new OTPTasksList.
        /// </summary>
        ObservableCollection<OTPTaskViewModalApp> filteredList = new ObservableCollection<OTPTaskViewModalApp>();
        #endregion

        #region ObserableDataBinders

        ObservableCollection<OTPTaskViewModalApp> _OTPTasksList = new ObservableCollection<OTPTaskViewModalApp>();
        public ObservableCollection<OTPTaskViewModalApp> OTPTasksList
        {
            get { return _OTPTasksList; }
            set { SetProperty(ref _OTPTasksList, value); }
        }
        #endregion

        #region Binding Commands
        public ICommand LogoutCommand { get; set; }
        public ICommand TaskItemTapped { get; set; }
        public ICommand SearchTasksCommand { get; set; }

        public ICommand LoadRows { get; set; }
        #endregion


        #region Constructor
        public OTPTasksListPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Tasks List";

            LogoutCommand = new Command(GotoLogout);

            TaskItemTapped = new Command<OTPTaskViewModalApp>(GotoTaskView);

            LoadRows = new Command(LoadTasks);
            SearchTasksCommand = new Command(SearchTasks);
        }
        #endregion

        /// <summary>
        /// Starts LoadTasks and returns at once: LoadTasks is async void, so nothing here waits for
        /// the fetch to finish.
        /// </summary>
        public async Task BindData()
        {
            LoadTasks();
        }

        /// <summary>
        /// Matching is a case-insensitive substring test on CustomerName. A null SearchString
        /// becomes empty, which every name contains, so clearing the search restores the full
        /// loaded set. Example: "ab" keeps "Abc Traders" and drops "Xyz".
        /// </summary>
        private void SearchTasks(object obj)
        {
            OTPTasksList = new ObservableCollection<OTPTaskViewModalApp>(filteredList.Where(a => a.CustomerName.ToLower().Contains((SearchString ?? string.Empty).ToLower().ToString())));
        }

        /// <summary>
        /// Fetches one batch and replaces the shown list only when the batch has items; a null or
        /// empty reply leaves the current list and Offset as they were. A reply that is not a JSON
        /// array makes JArray.Parse throw, and the catch only clears the busy flag.
        /// </summary>
        public async void LoadTasks()
        {
            if (IsLoading == false)
            {
                IsLoading = true;
                try
                {
                    string result = null;
                    result = await CRMCalls.GetPendingOTPApprovalTaskList(Offset, limit, false);
                    if (result != null)
                    {
                        JArray arrObj = JArray.Parse(result);
                        OTPTaskTodo = JsonConvert.DeserializeObject<List<OTPTaskViewModalApp>>(arrObj.ToString()) as List<OTPTaskViewModalApp>;
                        if (OTPTaskTodo != null && OTPTaskTodo.Count > 0)
                        {
                            // Clears and refills the existing collection instead of assigning a
                            // new one, so the bound instance stays the same and the new batch
                            // replaces the old rows rather than appending to them.
                            OTPTasksList.Clear();
                           
                            foreach (var OTPTaskModel in OTPTaskTodo)
                            {
                                OTPTasksList.Add(OTPTaskModel);
                            }
                            filteredList = OTPTasksList;
                            Offset = Offset + limit;
                        }
                    }
                }
                catch (Exception ex)
                {
                    IsLoading = false;
                }
                IsLoading = false;
            }
        }


        /// <summary>
        /// Passes the tapped task to OTPCompleteTaskPage under the key "OTPTaskModel"; the busy
        /// flag blocks a second tap until NavigateAsync completes.
        /// </summary>
        public async void GotoTaskView(OTPTaskViewModalApp objOTPtaskmodel)
        {
            if (IsLoading == false)
            {
                IsLoading = true;
                try
                {
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("OTPTaskModel", objOTPtaskmodel);
                    await _navigationService.NavigateAsync("OTPCompleteTaskPage", parameters);
                }
                catch (Exception ex)
                {
                    IsLoading = false;
                }
                IsLoading = false;
            }
        }
        private async void GotoLogout()
        {
            if (IsLoading == false)
            {
                IsLoading = true;
                if (await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
                {
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
                IsLoading = false;
            }
        }

        #region INavigationAware

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// When a "Customer" parameter is present it is unboxed to int, so the value must be a
        /// boxed int or the cast throws; the task load starts whether or not the parameter was
        /// given.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0 && parameters.ContainsKey("Customer"))
            {
                WorkFlowID = (int)parameters["Customer"];
            }
            BindData();
        }
        #endregion
    }
}
