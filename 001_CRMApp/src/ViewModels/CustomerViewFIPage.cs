/*
 * Lists the field investigation audits handed in under FIResponse. When one is tapped, it loads
 * that audit's question set answers from the server and opens FIApprovalViewPage with them and
 * Verification set to false.
 */
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using CRMApp.ServiceCalls;
using Newtonsoft.Json;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class CustomerViewFIPageViewModel : BindableBase, INavigationAware
    {
        #region
        private INavigationService _navigationService;
         
        private bool _isLoading;

        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value, nameof(IsLoading)); }
        }
        /// <summary>
        /// Starts empty so the bound list is not null before navigation; OnNavigatingTo sets it to
        /// null if FIResponse holds another type, because of the as cast.
        /// </summary>
        private List<LstFieldInvestigationAudit> _FIAudit = new List<LstFieldInvestigationAudit>();

        public List<LstFieldInvestigationAudit> FIAudit
        {
            get { return _FIAudit; }
            set { SetProperty(ref _FIAudit, value, nameof(FIAudit)); }
        }
        private string _title = "FI Details";

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value, nameof(Title)); }
        }

        public ICommand TapItem { get; set; }
        #endregion

        public CustomerViewFIPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            TapItem = new Xamarin.Forms.Command<LstFieldInvestigationAudit>(FIItemTapped);

        }
        /// <summary>
        /// IsLoading blocks a second tap until the call finishes. A null QuestionSetAnswerId makes
        /// .Value throw, and the catch then just resets IsLoading. A null response ends without
        /// navigating.
        /// </summary>
        private async void FIItemTapped(LstFieldInvestigationAudit fieldInvestigationAudit)
        {
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    var questionandAnswers = await CRMCalls.GetQuestionSetDataByAnswerID(fieldInvestigationAudit.QuestionSetAnswerId.Value);
                    if (questionandAnswers != null)
                    {
                        // The response is turned back into text with ToString and parsed again as
                        // a QuestionSetAnswer.
                        QuestionSetAnswer lstQuestionAnswer = JsonConvert.DeserializeObject<QuestionSetAnswer>(questionandAnswers.ToString());
                        NavigationParameters nav = new NavigationParameters();
                        nav.Add("FIQuestionandAnswers", lstQuestionAnswer);
                        nav.Add("Verification", false);
                        await _navigationService.NavigateAsync("FIApprovalViewPage", nav);

                       
                        IsLoading = false;
                    }
                    IsLoading = false;
                }
                catch (Exception)
                {
                    IsLoading = false;
                }

            }
        }

        #region Overrides

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {

        }

        /// <summary>
        /// Only the FIResponse key is read; any other parameters are ignored.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                if (parameters.ContainsKey("FIResponse"))
                {
                    FIAudit = parameters["FIResponse"] as List<LstFieldInvestigationAudit>;
                }

            }
        }

        #endregion


    }
}
