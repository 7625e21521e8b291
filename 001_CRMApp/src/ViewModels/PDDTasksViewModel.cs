/*
 * Backs a page that lists document-upload tasks of either the pre-disbursal or the PDD kind,
 * chosen by the IsPreDisbursal navigation parameter. LoadTasks fetches one PDDDocumentsModel from
 * CRMCalls and keeps only the task items of the chosen type. It also stores the matching integer
 * list, which GotoTaskView later hands to the BulkDocumentsUpload page along with the tapped item.
 * SearchTasks filters filteredList, the last loaded set, by customer name into LeadTaskTodos.
 * IsLoading guards loading and task navigation against re-entry.
 */
using CRMApp.Models;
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
    public class PDDTasksViewModel : BindableBase, INavigationAware
    {
        #region User properties
        private INavigationService _navigationService;
        int limit = 300;
        int Offset;
        string _title = "PDD Tasks";
        private PDDDocumentsModel pdddocuments;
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

        public ICommand TapLogoutCommand
        {
            get; set;
        }
        public ICommand TaskItemTapped
        {
            get; set;
        }
        public ICommand LoadRows
        {
            get; set;
        }
        public ICommand SearchTasksCommand
        {
            get; set;
        }

        private string _searchString;

        public string SearchString
        {
            get { return _searchString; }
            set { SetProperty(ref _searchString, value); }
        }
        int WorkFlowID;
        bool FromFI;
        #endregion

        #region Observable Data Binders
        ObservableCollection<BulkDocViewModel> _leadTaskTodos = new ObservableCollection<BulkDocViewModel>();
        public ObservableCollection<BulkDocViewModel> LeadTaskTodos
        {
            get { return _leadTaskTodos; }
            set { SetProperty(ref _leadTaskTodos, value); }
        }
        #endregion

        ObservableCollection<BulkDocViewModel> LeadTodos = new ObservableCollection<BulkDocViewModel>();
        /// <summary>
        /// Unfiltered source for searches; after a load it is the same collection as LeadTaskTodos
        /// until SearchTasks assigns a new one.
        /// </summary>
        ObservableCollection<BulkDocViewModel> filteredList = new ObservableCollection<BulkDocViewModel>();

        /// <summary>
        /// Set from navigation parameters. When true it selects the TaskTypeId 13 items together
        /// with lstPreDocuments, and when false the TaskTypeId 14 items together with
        /// lstPDDDocuments.
        /// </summary>
        bool isPreDisbursal;

        /// <summary>
        /// Sent to BulkDocumentsUpload under the key "IsPDDDocs"; it stays empty until a load has
        /// parsed a model.
        /// </summary>
        List<int> lstPDDDocuments = new List<int>();
        #region Constructor
        public PDDTasksViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "PDD Tasks";
            TapLogoutCommand = new Command(LogoutClicked);
            TaskItemTapped = new Command<BulkDocViewModel>(GotoTaskView);
            LoadRows = new Command(LoadTasks);
            SearchTasksCommand = new Command(SearchTasks);
        }

        /// <summary>
        /// The busy flag is set before NavigateAsync and reset after it returns, so repeated taps
        /// during the push are ignored.
        /// </summary>
        private async void GotoTaskView(BulkDocViewModel obj)
        {
            try
            {
                if(IsLoading == false)
                {
                    IsLoading = true;
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("BulkTaskModel", obj);
                    parameters.Add("IsPDDDocs", lstPDDDocuments);
                    await _navigationService.NavigateAsync("BulkDocumentsUpload", parameters);
                    IsLoading = false;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void SearchTasks(object obj)
        {
            // Case-insensitive substring match on CustomerName; a null SearchString acts as empty
            // and keeps every item.
            LeadTaskTodos = new ObservableCollection<BulkDocViewModel>(filteredList.Where(x => x.CustomerName.ToLower().Contains((SearchString ?? string.Empty).ToLower().ToString())));
        }

        /// <summary>
        /// Only a non-null reply that deserializes to a model changes anything. If the type filter
        /// leaves no items, the shown list and Offset stay as before, but lstPDDDocuments has
        /// already been switched to the new model's list.
        /// </summary>
        async void LoadTasks()
        {
            
            if (IsLoading == false)
            {
                IsLoading = true;
                string result = await CRMCalls.GetPDDDocumentsTask();
                if(result!=null)
                {                    
                    pdddocuments = JsonConvert.DeserializeObject<PDDDocumentsModel>(result);
                    if (pdddocuments != null)
                    {
                        LeadTodos = new ObservableCollection<BulkDocViewModel>(pdddocuments.lstbulkDocViewModels);
                        if (isPreDisbursal)
                        {
                            LeadTodos = new ObservableCollection<BulkDocViewModel>((LeadTodos.Where(x => x.TaskTypeId == 13).ToList()));
                            lstPDDDocuments = pdddocuments.lstPreDocuments;
                        }
                        else
                        {
                            LeadTodos = new ObservableCollection<BulkDocViewModel>((LeadTodos.Where(x => x.TaskTypeId == 14).ToList()));
                            lstPDDDocuments = pdddocuments.lstPDDDocuments;
                        }
                        
                        if (LeadTodos != null && LeadTodos.Count > 0)
                        {
                            // Clearing first empties the old collection for anything still holding
                            // it, such as filteredList when no search has run since the last load,
                            // before LeadTaskTodos is pointed at the new collection.
                            LeadTaskTodos.Clear();
                            LeadTaskTodos = LeadTodos;
                            filteredList = LeadTaskTodos;
                            Offset = Offset + limit;
                        }
                    }
                    
                }
                IsLoading = false;
            }            
        }
        #endregion

        /// <summary>
        /// Returns at once; LoadTasks is async void and is not awaited.
        /// </summary>
        public async Task BindData()
        {
            LoadTasks();
        }

        /// <summary>
        /// Unlike the task actions, this has no busy-flag check. Navigation runs only on "Yes", and
        /// the absolute URI resets the navigation stack to the login page.
        /// </summary>
        private async void LogoutClicked(object obj)
        {
            if (await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }
        #region  INavigationAware

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Any non-empty parameter set is read for "IsPreDisbursal" and unboxed to bool, so that
        /// value must be a boxed bool or the cast throws; the load starts either way.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                isPreDisbursal = (bool)parameters["IsPreDisbursal"];
            }
            BindData();
        }
        #endregion
    }
}
