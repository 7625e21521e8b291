/*
 * Shows the notes of either a contact or a lead. On arrival, OnNavigatingTo takes the notes handed
 * in by the previous page and records which id it was given. It then fetches fresh notes through
 * CRMCalls and replaces the bound list when a response comes back. The customerId and leadId
 * fields decide both which fetch runs and which key GotoNotesPage passes to the add-note page.
 */
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using Newtonsoft.Json;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class CustomerNotesPageViewModel : Prism.Mvvm.BindableBase, INavigationAware
    {
        #region Veriables
        private INavigationService _navigationService;
        public List<LeadNotes> lstLeadNotes { get { return _lstLeadNotes; } set { SetProperty(ref _lstLeadNotes, value); } }
        /// <summary>
        /// After navigation, at most one of customerId and leadId is nonzero, and a positive
        /// customerId wins wherever both are tested.
        /// </summary>
        public int customerId;
        public int leadId;
        private List<LeadNotes> _lstLeadNotes = new List<LeadNotes>();
        private string _title = "Customer Notes";
        public string Title { get { return _title; } set { SetProperty(ref _title, value); } }
        #endregion

        public bool IsLoading { get { return _isLoading; } set { SetProperty(ref _isLoading, value); } }
        public ICommand TapLogoutCommand { get; set; }
        public ICommand TapOpenNoteCommand { get; set; }

        private bool _isLoading;
        public CustomerNotesPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Customer Notes";
            TapLogoutCommand = new Command(LogOut);
            TapOpenNoteCommand = new Command(GotoNotesPage);
        }


        private async void GotoNotesPage()
        {
            try
            {
                // IsLoading blocks a second tap from starting another navigation while the first
                // is awaited, and it is cleared on both the normal and the exception path.
                if (!IsLoading)
                {
                    IsLoading = true;
                    NavigationParameters navParam = new NavigationParameters();
                    if (customerId > 0)
                    {
                        navParam.Add("ContactId", customerId);
                    }
                    else
                    {
                        // The lead id is sent even when it is zero.
                        navParam.Add("LeadId", leadId);
                    }
                    await _navigationService.NavigateAsync("CRMAddNotePage", navParam);
                    IsLoading = false;
                }
            }
            catch (Exception)
            {
                IsLoading = false;
            }
        }
        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {

        }

        public async void OnNavigatingTo(INavigationParameters parameters)
        {
            // With no parameters the ids keep their earlier values, so the fetch below repeats for
            // the last contact or lead.
            if (parameters.Count > 0)
            {
                lstLeadNotes = parameters["ContactViewData"] as List<LeadNotes>;
                if (parameters.ContainsKey("ContactId"))
                {
                    customerId = (int)parameters["ContactId"];
                    leadId = 0;
                }
                // This is checked after ContactId, so if both keys arrive the lead wins: LeadId 7
                // with ContactId 3 leaves leadId 7 and customerId 0.
                if (parameters.ContainsKey("LeadId"))
                {
                    leadId = (int)parameters["LeadId"];
                    customerId = 0;
                }
            }
            // Any fetch or parse failure is swallowed, which keeps the list handed in through the
            // parameters.
            try
            {
            if (customerId > 0)
            {
                // Contacts pass 15 and leads pass 14 as the second argument, and a null response
                // leaves the current list in place.
                var response = await CRMCalls.GetNotesById(customerId, 15);
                if (response != null)
                {
                    lstLeadNotes = JsonConvert.DeserializeObject<List<LeadNotes>>(response);
                }
            }
            else if (leadId > 0)
            {
                var response = await CRMCalls.GetNotesById(leadId, 14);
                if (response != null)
                {
                    lstLeadNotes = JsonConvert.DeserializeObject<List<LeadNotes>>(response);
                }
            }
            }
            catch (Exception)
            {
            }
        }
        private async void LogOut()
        {
            bool isMsg = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
            if (isMsg)
            {
                // The absolute URI rebuilds the navigation stack from the login page instead of
                // pushing onto it.
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }
    }
}
