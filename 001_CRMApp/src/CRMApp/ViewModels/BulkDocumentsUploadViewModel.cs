/*
 * Holds the document lists for a bulk upload screen and uses MessagingCenter to tell the page when
 * a list changes. OnNavigatingTo picks one of three cases by parameter keys. With IsPdd and
 * DocumentsID, it attaches a returned file list to the matching entry in either the PDD list or
 * the task list. With IsPDDDocs, it builds PDD entries from a list of document-type ints.
 * Otherwise it takes the customer id and the task model's documents. The "pdddocs" and "docs"
 * messages say which list changed, and carry this view model as sender. ApproveTask uses
 * bulkDocViewModel, which only the IsPDDDocs case sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;
using Prism;
using Prism.Services;

namespace CRMApp.ViewModels
{
    public class BulkDocumentsUploadViewModel : BindableBase, INavigationAware
    {
        public INavigationService _navigationService;

        /// <summary>
        /// Filled from the ContactId parameter in the default branch.
        /// </summary>
        public int CustomerId;

        public CRMApp.Models.CRM.LeadTaskTodoModel objTaskModel;

        public CRMApp.Models.BulkDocViewModel bulkDocViewModel;

        public bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        private bool _isApprove;
        public bool IsApprove
        {
            get { return _isApprove; }
            set { SetProperty(ref _isApprove, value); }
        }
        /// <summary>
        /// Replaced by reference with the task model's own list, so later file attachments change
        /// the objects inside objTaskModel.lstTaskDocuments too.
        /// </summary>
        public List<TaskDocuments> lstTaskDocs = new List<TaskDocuments>();

        /// <summary>
        /// Only appended to and never cleared, so each IsPDDDocs navigation adds another set of
        /// entries.
        /// </summary>
        public List<PDDTaskDocuments> documents = new List<PDDTaskDocuments>();
        /// <summary>
        /// Reassigned on each loop pass so every added entry is a separate object.
        /// </summary>
        private PDDTaskDocuments pdddoc = new PDDTaskDocuments();
        private List<int> lstDocs = new List<int>();
        public ICommand TapLogoutCommand { get; set; }

        public ICommand ApprovalMethod { get; set; }

        public BulkDocumentsUploadViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;

            TapLogoutCommand = new Command(LogOut);

            ApprovalMethod = new Command(ApproveTask);
        }

        private async void ApproveTask()
        {
            try
            {
                if (!IsLoading)
                {
                    IsLoading = true;
                    // The second argument is sent as an empty string.
                    string result = await CRMCalls.CompletePDDDocumentsTask(bulkDocViewModel.TaskDataId, string.Empty);

                    // With a null result no alert appears, and the line after this block clears
                    // IsLoading.
                    if(result!=null)
                    {
                        if(Boolean.Parse(result))
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("", "PDD Task Approved Successfully.", "Ok");
                            // Pops a single page, unlike the customers screen, which returns to
                            // the root.
                            await _navigationService.GoBackAsync();
                        }
                        else
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("", "Failed to Approve PPD Task.", "Ok");
                        }
                    }
                    IsLoading = false;
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
            }
        }
        private async void LogOut()
        {
            if (!IsLoading)
            {
                bool answer = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");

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



        public  void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                // Both keys are needed for this branch. DocsUpload is read with as, so a value
                // that is not a List<string> stores null.
                if (parameters.ContainsKey("IsPdd") && parameters.ContainsKey("DocumentsID"))
                {
                    if ((bool)parameters["IsPdd"])
                    {
                        // There is no check for a missing match, so an entry with this
                        // DocumentType must already exist in documents before the file list is
                        // attached.
                        documents.Where(d => (int)d.DocumentType == (int)parameters["DocumentsID"]).FirstOrDefault().lstUploadFile = parameters["DocsUpload"] as List<string>;
                        MessagingCenter.Send(this, "pdddocs");
                    }
                    else
                    {
                        // Same lookup as the PDD case, applied to lstTaskDocs, whose matching
                        // entry must already exist.
                        lstTaskDocs.Where(d => (int)d.DocumentType == (int)parameters["DocumentsID"]).FirstOrDefault().lstUploadFile = parameters["DocsUpload"] as List<string>;
                        MessagingCenter.Send(this, "docs");
                    }
                }
             
                else if (parameters.ContainsKey("IsPDDDocs"))
                {
                    
                    bulkDocViewModel = parameters["BulkTaskModel"] as BulkDocViewModel;
                    // Each int is cast to UploadDocumentTypes. For example, a list of two ints
                    // adds two entries, each with only DocumentType set.
                    lstDocs = parameters["IsPDDDocs"] as List<int>;
                    if (lstDocs.Count > 0)
                    {
                        foreach (var doc in lstDocs)
                        {
                            pdddoc = new PDDTaskDocuments();
                            pdddoc.DocumentType = (UploadDocumentTypes)doc;
                            documents.Add(pdddoc);
                        }
                        if (documents.Count > 0)
                        {
                            MessagingCenter.Send(this, "pdddocs");
                           

                            return;
                        }

                    }
                }
                else
                {
                    // The (int) cast unboxes, so the value stored under ContactId must be a boxed
                    // int.
                    CustomerId =  (int)parameters["ContactId"];

                    objTaskModel = parameters["BulkTaskModel"] as CRMApp.Models.CRM.LeadTaskTodoModel;    
                    

                    // If the model or its document list is null, no message is sent and
                    // lstTaskDocs keeps its earlier contents.
                    if (objTaskModel != null && objTaskModel.lstTaskDocuments != null)
                    {
                        lstTaskDocs = objTaskModel.lstTaskDocuments;
                        MessagingCenter.Send(this, "docs");
                    }
                }
            }
        }
    }
}
