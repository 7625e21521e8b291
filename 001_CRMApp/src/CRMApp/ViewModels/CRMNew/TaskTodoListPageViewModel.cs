/*
 * Backs a task list page that loads pending tasks from CRM service calls and lets the user search
 * them, open one or log out. OnNavigatingTo reads mode flags from the navigation parameters and
 * then starts LoadTasks. The flags choose which service call feeds the list and which task types
 * are kept. They also decide the page that GotoTaskView opens for a tapped row. IsLoading acts as
 * a shared busy guard: LoadTasks and GotoTaskView each do nothing while it is already true.
 */
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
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
using static CRMApp.UtilityComponents.AppConstants;

namespace CRMApp.ViewModels.CRM
{
    public class TaskTodoListPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Injected by Prism and used for every page change, including the logout reset.
        /// </summary>
        private INavigationService _navigationService;
        /// <summary>
        /// Bound list shown on the page; SearchTasks replaces it with a filtered copy, while
        /// LoadTasks clears and refills or replaces it.
        /// </summary>
        private ObservableCollection<LeadTaskTodoModel> _leadTaskTodos = new ObservableCollection<LeadTaskTodoModel>();
        /// <summary>
        /// Raw rows from the last successful deserialization, before any task type filtering.
        /// </summary>
        private ObservableCollection<LeadTaskTodoModel> LeadTodos = new ObservableCollection<LeadTaskTodoModel>();
        /// <summary>
        /// Search source: after each load it points at the same instance as LeadTaskTodos, so later
        /// searches filter the full loaded set rather than the previous search result.
        /// </summary>
        private ObservableCollection<LeadTaskTodoModel> filteredList = new ObservableCollection<LeadTaskTodoModel>();
        public ObservableCollection<LeadTaskTodoModel> LeadTaskTodos
        {
            get { return _leadTaskTodos; }
            set { SetProperty(ref _leadTaskTodos, value); }
        }

