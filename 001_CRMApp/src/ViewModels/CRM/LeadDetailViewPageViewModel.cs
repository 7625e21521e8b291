/*
 * View model for the lead detail page. When the page is being navigated to, it takes a
 * LeadDetailsRootObject and exposes its lead detail, workflow history and tags for binding. The
 * status command forwards the workflow history to LeadStatusPage, and the logout command returns
 * to the login page once the user confirms.
 */
using CRMApp.Models.CRM;
using Prism.Mvvm;
using Prism.Navigation;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels.CRM
{
    public class LeadDetailViewPageViewModel : BindableBase, INavigationAware
    {
        INavigationService _navigationService;
        string _title;
        bool _isLoading;
        ObjLeadDetailForAPP _leadDetails;
        List<ObjTagging> _tags = new List<ObjTagging>();
        List<LstLeadWFHistory> _wfHistory;

        public string Title { get { return _title; } set { SetProperty(ref _title, value); } }
        public bool IsLoading { get { return _isLoading; } set { SetProperty(ref _isLoading, value); } }
        public ObjLeadDetailForAPP LeadDetails { get { return _leadDetails; } set { SetProperty(ref _leadDetails, value); } }
        public List<ObjTagging> Tags { get { return _tags; } set { SetProperty(ref _tags, value); } }
        public List<LstLeadWFHistory> WFHistory { get { return _wfHistory; } set { SetProperty(ref _wfHistory, value); } }
        public ICommand TapLogoutCommand { get; set; }
        public ICommand LeadStatusCommand { get; set; }

        public LeadDetailViewPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Lead Details";
            TapLogoutCommand = new Command(LogOut);
            // WFHistory is read when the command runs, so it is null if OnNavigatingTo has not yet
            // found any lead details.
            LeadStatusCommand = new Command(async () => await _navigationService.NavigateAsync("LeadStatusPage", new NavigationParameters { { "ContactViewData", WFHistory } }));
        }

        public void OnNavigatedFrom(INavigationParameters parameters) { }

        public void OnNavigatedTo(INavigationParameters parameters) { }

        public void OnNavigatingTo(INavigationParameters parameters)
        {
            // When this navigation carries no LeadDetails, the static parameters held by
            // LeadDetailsTabbedPage are used instead.
            var source = parameters.ContainsKey("LeadDetails") ? parameters : Views.CRM.LeadDetailsTabbedPage.parameters;
            var details = source != null && source.ContainsKey("LeadDetails") ? source["LeadDetails"] as LeadDetailsRootObject : null;
            // This is a reference comparison: arriving again with the same lead detail object
            // skips the reassignment and does not send the message again.
            if (details == null || details.objLeadDetailForAPP == LeadDetails)
                return;
            LeadDetails = details.objLeadDetailForAPP;
            WFHistory = details.lstLeadWFHistory;
            // Tags come from each tagging's objTagging, with nulls dropped; a missing link
            // anywhere in the chain gives an empty list, never null.
            Tags = LeadDetails?.LeadDetailTaggings?.Select(t => t.objTagging).Where(t => t != null).ToList() ?? new List<ObjTagging>();
            if (Tags.Count > 0)
                MessagingCenter.Send(this, "HEl");
        }

        private async void LogOut()
        {
            if (await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
        }
    }
}
