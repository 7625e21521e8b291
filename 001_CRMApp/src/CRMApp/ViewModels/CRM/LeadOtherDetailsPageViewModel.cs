/*
 * View model for a page that lists extra questions about a lead and lets the user cancel the lead
 * or log out. When navigation reaches the page, OnNavigatingTo reads the lead id and lead details
 * from the navigation parameters and fetches the form JSON through CRMCalls. It turns that JSON
 * into a list of questions and fills each question's answer from a JSON map of saved answers. It
 * then either messages subscribers that the questions are ready or sets NoDocs. The logout and
 * cancel commands each ask for confirmation before navigating with an absolute URI.
 */
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using CRMApp.Views;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels.CRM
{
    public class LeadOtherDetailsPageViewModel :  Prism.Mvvm.BindableBase, INavigationAware
	{
        public INavigationService _navigationService;
        /// <summary>
        /// Taken from the "LeadId" parameter and used both to fetch the form and to delete the
        /// lead.
        /// </summary>
        public int LeadDetailId;
        public int quesSetId;
        private bool _IsLoading;
        private string _title;
        /// <summary>
        /// Starts as a new model, so it is not null when no "LeadDetails" parameter is passed.
        /// </summary>
        public LeadOtherDetailsModel leaddetails = new LeadOtherDetailsModel();
        public EntityUDFForm EntityUDFForm;
        /// <summary>
        /// Built from EntityUDFForm.JsonData, with UserAnswer filled in from the saved answers in
        /// UDF13.
        /// </summary>
        public List<OtherDetailsModel> lstQuestions;
        /// <summary>
        /// Set to true when there is no form or no questions; the code shown never sets it back to
        /// false.
        /// </summary>
        private bool _noDocs;
        public bool IsLoading
        {
            get => _IsLoading;
            set => SetProperty(ref _IsLoading, value);
        }
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }
        public ICommand TapLogoutCommand { get; set; }

        public bool NoDocs
        {
            get => _noDocs;
            set => SetProperty(ref _noDocs, value);
        }
        public ICommand CancelDraftCommand { get; set; }

        public LeadOtherDetailsPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Other Details";
            TapLogoutCommand = new Command(LogOut);
            CancelDraftCommand = new Command(DeleteLead);
        }

        /// <summary>
        /// The delete runs only after the user picks "Yes". The success alert and the jump to
        /// HomePage follow only if DeleteLeadDetail finishes without throwing; any exception ends
        /// the method with no further alert.
        /// </summary>
        public async void DeleteLead()
        {
            try
            {
                var res = await Application.Current.MainPage.DisplayAlert("", "Are you sure.You want to cancel the lead?", "Yes", "No");
                if (res)
                {
                    await CRMCalls.DeleteLeadDetail(LeadDetailId);
                    if (res)
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Lead Canceled Successfully", "Ok");
                        await _navigationService.NavigateAsync("myapp:///NavigationPage/HomePage");
                    }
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
        /// Async void, so the page can appear before the form has loaded.
        /// </summary>
        public async void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("LeadId"))
            {
                // This int.Parse sits outside the try block, so a value that is not an integer
                // throws from here.
                LeadDetailId = int.Parse(parameters["LeadId"].ToString());
            }
            if (parameters.ContainsKey("LeadDetails"))
            {
                // The "as" cast gives null when the parameter is not a LeadOtherDetailsModel.
                this.leaddetails = parameters["LeadDetails"] as LeadOtherDetailsModel;
            }
            try
            {
                 // A null LoanSegmentId is sent as 0.
                 string FormJson = await CRMCalls.GetUDFFormJsonData(leaddetails.objLeadDetail.ProductTypeId, leaddetails.objLeadDetail.LoanTypeId, leaddetails.objLeadDetail.LoanSegmentId ?? 0, 0, LeadDetailId);

                if (FormJson != null)
                {
                    // Also catches a body that is the JSON literal null, not just a null
                    // reference.
                    if (FormJson != "null")
                    {
                        EntityUDFForm = JsonConvert.DeserializeObject<EntityUDFForm>(FormJson.ToString());

                        lstQuestions = JsonConvert.DeserializeObject<List<OtherDetailsModel>>(EntityUDFForm.JsonData);
                        if (EntityUDFForm.objEntityUDF != null && EntityUDFForm.objEntityUDF.UDF13 != null)
                        {
                            if (!string.IsNullOrEmpty(EntityUDFForm.objEntityUDF.UDF13) && lstQuestions.Count > 0)
                            {
                                // Example: UDF13 {"Income":"5000"} gives UserAnswer "5000" to the
                                // question whose UDFType is "Income"; questions with no matching
                                // key keep their deserialized answer.
                                var JsonAnswers = JsonConvert.DeserializeObject<Dictionary<string, string>>(EntityUDFForm.objEntityUDF.UDF13);
                                foreach (var i in lstQuestions)
                                {
                                    // Dictionary keys are unique, so this loop runs at most once
                                    // per question.
                                    var value = JsonAnswers.Where(x => x.Key == i.UDFType).AsEnumerable();
                                    foreach (var j in value)
                                    {
                                        i.UserAnswer = j.Value;
                                    }
                                }
                            }
                        }
                        if (lstQuestions != null && lstQuestions.Count > 0)
                        {
                            // Tells MessagingCenter subscribers for this view model type, with
                            // message "Hi", that lstQuestions is ready to show.
                            MessagingCenter.Send<LeadOtherDetailsPageViewModel>(this, "Hi");
                        }
                        else
                        {
                            
                            NoDocs = true;
                        }
                    }

                    else
                    {
                        
                        NoDocs = true;
                    }
                }
                else
                {
                    
                   
                    NoDocs = true;
                }
                
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string> {

                                        { "LeadOtherDetailsPageViewModel", "GetUDFFormJsonData" },

                                    };
                // Parse and fetch failures are reported to App Center with an attribute naming the
                // call, and the page keeps its current state.
                Crashes.TrackError(ex, attributes);
            }

           

        }
        private async void LogOut()
        {
            // Logout taps are ignored while IsLoading is true.
            if (!IsLoading)
            {
                bool res = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
                if (res)
                {
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
            }
        }
    }
}
