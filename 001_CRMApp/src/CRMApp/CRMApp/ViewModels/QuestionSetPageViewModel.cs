/*
 * Receives an enquiry, a nested list of questions and a question set id as Prism navigation
 * parameters while the page is about to appear, and holds them in public fields for the view to
 * read. When a non-empty parameter set arrives, the fields are filled first and a MessagingCenter
 * message is sent afterwards, with this instance as the sender. The logout command asks for
 * confirmation before it leaves the page.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Runtime.CompilerServices;
using Prism.Mvvm;
using System.Windows.Input;
using CRMApp.Models.FI;
using Newtonsoft.Json;
using CRMApp.ServiceCalls;
using CRMApp.Models.CRM;

using Xamarin.Forms;
using XLabs.Platform.Services.Geolocation;

namespace CRMApp.ViewModels
{
    public class QuestionSetPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuestionSetPageViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        public QuestionSetPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            // The command wraps LogoutClicked, so a tap shows the confirmation dialog and logs out
            // only on "Yes".
            TapLogoutCommand = new Command(LogoutClicked);
        }
        #region Local Variables
        public Enquiries enquires;
        private string _title = "Questions";
        /// <summary>
        /// Each inner list is one group of questions. The field starts empty, but a navigation
        /// parameter can replace it with null.
        /// </summary>
        public List<List<Question>> lstQuestions = new List<List<Question>>();
        public int quesSetId;
        #endregion

        #region Public Variables
        public INavigationService _navigationService { get; set; }
        public string Title { get { return _title; } set { SetProperty(ref _title, value); } }

        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        private bool _isQuestions;
        public bool IsQuestions
        {
            get { return _isQuestions; }
            set { SetProperty(ref _isQuestions, value); }
        }

        public ICommand TapLogoutCommand { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Navigated from.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }
        /// <summary>
        /// This method will be executed when we navigate to this page for any subsequent navigation.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public void OnNavigatedTo(INavigationParameters parameters)
        {

        }
        /// <summary>
        /// This method will be executed when the View is about to appear.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            // With no parameters at all, nothing is assigned and no message is sent, so the fields
            // keep their earlier values.
            if (parameters.Count > 0)
            {
                if (parameters.ContainsKey("Enquiries"))
                {
                    enquires = parameters["Enquiries"] as Enquiries;
                }
                if (parameters.ContainsKey("EnquiryQuestions"))
                {
                    // Because of the "as" cast, a value of any other type sets the field to null
                    // rather than throwing, and the check below allows for that.
                    lstQuestions = (parameters["EnquiryQuestions"] as List<List<Question>>);
                }
                if (parameters.ContainsKey("QuestionSetId"))
                {
                    // This direct cast throws if the value is not a boxed int.
                    quesSetId = (int)parameters["QuestionSetId"];
                }
                // A null list does not set the flag, and only an empty one does. No code in this
                // class sets it back to false.
                if (lstQuestions != null && lstQuestions.Count == 0)
                {
                    IsQuestions = true;
                }
                // Sent after all assignments, so a subscriber that receives this instance sees the
                // enquiry, questions and set id already filled.
                MessagingCenter.Send(this, "Hi");
            }
        }

        private async void LogoutClicked()
        {
            var answer = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
            if (answer)
            {
                await _navigationService.NavigateAsync($"myapp:///NavigationPage/LoginNewPage");
            }
        }
        #endregion
    }
}
