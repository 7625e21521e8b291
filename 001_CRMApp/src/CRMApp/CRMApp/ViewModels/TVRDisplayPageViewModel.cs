/*
 * Shows the tele-verification audits handed in by the menu page and opens one when it is tapped.
 * OnNavigatingTo takes the list from the "TVRResponse" parameter. TapItem receives the tapped
 * audit, loads its question set answers by id through CRMCalls, and pushes FIApprovalViewPage with
 * the deserialized answers and a Verification value of true. IsLoading guards the tap so that only
 * one lookup runs at a time.
 */
using CRMApp.Models;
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
    public class TVRDisplayPageViewModel : BindableBase, INavigationAware
    {
        #region Private Variables

        private INavigationService _navigationService;

        #endregion

        #region Public Variables
        bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        List<TeleVerificationAudit> _tvrlist = new List<TeleVerificationAudit>();
        public List<TeleVerificationAudit> TVRList
        {
            get { return _tvrlist; }
            set { SetProperty(ref _tvrlist, value); }
        }

        string _title = "Verification";
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public ICommand TapLogoutCommand { get; set; }
        public ICommand TapItem { get; set; }

        #endregion

        #region Constructor

        public TVRDisplayPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;

            TapLogoutCommand = new Command(LogOut);
            TapItem = new Command<TeleVerificationAudit>(TVRItemTapped);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// An audit whose QuestionSetAnswerId is null throws at .Value. Like any other failure, it
        /// lands in the catch, which only clears IsLoading, so the user stays on this page. A null
        /// response also leaves the page without navigating.
        /// </summary>
        private async void TVRItemTapped(TeleVerificationAudit teleVerificationAudit)
        {
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    var QuestionSetResponse = await CRMCalls.GetQuestionSetDataByAnswerID(teleVerificationAudit.QuestionSetAnswerId.Value);
                    if (QuestionSetResponse != null)
                    {
                        var questionSetAnswerModel = JsonConvert.DeserializeObject<QuestionSetAnswer>(QuestionSetResponse.ToString());
                        var navigationParams = new NavigationParameters();
                        navigationParams.Add("FIQuestionandAnswers", questionSetAnswerModel);
                        navigationParams.Add("Verification", true);
                        await _navigationService.NavigateAsync("FIApprovalViewPage", navigationParams);

                        IsLoading = false;
                    }

                    IsLoading = false;
                }
                catch (Exception ex)
                {
                    IsLoading = false;
                }
            }
        }

        #endregion

        #region INavigatingAware implementation
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                if (parameters.ContainsKey("TVRResponse"))
                {
                    // The as cast yields null when the value is not a List<TeleVerificationAudit>,
                    // and that null then replaces the bound list.
                    TVRList = parameters["TVRResponse"] as List<TeleVerificationAudit>;
                }
            }
        }

        /// <summary>
        /// Only a Yes answer navigates. The absolute route makes the login page the new root of the
        /// stack, and a No answer leaves the page as it is.
        /// </summary>
        private async void LogOut()
        {
            if (await App.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }

        #endregion
    }
}
