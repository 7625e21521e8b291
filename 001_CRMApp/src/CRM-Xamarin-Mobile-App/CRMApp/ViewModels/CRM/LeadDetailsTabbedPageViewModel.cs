/*
 * Backs the tabbed page that shows one lead's details. On navigation it keeps the incoming
 * LeadDetails object and hands the whole parameter set to LeadDetailsTabbedPage through a static
 * field. It then broadcasts a "Tabs" message through MessagingCenter. Logout asks for confirmation
 * and resets navigation to the login page, and IsLoading is only read here.
 */
using CRMApp.Models.CRM;
using Prism.Mvvm;
using Prism.Navigation;
using System.Windows.Input;
using Application = Xamarin.Forms.Application;
using Command = Xamarin.Forms.Command;
using MessagingCenter = Xamarin.Forms.MessagingCenter;

namespace CRMApp.ViewModels.CRM
{
    public class LeadDetailsTabbedPageViewModel : BindableBase, INavigationAware
    {
        private INavigationService _navigationService;
        /// <summary>
        /// Static, so one value is shared by every instance. OnNavigatingTo sets it to false after
        /// it sends the Tabs message.
        /// </summary>
        public static bool IsMessaging;

        /// <summary>
        /// Filled with as, so it is null when the LeadDetails parameter is missing or of another
        /// type. The bound LeadDetails property is a separate member that this class never sets.
        /// </summary>
        LeadDetailsRootObject LeadDetailsModel;
        private string _title;
        private LeadDetailsModel _leadDetails;
        private bool _isLoading = false;

       

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                SetProperty(ref _title, value, nameof(Title));
            }
        }
        public LeadDetailsModel LeadDetails
        {
            get
            {
                return _leadDetails;
            }
            set
            {
                SetProperty(ref _leadDetails, value, nameof(LeadDetails));
            }
        }
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                SetProperty(ref _isLoading, value, nameof(IsLoading));
            }
        }

        public ICommand TapSearchCommand { get; set; }
        public ICommand TapLogoutCommand { get; set; }
        public ICommand TapSettingsCommand { get; set; }
        public LeadDetailsTabbedPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "LeadDetails";

            TapSearchCommand = new Command(gotoSearchPage);
            TapLogoutCommand = new Command(LogOut);
            TapSettingsCommand = new Command(gotoPrintPage);
        }

        private async void LogOut()
        {
            if (!IsLoading)
            {
                // Only a Yes answer navigates, and the absolute URI rebuilds the navigation stack
                // starting from the login page.
                var result = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
                if (result == true)
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }
        private void gotoPrintPage()
        {

        }
        private void gotoSearchPage()
        {

        }
        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            
        }
    
        /// <summary>
        /// The parameters are stored on the page before the message is sent, so any handler of Tabs
        /// can already read them. This view model is the sender of the message.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            LeadDetailsModel = parameters["LeadDetails"] as LeadDetailsRootObject;
            Views.CRM.LeadDetailsTabbedPage.parameters = parameters;
            MessagingCenter.Send(this, "Tabs");
            IsMessaging = false;
        }

    }
}
