/*
 * Lists the customers in a bulk-document task and lets the user open document upload for one
 * customer or approve the whole task. OnNavigatingTo stores the task model, copies its TaskDataId,
 * and fetches the customer list with GetBulkDocumentByEntityId using the task's entity id and
 * type. It also turns on the approve menu when the login's menu list contains ApproveDocuments.
 * ContactClicked passes the customer id and the same task model to BulkDocumentsUpload, but only
 * if upload access is granted. ApprovedClicked uses the stored TaskDataId, so it relies on
 * OnNavigatingTo having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using Prism.Navigation;
using Xamarin.Forms;
using Prism.Mvvm;

namespace CRMApp.ViewModels
{
    public class BulkDocCustomersViewModel : BindableBase, INavigationAware
    {
        INavigationService _navigationService { get; set; }

        /// <summary>
        /// Copied from the task model in OnNavigatingTo; used only by ApprovedClicked.
        /// </summary>
        public int TaskDataId;

        private List<BulkCustomersData> _lstCustomers = new List<BulkCustomersData>();
        /// <summary>
        /// List&lt;T&gt; raises no item notifications, so the view sees new data only when this
        /// property is assigned a whole new list.
        /// </summary>
        public List<BulkCustomersData> BulkCustomers
        {
            get { return _lstCustomers; }
            set { SetProperty(ref _lstCustomers, value); }
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading , value); }
        }

        private bool _hasDocApproveMenu;

        /// <summary>
        /// Passed unchanged to the upload page as BulkTaskModel.
        /// </summary>
        public CRMApp.Models.CRM.LeadTaskTodoModel leadTaskTodoModel;

        public bool HasDocApproveMenu
        {
            get { return _hasDocApproveMenu; }
            set { SetProperty(ref _hasDocApproveMenu, value); }
        }


        public ICommand TapLogoutCommand { get; set; }

        public ICommand TapItem { get; set; }

        public ICommand ApprovalMethod { get; set; }
        
        public BulkDocCustomersViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;

            TapLogoutCommand = new Command(LogOut);

            TapItem = new Command<BulkCustomersData>(ContactClicked);
            // The command parameter is accepted but not used.
            ApprovalMethod = new Command<object>(ApprovedClicked);
        }

        private async void ApprovedClicked(object obj)
        {
            try
            {
                // IsLoading also stops re-entry: a second tap while the approval call is pending
                // does nothing.
                if (!IsLoading)
                {
                    IsLoading = true;
                    string result = await CRMCalls.ApproveTask(TaskDataId,"Ok");

                    // Boolean.Parse accepts only "true" or "false", ignoring case and surrounding
                    // whitespace; any other text throws, and the catch clears IsLoading without
                    // showing an alert.
                    if(result!=null && Boolean.Parse(result))
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Task Approved Successfully", "Ok");

                        // On success the whole stack is popped back to its root page.
                        await _navigationService.GoBackToRootAsync();
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Failed to approve Task", "Ok");
                    }
                    IsLoading = false;
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
            }
        }

        private async void ContactClicked(BulkCustomersData obj)
        {
            try
            {
                // Navigation is blocked only when the menu list exists and lacks UploadDocuments.
                // A null list lets the user through, and so does a list that contains
                // UploadDocuments.
                if (AppConstants.loginModel.lstSourceCloudMenus != null && !AppConstants.loginModel.lstSourceCloudMenus.Contains((int)SourceCloudMenus.UploadDocuments))
                {
                    await Application.Current.MainPage.DisplayAlert("", "User doesn't have an access to upload the documents.Please check Menu Access!", "Ok");
                }
                else
                {
                    var navigationParams = new NavigationParameters();
                    // BulkDocumentsUploadViewModel reads these two keys in the last branch of its
                    // OnNavigatingTo.
                    navigationParams.Add("ContactId", obj.CustomerId);
                    navigationParams.Add("BulkTaskModel", leadTaskTodoModel);
                    await _navigationService.NavigateAsync("BulkDocumentsUpload", navigationParams);
                }
            }
            catch (Exception ex)
            { }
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

        #region INavigationAware

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public async void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                // If this key is absent, leadTaskTodoModel keeps its earlier value, which is null
                // on the first visit. The fetch below dereferences it inside the try, so a null
                // model ends in the catch and the list is left unchanged.
                if (parameters.ContainsKey("BulkTaskModel"))
                {
                    leadTaskTodoModel = parameters["BulkTaskModel"] as CRMApp.Models.CRM.LeadTaskTodoModel;
                    TaskDataId = leadTaskTodoModel.TaskDataId;
                }
                try
                {
                    IsLoading = true;
                    // The entity type enum is sent to the service as its int value.
                    var result = await CRMCalls.GetBulkDocumentByEntityId(leadTaskTodoModel.EntityId, (int)leadTaskTodoModel.EntityType);
                    if (result != null)
                    {

                        BulkCustomers = JsonConvert.DeserializeObject<List<BulkCustomersData>>(result);
                        
                        IsLoading = false;
                    }
                }
                catch(Exception ex)
                {
                    IsLoading = false;
                }
                // Clears loading even when the result was null, because the branch above resets it
                // only on success.
                IsLoading = false;
            }
            // Checked on every navigation, even with no parameters. It only ever sets the flag to
            // true, so once the approve menu shows it stays for this instance.
            if (AppConstants.loginModel.lstSourceCloudMenus != null && AppConstants.loginModel.lstSourceCloudMenus.Contains((int)SourceCloudMenus.ApproveDocuments))
            {
                HasDocApproveMenu = true;
            }
        }

        #endregion

    }
}