        /// <summary>
        /// Paging start passed only to GetPendingTaskListByType; each successful non-empty load
        /// adds limit, so loads request offsets 0, 2000, 4000 and so on.
        /// </summary>
        int Offset = 0;
        int limit = 2000;
        private bool _isLoading;
        /// <summary>
        /// Set only from the "Finance" navigation parameter and used only by the default
        /// pending-task query.
        /// </summary>
        int WorkFlowID;
        bool FromFI;
        bool IsFromIncomeAss;
        bool IsFromSecuredSeg;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }

        private string _title = "Tasks List";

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

        public ICommand TapLogoutCommand { get; set; }
        public ICommand TaskItemTapped { get; set; }
        public ICommand LoadRows { get; set; }
        public ICommand SearchTasksCommand { get; set; }

        /// <summary>
        /// Wires the bindable commands to the private handlers; no data is loaded here, because
        /// loading waits for navigation parameters.
        /// </summary>
        public TaskTodoListPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Tasks List";
            TapLogoutCommand = new Command(LogoutClicked);
            TaskItemTapped = new Command<LeadTaskTodoModel>(GotoTaskView);
            LoadRows = new Command(LoadTasks);
            SearchTasksCommand = new Command(SearchTasks);
        }
        /// <summary>
        /// In bank update mode the search text is matched as a substring of WorkflowDataId, so "12"
        /// matches 3125; otherwise CustomerName is matched ignoring case through ToLower. A null
        /// search string becomes empty, which matches every row and restores the full list.
        /// </summary>
        void SearchTasks(object obj)
        {
            if (fromBankUpdate)
                LeadTaskTodos = new ObservableCollection<LeadTaskTodoModel>(filteredList.Where(x => x.WorkflowDataId.ToString().Contains(SearchString ?? string.Empty)));
            else
                LeadTaskTodos = new ObservableCollection<LeadTaskTodoModel>(filteredList.Where(x => x.CustomerName.ToLower().Contains((SearchString ?? string.Empty).ToLower().ToString())));
        }
        /// <summary>
        /// Mode flags set once in OnNavigatingTo; bulk doc and bank update exclude each other and
        /// skip the Finance-based flags.
        /// </summary>
        private bool fromBulkDoc;
        private bool fromBankUpdate;
        /// <summary>
        /// Starts LoadTasks without awaiting it, so the caller returns before the data arrives.
        /// </summary>
        public async Task BindData()
        {
            LoadTasks();
        }

        /// <summary>
        /// Fetches one batch of tasks for the current mode and publishes it to LeadTaskTodos and
        /// filteredList. It is an async void, so exceptions are caught inside, and IsLoading is
        /// reset on every path.
        /// </summary>
        public async void LoadTasks()
        {

            // Skips the call while another load or a navigation is running, so repeated LoadRows
            // triggers do not overlap.
            if (IsLoading == false)
            {
                IsLoading = true;
                try
                {
                    string result = null;
                    // Source precedence is bulk doc, then bank update, then secured segment, then
                    // the paged pending list for WorkFlowID.
                    if (fromBulkDoc)
                        result = await CRMCalls.GetAllWorkflowDataIds();
                    else if (fromBankUpdate)
                        result = await CRMCalls.GetCustomerBankUpdateTasksData();
                    else if (IsFromSecuredSeg)
                    {
                        // Secured segment rows come back with task type 102, which the default
                        // branch below keeps because FromFI is false in that mode.
                        result = await CRMCalls.GetPropertyVistTaskData(WorkflowDataEntityTypes.Lead.ToString(), 102);
                    }
                    else
                        result = await CRMCalls.GetPendingTaskListByType(WorkFlowID, Offset, limit);
                    // A null result leaves the current list untouched.
                    if (result != null)
                    {
                        try
                        {
                            // Parsing as JArray first makes a non-array response throw here, which
                            // the inner catch handles by clearing the busy flag.
                            JArray JObj = JArray.Parse(result);
                            LeadTodos = JsonConvert.DeserializeObject<ObservableCollection<LeadTaskTodoModel>>(JObj.ToString());
                            // An empty batch leaves the displayed rows and Offset as they were, so
                            // paging stops advancing once the service returns nothing.
                            if (LeadTodos != null && LeadTodos.Count > 0)
                            {
                                // The displayed rows are replaced, not appended, so a later
                                // LoadRows call shows the next page in place of the current one.
                                LeadTaskTodos.Clear();
                                if (fromBulkDoc || fromBankUpdate)
                                {
                                    // Bulk doc and bank update rows get the logged-in user's full
                                    // name in CustomerName and a different caption label; this
                                    // also affects what the name search matches in these modes.
                                    foreach (LeadTaskTodoModel leadTaskTodoModel in LeadTodos)
                                    {
                                        leadTaskTodoModel.CustomerName = AppConstants.loginModel.fullname;
                                        leadTaskTodoModel.lblName = "Approval By";
                                    }
                                    // Assigning a new instance here raises the property change,
                                    // unlike the Add calls in the other branches.
                                    LeadTaskTodos = LeadTodos;
                                    filteredList = LeadTaskTodos;
                                    Offset = Offset + limit;
                                }
                                else if (IsFromIncomeAss)
                                {
                                    // Income assessment mode keeps only task type 97.
                                    foreach (LeadTaskTodoModel taskTodoModel in LeadTodos.Where(a => a.TaskTypeId == 97))
                                    {
                                        taskTodoModel.lblName = "Name";
                                        LeadTaskTodos.Add(taskTodoModel);
                                    }
                                    filteredList = LeadTaskTodos;
                                    Offset = Offset + limit;
                                }
                                else if (!FromFI)
                                {
                                    // The default mode keeps task types 11, 21 and 102, and drops
                                    // all other rows from the batch.
                                    foreach (LeadTaskTodoModel taskTodoModel in LeadTodos.Where(a => a.TaskTypeId == 11 || a.TaskTypeId == 21 || a.TaskTypeId == 102))
                                    {
                                        taskTodoModel.lblName = "Name";
                                        LeadTaskTodos.Add(taskTodoModel);
                                    }
                                    filteredList = LeadTaskTodos;
                                    Offset = Offset + limit;
                                }
                                else
                                {
                                    // The FI mode keeps only task types 22 and 23.
                                    foreach (LeadTaskTodoModel taskTodoModel in LeadTodos.Where(a => a.TaskTypeId == 22 || a.TaskTypeId == 23))
                                    {
                                        taskTodoModel.lblName = "Name";
                                        LeadTaskTodos.Add(taskTodoModel);
                                    }
                                    filteredList = LeadTaskTodos;
                                    Offset = Offset + limit;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            IsLoading = false;
                        }
                    }
                }
                catch (Exception e)
                {
                    IsLoading = false;
                }
                // Runs after both catch blocks as well, so the busy flag is cleared on success and
                // on failure.
                IsLoading = false;

            }
        }

        /// <summary>
        /// Opens the page for a tapped row according to the current mode. The IsLoading check stops
        /// double taps from pushing two pages. The key "TaskModel" carries a different value per
        /// route: a TaskDataId, an ApprovalTaskModel or a CAM-derived id.
        /// </summary>
        public async void GotoTaskView(LeadTaskTodoModel leadTaskTodoModel)
        {
            if (IsLoading == false)
            {
                IsLoading = true;
                // Bulk doc and bank update pass the whole row under the same key and differ only
                // in the target page.
                if (fromBulkDoc)
                {
                    NavigationParameters navigationParams = new NavigationParameters();
                    navigationParams.Add("BulkTaskModel", leadTaskTodoModel);
                    await _navigationService.NavigateAsync("BulkDocCustomers", navigationParams);
                    IsLoading = false;
                }
                else if (fromBankUpdate)
                {
                    NavigationParameters navigationParams = new NavigationParameters();
                    navigationParams.Add("BulkTaskModel", leadTaskTodoModel);
                    await _navigationService.NavigateAsync("BankUpdateCustomers", navigationParams);
                    IsLoading = false;
                }
                else
                {
                    // Income assessment looks for saved CAM data for the lead. With none, it
                    // routes by segment name; with some, it routes by whichever segment DTO is
                    // filled in.
                    if (IsFromIncomeAss)
                    {
                        var navparamsFI = new NavigationParameters();
                        navparamsFI.Add("TaskModel", leadTaskTodoModel.TaskDataId);
                        navparamsFI.Add("EntityId", leadTaskTodoModel.EntityId);
                        var camdatajson = await CRMCalls.GetLeadCAMDataForEdit(leadTaskTodoModel.EntityId);
                        // A literal "null" or empty body means no CAM record exists, so the
                        // segment lookup decides the page.
                        if (camdatajson == "null" || camdatajson == "")
                        {
                            await NavigateLeadSegment(leadTaskTodoModel, navparamsFI);
                        }
                        else if (camdatajson != null)
                        {
                            var camdata = JsonConvert.DeserializeObject<LeadDetailCAMVMDTO>(camdatajson.ToString());
                            if (camdata != null)
                            {
                                // CAM data without its inner data DTO is treated the same as no
                                // CAM data.
                                if (camdata?.objLeadDetailCAM?.objLeadDetailCAMDataDTO == null)
                                {
                                    await NavigateLeadSegment(leadTaskTodoModel, navparamsFI);
                                }
                                else
                                {
                                    // The ids here come from the CAM record, not from the tapped
                                    // row.
                                    var navparams = new NavigationParameters();
                                    navparams.Add("camdata", camdata);
                                    navparams.Add("TaskModel", camdata.objLeadDetailCAM.TaskDataId);
                                    navparams.Add("EntityId", camdata.objLeadDetailCAM.LeadDetailId);

                                    // Checked in order Kirana, Trading, Service, Manufacturing,
                                    // LiveStock; the first non-null DTO wins. If none is set, no
                                    // navigation happens and the busy flag is still cleared below.
                                    if (camdata.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMKiranaDTO != null)
                                    {
                                        await _navigationService.NavigateAsync("KiranaSegmentPage", navparams);
                                    }
                                    else if (camdata.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMTradingDTO != null)
                                    {
                                        await _navigationService.NavigateAsync("TradingSegmentPage", navparams);
                                    }
                                    else if (camdata.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMServiceDTO != null)
                                    {
                                        await _navigationService.NavigateAsync("ServiceSegmentPage", navparams);
                                    }
                                    else if (camdata.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMManufacturingDTO != null)
                                    {
                                        await _navigationService.NavigateAsync("Manufacturing", navparams);
                                    }
                                    else if (camdata.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO != null)
                                    {
                                        await _navigationService.NavigateAsync("IncomeAssessmentPage", navparams);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A null CAM response exits early, so the busy flag is reset before
                            // the alert because the shared reset below is skipped.
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("Alert", "Oops!Something went wrong.Please try again later.", "ok");
                            return;
                        }
                    }
                    else if (IsFromSecuredSeg)
                    {
                        try
                        {
                            // The busy flag is cleared before the fetch, so in this mode another
                            // tap is accepted while the secured data is still loading.
                            IsLoading = false;
                            var ProductJson = await CRMCalls.GetLeadSecuredData(leadTaskTodoModel.EntityId);
                            // A null secured data response leaves the user on this page.
                            if (ProductJson != null)
                            {
                                var SecuredData = JsonConvert.DeserializeObject<LeadDetailSecured>(ProductJson.ToString());
                                NavigationParameters navparams = new NavigationParameters();
                                navparams.Add("TaskDataId", leadTaskTodoModel.TaskDataId);
                                // This route uses the key "EntityID", unlike "EntityId" in the
                                // income assessment route.
                                navparams.Add("EntityID", leadTaskTodoModel.EntityId);
                                navparams.Add("SecuredData", SecuredData);
                                await _navigationService.NavigateAsync("SecuredLoanPage", navparams);
                            }
                        }
                        catch (Exception ex)
                        {
                            IsLoading = false;
                        }
                    }
                    else if (FromFI == false)
                    {
                        // Starts as an empty model, so TaskTodoViewPage is still opened with a
                        // blank model when the service returns null or "null".
                        ApprovalTaskModel taskres = new ApprovalTaskModel();
                        var result = await CRMCalls.GetApprovalTaskView(leadTaskTodoModel.WorkflowDataId, leadTaskTodoModel.TaskId);

                        if (result != null && result != "null")
                        {
                            JObject JObj = JObject.Parse(result);
                            taskres = JsonConvert.DeserializeObject<ApprovalTaskModel>(JObj.ToString());
                        }
                        NavigationParameters navigationParams = new NavigationParameters();
                        navigationParams.Add("TaskModel", taskres);
                        navigationParams.Add("CustID", leadTaskTodoModel.CustomerId);
                        navigationParams.Add("TaskTypeID", leadTaskTodoModel.TaskTypeId);
                        await _navigationService.NavigateAsync("TaskTodoViewPage", navigationParams);
                    }
                    else
                    {
                        // The FI mode needs no extra fetch: it passes the task data id and type
                        // straight to the investigation list.
                        NavigationParameters navigationParams = new NavigationParameters();
                        navigationParams.Add("TaskModel", leadTaskTodoModel.TaskDataId);
                        navigationParams.Add("TaskTypeID", leadTaskTodoModel.TaskTypeId);
                        await _navigationService.NavigateAsync("InvestigationListPage", navigationParams);
                    }
                    // Shared reset for the income assessment, secured, approval and FI routes
                    // after their navigation completes.
                    IsLoading = false;

                }
            }
        }

        /// <summary>
        /// Picks a segment page from the lead's segment name when no usable CAM data exists. The
        /// response is a JSON string literal, so it is deserialized to a string, lowercased and
        /// stripped of spaces: "Live Stock" becomes "livestock" and opens IncomeAssessmentPage. A
        /// null response or an unmatched name causes no navigation.
        /// </summary>
        private async Task NavigateLeadSegment(LeadTaskTodoModel leadTaskTodoModel, NavigationParameters navparamsFI)
        {
            var segment = await CRMCalls.GetSegmentByLeadDetailId(leadTaskTodoModel.EntityId);
            if (segment != null)
            {
                var segName = JsonConvert.DeserializeObject<string>(segment.ToString())?.ToLower().Replace(" ", "");
                if (segName == "service")
                {
                    await _navigationService.NavigateAsync("ServiceSegmentPage", navparamsFI);
                }
                else if (segName == "livestock")
                {
                    await _navigationService.NavigateAsync("IncomeAssessmentPage", navparamsFI);
                }
                else if (segName == "kirana")
                {
                    await _navigationService.NavigateAsync("KiranaSegmentPage", navparamsFI);
                }
                else if (segName == "manufacturing")
                {
                    await _navigationService.NavigateAsync("Manufacturing", navparamsFI);
                }
                else if (segName == "trading")
                {
                    await _navigationService.NavigateAsync("TradingSegmentPage", navparamsFI);
                }
            }
        }
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Reads the mode flags and starts loading only when parameters are present. Bulk doc and
        /// bank update take priority and skip the rest. Otherwise "Finance" must be present and
        /// hold a boxed int, because the cast throws if the key is missing or has another type. The
        /// optional boolean flags are parsed from their string form.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                if (parameters.ContainsKey("IsBulkDoc"))
                    fromBulkDoc = bool.Parse(parameters["IsBulkDoc"].ToString());
                else if (parameters.ContainsKey("IsBankUpdate"))
                    fromBankUpdate = bool.Parse(parameters["IsBankUpdate"].ToString());
                else
                {
                    WorkFlowID = (int)parameters["Finance"];
                    if (parameters.ContainsKey("IsFromFI"))
                        FromFI = bool.Parse(parameters["IsFromFI"].ToString());
                    if (parameters.ContainsKey("IsIncomeAss"))
                        IsFromIncomeAss = bool.Parse(parameters["IsIncomeAss"].ToString());
                    if (parameters.ContainsKey("IsSecuredSeg"))
                        IsFromSecuredSeg = bool.Parse(parameters["IsSecuredSeg"].ToString());
                }
                // Not awaited, so navigation continues while the first batch loads.
                BindData();
            }
        }

        /// <summary>
        /// After the user confirms, the absolute URI resets the navigation stack to the login page,
        /// so back navigation cannot return to this list.
        /// </summary>
        private async void LogoutClicked()
        {
            if (await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }
    }
}
