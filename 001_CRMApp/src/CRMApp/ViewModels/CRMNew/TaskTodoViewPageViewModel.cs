/*
 * View model for a task completion page. It gets all its data from Prism navigation parameters in
 * OnNavigatingTo and exposes it as bindable properties that raise change notifications through
 * SetProperty. A navigation arrives in one of two modes. The first returns with a document list
 * under "FromtaskView" and updates the document count and type. The second opens a task: it clears
 * the documents and loads the task model, customer ID and task type ID. Both modes then send a
 * "Hi" message through MessagingCenter, and the two commands navigate either to login or to the
 * current customer's contact page.
 */
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using static CRMApp.UtilityComponents.AppConstants;

namespace CRMApp.ViewModels.CRM
{
    public class TaskTodoViewPageViewModel : BindableBase, INavigationAware
    {
        public INavigationService _navigationService;
        /// <summary>
        /// Set from the task model's question set when a "TaskModel" parameter arrives; it stays
        /// null until then.
        /// </summary>
        public List<Question> lstQuestions;
        /// <summary>
        /// Holds the document count as text, for example "3" for three returned images, and is set
        /// to an empty string when a task is opened.
        /// </summary>
        private string _noOfDocs;
        private bool _isLoading;
        private string _PreviousComments;
        private int _CustomerID;
        private int _TaskTypeID;
        private string _title;
        private bool _secured;
        public string NoOfDocs
        {
            get { return _noOfDocs; }
            set { SetProperty(ref _noOfDocs, value); }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }

        public string PreviousComments
        {
            get { return _PreviousComments; }
            set { SetProperty(ref _PreviousComments, value); }
        }

        public int CustomerID
        {
            get { return _CustomerID; }
            set { SetProperty(ref _CustomerID, value); }
        }

        public int TaskTypeID
        {
            get { return _TaskTypeID; }
            set { SetProperty(ref _TaskTypeID, value); }
        }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public bool Secured
        {
            get { return _secured; }
            set { SetProperty(ref _secured, value); }
        }
        public ICommand TapLogoutCommand { get; set; }
        public ICommand ViewTapped { get; set; }

        public List<UploadDocument> lstDocs = new List<UploadDocument>();
        public List<PDFImages> fidocs = new List<PDFImages>();
        private List<TempUploadDTO> lstTempUploadDTO = new List<TempUploadDTO>();
        public ApprovalTaskModel approvalTaskModel = new ApprovalTaskModel();

        private string _doctype;
        public string DocType
        {
            get { return _doctype; }
            set { SetProperty(ref _doctype, value); }
        }

        public TaskTodoViewPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            TapLogoutCommand = new Command(LogoutClicked);
            ViewTapped = new Command(ViewCommand);
            Title = "Complete Task";
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(INavigationParameters parameters)
        {
            // With an empty parameter set, nothing changes and no message is sent.
            if (parameters.Count > 0)
            {
                if (parameters.ContainsKey("FromtaskView"))
                {
                    // This mode changes only the document list, count and type. The task model,
                    // IDs and Secured keep the values from the earlier task-open navigation.
                    fidocs = parameters["FromtaskView"] as List<PDFImages>;
                    NoOfDocs = fidocs.Count().ToString();
                    if (parameters.ContainsKey("DocumentType"))
                        DocType = parameters["DocumentType"].ToString();
                    MessagingCenter.Send(this, "Hi");
                }
                else
                {
                    // Clears documents, count and Secured so that nothing from a previously shown
                    // task carries over into the newly opened one.
                    fidocs = new List<PDFImages>();
                    NoOfDocs = "";
                    Secured = false;
                    if (parameters.ContainsKey("TaskModel"))
                    {
                        approvalTaskModel = parameters["TaskModel"] as ApprovalTaskModel;
                        lstQuestions = approvalTaskModel.QuestionSetModel.Questions;
                    }
                    if (parameters.ContainsKey("CustID"))
                        CustomerID = int.Parse(parameters["CustID"].ToString());
                    if (parameters.ContainsKey("TaskTypeID"))
                        TaskTypeID = int.Parse(parameters["TaskTypeID"].ToString());

                    MessagingCenter.Send(this, "Hi");
                }
            }

        }

        private async void LogoutClicked()
        {
            // The logout only proceeds when the user picks "Yes", which makes DisplayAlert return
            // true.
            if (await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }

        private async void ViewCommand()
        {
            var navigationParams = new NavigationParameters();
            // The contact page is opened with the current CustomerID and a Flag of false.
            navigationParams.Add("ContactId", CustomerID);
            navigationParams.Add("Flag", false);
            await _navigationService.NavigateAsync("ContactViewPage", navigationParams);
        }
    }
}
