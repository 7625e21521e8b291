/*
 * Carries document images between a calling page and the FI documents screen. On arrival it takes
 * either a ListOfImages list, as sent by the FI approval page, or a FromtaskView list along with
 * flags for upload mode and document type, and then sends the pdfImages message. Save goes back to
 * the previous page and answers with the same keys the page arrived with, so the caller can tell
 * which flow it came from. The list sent back is lstImages, not the received lstDocs.
 */
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using System.Timers;

namespace CRMApp.ViewModels
{
    public class FIDocumentsViewModel : BindableBase, INavigationAware
    {

        INavigationService _navigationService { get; set; }
        public FIDocumentsViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "FI Documents";
            SaveDocuments = new Xamarin.Forms.Command(Save);
            TapLogoutCommand = new Command(LogOut);
        }


        #region Initialization
        /// Binding Properties
        private int _CustomerID;
        public int CustomerID
        {
            get { return _CustomerID; }
            set { SetProperty(ref _CustomerID, value, nameof(CustomerID)); }
        }


        private string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value, nameof(Title)); }
        }

        private bool _isLoading;

        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value, nameof(IsLoading)); }
        }
        private bool _IsFromTaskView;

        public bool IsFromTaskView
        {
            get { return _IsFromTaskView; }
            set { SetProperty(ref _IsFromTaskView, value, nameof(IsFromTaskView)); }
        }
        private bool _IsUploadPdf;

        public bool IsUploadPdf
        {
            get { return _IsUploadPdf; }
            set { SetProperty(ref _IsUploadPdf, value, nameof(IsUploadPdf)); }
        }
        private string _DocumentType;

        public string DocumentType
        {
            get { return _DocumentType; }
            set { SetProperty(ref _DocumentType, value, nameof(DocumentType)); }
        }
        /// Bind Commands
        public ICommand TapLogoutCommand { get; set; }
        public Xamarin.Forms.Command SaveDocuments { get; set; }

        public ApprovalTaskModel approvalTaskModel = new ApprovalTaskModel();
        public List<Question> lstQuestions;

        /// <summary>
        /// Sent back by Save in both flows; nothing in this class adds to it.
        /// </summary>
        public List<PDFImages> lstImages = new List<PDFImages>();
        /// <summary>
        /// Holds the list received on arrival; Save never returns it.
        /// </summary>
        public List<PDFImages> lstDocs = new List<PDFImages>();
        public List<TempUploadDTO> lstTempUploadDTO = new List<TempUploadDTO>();


        #endregion







        #region Methods

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {

        }

        /// <summary>
        /// ListOfImages wins when both list keys are present. In the task-view branch, the received
        /// list is taken and emptied only when IsUploadPdf is also given. Each flag is read only if
        /// its key exists, so a missing key keeps the earlier value. pdfImages is sent for any
        /// non-empty parameter set, even when neither list key matched.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if(parameters.Count > 0)
            {
                if (parameters.ContainsKey("ListOfImages"))
                {
                    lstDocs = parameters["ListOfImages"] as List<PDFImages>;
                }
                else  if(parameters.ContainsKey("FromtaskView"))
                {
                    if (parameters.ContainsKey("IsUploadPdf"))
                    {
                        lstDocs = parameters["FromtaskView"] as List<PDFImages>;
                        // Emptied at once, so in upload mode lstDocs holds none of the caller's
                        // images.
                        lstDocs.Clear();
                        IsUploadPdf = (bool)parameters["IsUploadPdf"];
                    }
                    if (parameters.ContainsKey("IsFromtaskView"))
                    {
                        IsFromTaskView = (bool)parameters["IsFromtaskView"];
                    }
                    if (parameters.ContainsKey("DocumentType"))
                    {
                        DocumentType = parameters["DocumentType"].ToString();
                    }
                }
                MessagingCenter.Send(this, "pdfImages");

            }

        }

        /// <summary>
        /// In the non-task flow it returns one ListOfImages parameter, which meets the Count == 1
        /// check in FIApprovalPageViewModel.OnNavigatedTo. In the task flow the list goes back
        /// under FromtaskView with the three flags, using the same keys this class reads on
        /// arrival.
        /// </summary>
        private async void Save()
        {
            if (!IsFromTaskView)
            {
                NavigationParameters param = new NavigationParameters();
                param.Add("ListOfImages", lstImages);
                await _navigationService.GoBackAsync(param);
            }
            else
            {
                NavigationParameters param = new NavigationParameters();
                param.Add("FromtaskView", lstImages);
                param.Add("IsFromtaskView", IsFromTaskView);
                param.Add("IsUploadPdf", IsUploadPdf);
                param.Add("DocumentType", DocumentType);
                await _navigationService.GoBackAsync(param);
            }
        }
        /// <summary>
        /// Same logout as the approval page: it is skipped while IsLoading is set, and on Yes the
        /// stack is reset to LoginNewPage.
        /// </summary>
        private async void LogOut()
        {
            if (!IsLoading)
            {
                if (await App.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
                {
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
            }
        }

        #endregion
    }
}
