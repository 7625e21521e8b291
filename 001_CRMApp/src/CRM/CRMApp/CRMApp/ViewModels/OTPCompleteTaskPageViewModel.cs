/*
 * Drives an OTP validation task for one customer. It loads the task, asks the server to send or
 * re-send an OTP to the customer's mobile number, verifies the code the user types, and approves
 * the task. OnNavigatingTo takes the OTPTaskViewModalApp passed as "OTPTaskModel" and calls
 * BindData. BindData fetches the details through CRMCalls and fills the customer fields, along
 * with the ids that later requests reuse. Two panels take turns: OTPCompleteTaskVisible shows the
 * task, and OTPVerifyTaskvisible shows OTP entry after a send succeeds. A successful verify, or
 * the back tap, returns to the first panel and reloads. IsLoading is the shared busy flag, and
 * BindData does nothing while it is set.
 */
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class OTPCompleteTaskPageViewModel : BindableBase , INavigationAware
    {
        #region Properties
        INavigationService _navigationService;
        /// <summary>
        /// Task summary received through navigation; BindData reads its WorkflowDataId, TaskDataId
        /// and CustomerId on every reload.
        /// </summary>
        OTPTaskViewModalApp oTPTaskViewModalApp;
        /// <summary>
        /// Latest task details from the server, replaced on each successful BindData.
        /// </summary>
        OTPValidationTaskModal oTPValidationTaskModal;

        /// <summary>
        /// Copied from the loaded task and its matching customer in BindData, then sent back with
        /// the OTP and approval calls; each is zero until a load succeeds.
        /// </summary>
        int WorkflowDataId, TaskDataId, EntityId, approvaltypeid;
        EvtatoEntities entitytype;
        /// <summary>
        /// Current OTP session id. BindData sets it from the customer record, and it is replaced
        /// whenever a request, verify-request or resend returns a session; it is null when the
        /// customer has none.
        /// </summary>
        int? OTPId;

        #region IsLoading
        private bool _isLoading;

        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        #endregion



        /// <summary>
        /// Passed to CRMCalls.RequestOTP as its last argument; this class never changes it from
        /// false.
        /// </summary>
        bool IsOTPRequested = false;


        #region Title
        private string _title= "OTP Task";

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }
        #endregion

        #region CIfID
        private int _CIfID;

        public int CIfID
        {
            get { return _CIfID; }
            set { SetProperty(ref _CIfID, value); }
        }
        #endregion

        #region Name
        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value); }
        }
        #endregion
        #region MobileNumber
        private long _MobileNumber;

        public long MobileNumber
        {
            get { return _MobileNumber; }
            set { SetProperty(ref _MobileNumber, value); }
        }
        #endregion
        #region Comments
        private string _Comments;

        public string Comments
        {
            get { return _Comments; }
            set { SetProperty(ref _Comments, value); }
        }
        #endregion
        #region Validupto
        private string _Validupto;

        public string Validupto
        {
            get { return _Validupto; }
            set { SetProperty(ref _Validupto, value); }
        }
        #endregion

        #region OTPVerifyTaskvisible
        private bool _OTPVerifyTaskvisible;

        public bool OTPVerifyTaskvisible
        {
            get { return _OTPVerifyTaskvisible; }
            set { SetProperty(ref _OTPVerifyTaskvisible, value); }
        }
        #endregion
        #region entryOTP
        private string _entryOTP;

        public string entryOTP
        {
            get { return _entryOTP; }
            set { SetProperty(ref _entryOTP, value); }
        }
        #endregion
        #region entryComments
        private string _entryComments;


        public string entryComments
        {
            get { return _entryComments; }
            set { SetProperty(ref _entryComments, value); }
        }
        #endregion
        #region RequestOTPText
        /// <summary>
        /// Serves as both the button label and the switch that GoToRequestOTP branches on, so it
        /// must be exactly "Request OTP" or "Verify OTP". BindData chooses between the two.
        /// </summary>
        private string _RequestOTPText="Request OTP";

        public string RequestOTPText
        {
            get { return _RequestOTPText; }
            set { SetProperty(ref _RequestOTPText, value); }
        }
        #endregion
        #region OTPCompleteTaskVisible
        /// <summary>
        /// GoToBack checks this flag first, to decide between leaving the page and returning from
        /// the OTP panel.
        /// </summary>
        private bool _OTPCompleteTaskVisible=true;

        public bool OTPCompleteTaskVisible
        {
            get { return _OTPCompleteTaskVisible; }
            set { SetProperty(ref _OTPCompleteTaskVisible, value); }
        }
        #endregion

        #region ICommands
        public ICommand ApproveOTPTaskCommand { get; set; }

        public ICommand RequestOTPCommand { get; set; }

        public ICommand VerifyOTPCommand { get; set; }

        public ICommand ResendOTPCommand { get; set; }

        public ICommand LogoutCommand { get; set; }
        public ICommand TapBackCommand { get; set; }


        #endregion
        #endregion
        #region Constructor
        public OTPCompleteTaskPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "OTP Task";
            RequestOTPText = "Request OTP";
            LogoutCommand = new Command(GotoLogout);
            RequestOTPCommand = new Command(GoToRequestOTP);
            VerifyOTPCommand = new Command(GoToVerifyOTP);
            ResendOTPCommand = new Command(GoToResendOTP);
            ApproveOTPTaskCommand = new Command(ApproveOTPTask);
            TapBackCommand = new Command(GoToBack);
        }

        #endregion
        #region Implementation


        /// <summary>
        /// From the task panel the back tap leaves the page. From the OTP panel it switches back
        /// and reloads; if a request is still running, BindData skips the reload because IsLoading
        /// is set.
        /// </summary>
        private async void GoToBack()
        {
            if (OTPCompleteTaskVisible)
                await _navigationService.GoBackAsync();
            else if (OTPVerifyTaskvisible)
            {
                OTPVerifyTaskvisible = false;
                OTPCompleteTaskVisible = true;
                BindData();
            }
        }

        /// <summary>
        /// Each validation failure clears IsLoading itself before returning, because the early
        /// return skips the reset at the end.
        /// </summary>
        private async void ApproveOTPTask()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    if (string.IsNullOrEmpty(entryOTP))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert!", "Please Enter OTP", "ok");
                        IsLoading = false;
                        return;
                    }
                    // The entered OTP must be exactly AppConstants.loginModel.OTPTypeId characters
                    // long. For example, if that value were 6, "12345" would be rejected here.
                    if (!string.IsNullOrEmpty(entryOTP) && entryOTP.Length != AppConstants.loginModel.OTPTypeId)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert!", "Please Enter valid OTP", "ok");
                        IsLoading = false;
                        return;
                    }
                    if (string.IsNullOrEmpty(entryComments))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert!", "Please Enter Comments", "ok");
                        IsLoading = false;
                        return;
                    }
                    // Only TaskDataId and ApprovalTypeId are sent; the OTP and the comments are
                    // checked above but not included in this request.
                    var approve = await CRMCalls.ApproveOTPValidationTaskPost(JsonConvert.SerializeObject(new OTPValidationTaskModal
                    {
                        TaskDataId = TaskDataId,
                        ApprovalTypeId = 1
                    }));
                    // A null response shows nothing and just clears IsLoading. Otherwise
                    // Convert.ToBoolean on the response decides between the success path, which
                    // returns to the root page, and the failure alert.
                    if (approve != null)
                    {
                        if (Convert.ToBoolean(approve))
                        {
                            await Application.Current.MainPage.DisplayAlert("", "Task Approved successfully", "ok");
                            await _navigationService.GoBackToRootAsync();
                        }

                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("", "Failed to approve task", "ok");
                        }
                    }

                }
                catch (Exception ex)
                {
                    await Application.Current.MainPage.DisplayAlert("", "Failed to approve task", "ok");
                }
                IsLoading = false;
            }
        }

        /// <summary>
        /// Asks the server to send a fresh code for the current session and clears entryOTP so the
        /// old code cannot be resubmitted.
        /// </summary>
        private async void GoToResendOTP()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {

                    // If OTPId is null, the cast throws, and the catch shows the generic
                    // "Something went wrong" alert.
                    var resendOTPResponse = await CRMCalls.ResendOTP(WorkflowDataId, (int)OTPId, EntityId, entitytype, CIfID, MobileNumber, true);
                    if (resendOTPResponse != null)
                    {
                        var result2 = JObject.Parse(resendOTPResponse);
                        var OTPResend = JsonConvert.DeserializeObject<OTPValidationTaskModal>(result2.ToString());
                        if (OTPResend.objOTPSession != null)
                        {
                            // The resend may open a new session, so later verify calls use the
                            // returned id.
                            OTPId = OTPResend.objOTPSession.OTPId;
                            await Application.Current.MainPage.DisplayAlert("", "OTP has been sent successfully", "ok");
                            entryOTP = string.Empty;
                        }
                    }

                }
                catch (Exception ex)
                {
                    await Application.Current.MainPage.DisplayAlert("", "Something went wrong", "ok");
                }
                IsLoading = false;
            }
        }

        /// <summary>
        /// Sends the typed code and remarks for the current OTPId, using the same input checks as
        /// ApproveOTPTask. OTPId.Value throws when no session exists, and that ends in the generic
        /// alert.
        /// </summary>
        private async void GoToVerifyOTP()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {

                    if (string.IsNullOrEmpty(entryOTP))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert!", "Please Enter OTP", "ok");
                        IsLoading = false;
                        return;
                    }
                    if (!string.IsNullOrEmpty(entryOTP) && entryOTP.Length != AppConstants.loginModel.OTPTypeId)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert!", "Please Enter valid OTP", "ok");
                        IsLoading = false;
                        return;
                    }
                    if (string.IsNullOrEmpty(entryComments))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert!", "Please Enter Comments", "ok");
                        IsLoading = false;
                        return;
                    }
                    var OTPModel = new OTPValidationTaskModal
                    {
                        WorkflowDataId = WorkflowDataId
                    };
                    OTPModel.objOTPSession = new OTPSession
                    {
                        OTPId = OTPId.Value
                    };
                    OTPModel.OTPCode = entryOTP;
                    OTPModel.objOTPSession.Remarks = entryComments;
                    var verifyOTPResponse = await CRMCalls.VerifyCustomerOTP(JsonConvert.SerializeObject(OTPModel));
                    if (verifyOTPResponse != null)
                    {
                        var result2 = JObject.Parse(verifyOTPResponse);
                        var outcomemodel = JsonConvert.DeserializeObject<OTPVerifyModel>(result2.ToString());
                        if (outcomemodel.IsSuccess)
                        {
                            // On success, the message shown is the server's ErrorMessage field.
                            await Application.Current.MainPage.DisplayAlert("", outcomemodel.ErrorMessage, "ok");
                            OTPCompleteTaskVisible = true;
                            OTPVerifyTaskvisible = false;
                            // IsLoading must be cleared before BindData, because BindData returns
                            // without loading while the flag is set.
                            IsLoading = false;
                            BindData();
                            return;
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("", "Failed to verify OTP", "ok");
                        }
                    }

                }
                catch (Exception ex)
                {
                    await Application.Current.MainPage.DisplayAlert("", "Something went wrong", "ok");
                }
                IsLoading = false;
            }
        }

        private async void GoToRequestOTP()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    // BindData sets the label to "Verify OTP" when the customer already has an
                    // unexpired OTP, and to "Request OTP" otherwise. Both branches store the
                    // returned session id and, on success, move to the OTP panel if it is not
                    // already shown.
                    if (RequestOTPText == "Request OTP")
                    {
                        var RequestOTPResponse = await CRMCalls.RequestOTP(WorkflowDataId, EntityId, entitytype, MobileNumber, CIfID, OTPId, IsOTPRequested);
                        if (RequestOTPResponse != null)
                        {
                            var result2 = JObject.Parse(RequestOTPResponse);
                            var OTPRequest = JsonConvert.DeserializeObject<OTPValidationTaskModal>(result2.ToString());
                            if (OTPRequest.objOTPSession != null)
                            {
                                OTPId = OTPRequest.objOTPSession.OTPId;
                                if (!OTPVerifyTaskvisible)
                                {
                                    OTPCompleteTaskVisible = false;
                                    OTPVerifyTaskvisible = true;
                                }

                                await Application.Current.MainPage.DisplayAlert("", "OTP has been sent successfully", "ok");
                            }
                        }

                    }
                    else if (RequestOTPText == "Verify OTP")
                    {
                        // In this branch CRMCalls.VerifyOTP is called with true as its last
                        // argument, where the other branch passes IsOTPRequested.
                        var RequestOTPResponse = await CRMCalls.VerifyOTP(WorkflowDataId, EntityId, entitytype, MobileNumber, CIfID, OTPId, true);
                        if (RequestOTPResponse != null)
                        {
                            var result2 = JObject.Parse(RequestOTPResponse);
                            var OTPRequest = JsonConvert.DeserializeObject<OTPValidationTaskModal>(result2.ToString());
                            if (OTPRequest.objOTPSession != null)
                            {
                                OTPId = OTPRequest.objOTPSession.OTPId;
                                if (!OTPVerifyTaskvisible)
                                {
                                    OTPCompleteTaskVisible = false;
                                    OTPVerifyTaskvisible = true;
                                }

                                await Application.Current.MainPage.DisplayAlert("", "OTP has been sent successfully", "ok");
                            }
                        }
                    }


                }
                catch (Exception ex)
                {
                    await Application.Current.MainPage.DisplayAlert("", "Something went wrong", "ok");
                }
                IsLoading = false;
            }
        }



        /// <summary>
        /// Reloads the task for the stored workflow and task ids, then selects the customer whose
        /// CustomerId matches the one passed in. A missing navigation model or a customer with no
        /// match throws inside the try, and the user sees "Failed to load details".
        /// </summary>
        public async void BindData()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    var ctrl = await CRMCalls.GetOTPTaskDetailsByWorkflowId(oTPTaskViewModalApp.WorkflowDataId, oTPTaskViewModalApp.TaskDataId, false);
                    if (ctrl != null)
                    {
                        var result2 = JObject.Parse(ctrl);
                        oTPValidationTaskModal = JsonConvert.DeserializeObject<OTPValidationTaskModal>(result2.ToString());
                        if (oTPValidationTaskModal != null)
                        {
                            // Only the first customer with a matching CustomerId is used.
                            var model = oTPValidationTaskModal.lstCustomers.Where(a => a.CustomerId == oTPTaskViewModalApp.CustomerId).FirstOrDefault();
                            CIfID = model.CustomerId;
                            Name = model.CustomerName;
                            MobileNumber = model.MobileNo;
                            Comments = model.Remarks != null ? model.Remarks.ToString() : string.Empty;
                            Validupto = model.ValidatedUpto.ToString() != null ? model.ValidatedUpto.ToString() : string.Empty;
                            entitytype = model.EntityType;
                            EntityId = model.EntityId;
                            WorkflowDataId = oTPValidationTaskModal.WorkflowDataId;
                            TaskDataId = oTPValidationTaskModal.TaskDataId;
                            OTPId = model.OTPId;
                            // An existing session counts only while its expiry is later than the
                            // device's local time. For example, with OTPId 5 and an ExpiryDate an
                            // hour ahead, the button reads "Verify OTP"; once that time passes, or
                            // with no session, it reads "Request OTP".
                            if (model.OTPId != null && model.ExpiryDate != null && (model.ExpiryDate > DateTime.Now))
                            {
                                RequestOTPText = "Verify OTP";
                            }
                            else
                                RequestOTPText = "Request OTP";
                        }
                    }
                }
                catch (Exception ex)
                {
                    await Application.Current.MainPage.DisplayAlert("", "Failed to load details", "ok");
                }
                IsLoading = false;
            }
        }

        /// <summary>
        /// Asks for confirmation and then opens the login page through an absolute URI, replacing
        /// the navigation stack.
        /// </summary>
        private async void GotoLogout()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                if (await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
                {
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
                IsLoading = false;
            }
        }



        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {

        }

        /// <summary>
        /// Reads the "OTPTaskModel" parameter only when one is present. BindData still runs without
        /// it, which leads to the load-failure alert.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                if (parameters.ContainsKey("OTPTaskModel"))
                {
                    oTPTaskViewModalApp = parameters["OTPTaskModel"] as OTPTaskViewModalApp;
                }
            }

            BindData();
        }
        #endregion
    }
}
