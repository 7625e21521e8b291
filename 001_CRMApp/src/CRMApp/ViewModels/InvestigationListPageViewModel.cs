/*
 * Lists the pending field-investigation items for one task and routes taps on them to detail
 * pages. OnNavigatingTo reads the task id and type from the navigation parameters and checks menu
 * access. It then calls BindFIList, which fetches the pending items, keeps the whole result in
 * AllFIs and shows only the items for this task in fiList. Search text filters AllFIs again
 * through BindFIs without another server call. IsLoading is a busy flag shared by the handlers, so
 * a second tap is ignored while a call or navigation is still running. Bulk approval first checks
 * that each shown item has a result, then calls the approve endpoint that matches the task type.
 */
using CRMApp.Interfaces;
using CRMApp.Models.FI;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CRMApp.ViewModels
{
    public class InvestigationListPageViewModel : BindableBase, INavigationAware
    {
        private INavigationService _navigationService;
        /// <summary>
        /// Set from the "TaskModel" parameter, and stays 0 when no parameters arrive; it serves
        /// both as the list filter and as the id sent to the server.
        /// </summary>
        private int TaskDataId;
        /// <summary>
        /// Only set when the caller passes it; the value 23 selects the TVR approval endpoint, and
        /// the value is also forwarded to the approval page.
        /// </summary>
        private int TaskTypeID;
        private ObservableCollection<QuestionSet> lstQuestionSets = new ObservableCollection<QuestionSet>();
        private ObservableCollection<Question> lstQuestions = new ObservableCollection<Question>();
        /// <summary>
        /// Sent unchanged as the Flag parameter to the contact view page.
        /// </summary>
        private int Flag = 1;
        /// <summary>
        /// The full server result; fiList is rebuilt from it, so searching never refetches, and
        /// each fetch replaces it completely.
        /// </summary>
        private ObservableCollection<FIListModel> AllFIs = new ObservableCollection<FIListModel>();

        private ObservableCollection<FIListModel> _fiList;

        /// <summary>
        /// The bound list is replaced rather than edited, so SetProperty raises a single change
        /// notification for the new collection.
        /// </summary>
        public ObservableCollection<FIListModel> fiList
        {
            get { return _fiList; }
            set { SetProperty(ref _fiList, value); }
        }
        private bool _isLoading;
        /// <summary>
        /// Busy flag checked by the handlers; while it is true, taps that share the guard return
        /// without doing anything.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        private bool _searchVisible;
        public bool SearchVisible
        {
            get { return _searchVisible; }
            set { SetProperty(ref _searchVisible, value); }
        }

        private string _searchString;
        public string SearchString
        {
            get { return _searchString; }
            set { SetProperty(ref _searchString, value); }
        }
        private string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        private bool _AprvlVisible;
        public bool AprvlVisible
        {
            get { return _AprvlVisible; }
            set { SetProperty(ref _AprvlVisible, value); }
        }

        private bool _hasFIMenu;
        /// <summary>
        /// Only ever set to true here, when the login's menu list contains 39.
        /// </summary>
        public bool HasFIMenu
        {
            get { return _hasFIMenu; }
            set { SetProperty(ref _hasFIMenu, value); }
        }

        public ICommand TapAction { get; set; }
        public ICommand TapItem { get; set; }
        public ICommand TapSearchCommand { get; set; }
        public ICommand TapLogoutCommand { get; set; }

        public ICommand TapSettingsCommand { get; set; }
        public ICommand LoadFICommand { get; set; }

        public ICommand BulkFiApproval { get; set; }
        public ICommand TVRdisplay { get; set; }

        /// <summary>
        /// Each bindable command is wired to one handler; the command parameter types must match
        /// what the view binds, such as the tapped FIListModel.
        /// </summary>
        public InvestigationListPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Pending FIs";
            TapAction = new Command<FIListModel>(GotoInvestigationPage);
            TapItem = new Command<FIListModel>(GoToContactViewPage);
            TapSearchCommand = new Command(gotoSearchPage);
            TapLogoutCommand = new Command(LogOut);
            TapSettingsCommand = new Command(gotoPrintPage);
            LoadFICommand = new Command(BindFIs);
            BulkFiApproval = new Command(CompleteBulkFi);
            TVRdisplay = new Command<FIListModel>(GotoTVRDetailsMenuPage);
        }

        /// <summary>
        /// Skips the fetch entirely if a load is already running. A null response shows an alert,
        /// and any exception is logged to App Center with a tag while fiList keeps its previous
        /// contents. IsLoading is cleared outside the try, so it resets on every path.
        /// </summary>
        async void BindFIList()
        {
            if (!this.IsLoading)
            {
                IsLoading = true;
                try
                {

                    var res = await CRMCalls.GetPendingFI(TaskDataId);
                    if (res != null)
                    {
                        // The response must be a JSON array string; anything else throws here and
                        // ends up in the catch below.
                        var jsonResult = JArray.Parse(res);
                        AllFIs = JsonConvert.DeserializeObject<ObservableCollection<FIListModel>>(jsonResult.ToString());
                        fiList = new ObservableCollection<FIListModel>(AllFIs.Where(a => a.TaskDataId == TaskDataId));
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Failed to fetch Tasks", "Ok");
                    }
                }
                catch (Exception ex)
                {
                    var Custom = new Dictionary<string, string>
                                    {
                                        { "InvestigationListPageViewModel", "GetPendingFI" }
                                    };
                    Crashes.TrackError(ex, Custom);
                }

                IsLoading = false;
            }
        }

        /// <summary>
        /// The connectivity check runs before the access check. Menu 38 is required only when the
        /// menu list exists, so a null list lets the user through.
        /// </summary>
        async void GotoInvestigationPage(FIListModel fIListModel)
        {

            if (!CheckInternet.DoIHaveInternet())
            {
                DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", "Short");
                return;
            }
            if (AppConstants.loginModel.lstSourceCloudMenus != null && !AppConstants.loginModel.lstSourceCloudMenus.Contains(38))
            {
                await Application.Current.MainPage.DisplayAlert("", "User doesn't have an access to do Field Investigation task", "Ok");
                return;
            }
            if (!IsLoading)
            {
                IsLoading = true;
                List<List<Question>> groupedQuestions = new List<List<Question>>();
                try
                {



                    // A null or non-positive QuestionSetId skips the fetch, and navigation goes
                    // ahead with an empty question list.
                    if (fIListModel.QuestionSetId != null && fIListModel.QuestionSetId > 0)
                    {

                        var res = await CRMCalls.GetQuestionSetById((int)fIListModel.QuestionSetId);
                        if (res != null)
                        {
                            var jsonResult = JObject.Parse(res);
                            var enquiryQuestionSets = JsonConvert.DeserializeObject<QuestionSet>(jsonResult.ToString());

                            List<Question> enqQuestions = enquiryQuestionSets.Questions;
                            // Groups questions by SectionName in order of first appearance; for
                            // example, sections A, B, A give [[q1, q3], [q2]].
                            groupedQuestions = enqQuestions.GroupBy(i => i.SectionName).Select(j => j.ToList()).ToList();
                        }
                    }

                }
                catch (Exception ex)
                {
                    var Custom = new Dictionary<string, string>
                                    {
                                        { "InvestigationListPageViewModel", "GetQuestionSetById" }
                                    };
                    Crashes.TrackError(ex, Custom);

                }

                // Built even after a failed fetch, so the approval page always receives every key;
                // a null QuestionSetId is sent as 0.
                NavigationParameters Params = new NavigationParameters()
                {
                    { "FIid", fIListModel.CustomerId },
                      {"EnquiryQuestions", groupedQuestions },
                    { "QuestionSetId", fIListModel.QuestionSetId != null ? fIListModel.QuestionSetId : 0 },
                    { "TaskDataId", fIListModel.TaskDataId },
                    { "FIAuditId", fIListModel.FIAuditId },
                    { "TaskTypeID", TaskTypeID },
                    { "IsFI", fIListModel.IsFI }
                };
                await _navigationService.NavigateAsync("FIApprovalPage", Params);
                // Cleared only after NavigateAsync returns, which blocks repeat taps during the
                // page transition.
                IsLoading = false;
            }
        }

        /// <summary>
        /// Checks IsLoading before connectivity, so a tap during a load is ignored silently instead
        /// of showing the offline toast.
        /// </summary>
        async void GoToContactViewPage(FIListModel fIListModel)
        {
            if (!IsLoading)
            {

                if (!CheckInternet.DoIHaveInternet())
                {
                    DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", "Short");
                    return;
                }
                IsLoading = true;

                NavigationParameters Params = new NavigationParameters()
                {
                    { "ContactId", fIListModel.CustomerId },
                    { "Flag", Flag }
                };
                await _navigationService.NavigateAsync("ContactViewPage", Params);
                IsLoading = false;
            }
        }

        /// <summary>
        /// Asks for confirmation, then navigates with an absolute URI, which Prism treats as a
        /// reset of the navigation stack to the login page.
        /// </summary>
        async void LogOut()
        {
            if (!IsLoading)
            {
                bool result = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
                if (result)
                {
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
            }
        }
        void gotoPrintPage()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                IsLoading = false;
            }
        }

        /// <summary>
        /// Flips the search bar's visibility on each tap.
        /// </summary>
        void gotoSearchPage()
        {
            if (!SearchVisible)
            {
                SearchVisible = true;
            }
            else
            {
                SearchVisible = false;
            }
        }

        /// <summary>
        /// Matches case-insensitively by lowercasing both sides. A null name or a null search
        /// counts as empty, so an empty search shows every item of the task. For example, searching
        /// "AL" matches a name "alpha".
        /// </summary>
        private async void BindFIs()
        {
            fiList = new ObservableCollection<FIListModel>(AllFIs.Where(a => (a.CustomerName ?? "").ToLower().Contains((SearchString ?? "").ToLower()) && a.TaskDataId == TaskDataId));
        }



        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {

        }

        /// <summary>
        /// Runs on each arrival and triggers a fresh fetch. When any parameter is passed,
        /// "TaskModel" must be present and hold an int, because it is read with a direct cast.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                TaskDataId = (int)parameters["TaskModel"];

                if (parameters.ContainsKey("TaskTypeID"))
                {
                    TaskTypeID = (int)parameters["TaskTypeID"];
                }
            }
            if (AppConstants.loginModel.lstSourceCloudMenus != null && AppConstants.loginModel.lstSourceCloudMenus.Contains(39))
            {
                HasFIMenu = true;
            }
            BindFIList();
        }

        public async void CompleteBulkFi()
        {

            // Nothing to approve before the first load has filled the list.
            if (fiList == null)
            {
                return;
            }
            // An item counts as pending when FIResult is null or 0; a single pending item blocks
            // the whole approval.
            if (fiList.Count(a => a.FIResult == null || a.FIResult == 0) > 0)
            {
                await Application.Current.MainPage.DisplayAlert("Source Cloud", "one or more customers FI is pending", "Ok");
            }
            else
            {
                var answer = await Application.Current.MainPage.DisplayAlert("Source Cloud", "Are you sure to approve task", "Yes", "No");

                if (!answer)
                {
                    return;
                }

                try
                {
                    // The busy check sits after the dialogs, so confirmation can still be shown
                    // while a load runs, and the approval is then skipped.
                    if (!IsLoading)
                    {
                        IsLoading = true;

                        if (TaskTypeID == 23)
                        {

                            var res = await CRMCalls.TVRApproveTask(TaskDataId, "Ok");
                            // The server must return a boolean string such as "true"; any other
                            // text makes Boolean.Parse throw, which the catch below handles.
                            if (res != null && Boolean.Parse(res))
                            {
                                await Application.Current.MainPage.DisplayAlert("", "Task Approved Successfully", "Ok");

                                // On success, returns to the root page instead of just the
                                // previous page.
                                await _navigationService.GoBackToRootAsync();
                            }
                            else
                            {
                                await Application.Current.MainPage.DisplayAlert("", "Failed to approve Task", "Ok");
                            }
                        }
                        else
                        {
                            var res = await CRMCalls.ApproveTask(TaskDataId, "Ok");
                            if (res != null && Boolean.Parse(res))
                            {
                                await Application.Current.MainPage.DisplayAlert("", "Task Approved Successfully", "Ok");
                                await _navigationService.GoBackToRootAsync();
                            }
                            else
                            {
                                await Application.Current.MainPage.DisplayAlert("", "Failed to approve Task", "Ok");
                            }
                        }

                        IsLoading = false;
                    }
                }
                catch (Exception ex)
                {
                    // Clears the busy flag so the page stays usable after a failed call; no
                    // message is shown to the user.
                    IsLoading = false;
                }
            }
        }

        /// <summary>
        /// Opens the TVR display menu, passing only the customer id, under the same busy and
        /// connectivity guards as the contact view.
        /// </summary>
        public async void GotoTVRDetailsMenuPage(FIListModel fIListModel)
        {
            if (!IsLoading)
            {

                if (!CheckInternet.DoIHaveInternet())
                {
                    DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", "Short");
                    return;
                }
                IsLoading = true;

                NavigationParameters Params = new NavigationParameters()
                {
                    { "ContactId", fIListModel.CustomerId }
                };
                await _navigationService.NavigateAsync("TVRDisplayMenu", Params);
                IsLoading = false;
            }
        }
    }
}
