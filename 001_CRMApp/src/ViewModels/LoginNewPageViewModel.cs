/*
 * Drives the returning-user login screen. Before the page appears it picks the saved account to
 * greet: either the one passed as "MultiUser" from the account chooser, or the default (or first)
 * entry of the JSON list stored in application properties. It then compares the server's version
 * number with the app's and exposes the result as InValidVersion. Commands open the store listing,
 * close the app through a platform service, or open the multiple-users page.
 */
using System;
using Prism.Mvvm;
using Prism.Navigation;
using System.Windows.Input;
using CRMApp.Models;
using System.Collections.Generic;
using System.Linq;
using CRMApp.Views;
using Newtonsoft.Json;
using Xamarin.Forms;
using CRMApp.Interfaces;
using CRMApp.UtilityComponents;
using Microsoft.AppCenter.Crashes;
using CRMApp.ServiceCalls;

namespace CRMApp.ViewModels
{
    public class LoginNewPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Copied from AppConstants.InValidVersion at the end of every OnNavigatingTo so the page
        /// can bind to it.
        /// </summary>
        private bool _invalidVersion;
        private bool _isLoading = false;
        /// <summary>
        /// The chosen username is appended to this text, so user "user01" gives "Welcome back
        /// user01".
        /// </summary>
        private string _WelcomeText = "Welcome back";
        MultipleUserModel _selected_user;
        public bool InValidVersion
        {
            get => _invalidVersion;
            set
            {
                SetProperty(ref _invalidVersion, value);
            }
        }
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }
        public MultipleUserModel selected_user
        {
            get => _selected_user;
            set
            {
                SetProperty(ref _selected_user, value);
            }
        }
        public string WelcomeText
        {
            get => _WelcomeText;
            set
            {
                SetProperty(ref _WelcomeText, value);
            }
        }
        public ICommand PlayStoreCommand { get; set; }
        public ICommand CloseCommand { get; set; }

        public ICommand MultipleAccountsCommand { get; set; }
        public INavigationService _navigationService;
        public LoginNewPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            PlayStoreCommand = new Command(Load);
            CloseCommand = new Command(CloseApp);
            MultipleAccountsCommand = new Command(gotoMultipleUsersPage);
        }
        void Load()
        {
            Device.OpenUri(new Uri("https://play.google.com/store/apps/details?id=com.GardeTo.SourceCloud"));
        }
        private void CloseApp()
        {
            // Closing the app is platform specific, so it goes through the IAppService
            // implementation that is registered with DependencyService.
            var app = DependencyService.Get<IAppService>();
            app.CloseApp();
        }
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
                if (parameters.ContainsKey("MultiUser")) {
                    selected_user = parameters["MultiUser"] as MultipleUserModel;
                    WelcomeText = WelcomeText + " " + selected_user.Username;
               }
            }
            else {
                try {
                    // Any failure here is swallowed and leaves the greeting without a name.
                    // Failures include a missing key, bad JSON and an empty list.
                    if (Application.Current.Properties["MultiUserList"] != null)
                    {

                        // Example: with three stored accounts where the second is marked
                        // IsDefault, the second is greeted. With none marked, the first is
                        // greeted.
                        if (JsonConvert.DeserializeObject<List<MultipleUserModel>>(Application.Current.Properties["MultiUserList"].ToString()).Any(A => A.IsDefault))
                        {
                            selected_user = JsonConvert.DeserializeObject<List<MultipleUserModel>>(Application.Current.Properties["MultiUserList"].ToString()).Where(w => w.IsDefault).FirstOrDefault();
                        }
                        else
                        {
                            JsonConvert.DeserializeObject<List<MultipleUserModel>>(Application.Current.Properties["MultiUserList"].ToString()).FirstOrDefault().IsDefault = true;
                            selected_user = JsonConvert.DeserializeObject<List<MultipleUserModel>>(Application.Current.Properties["MultiUserList"].ToString()).FirstOrDefault();
                        }
                        WelcomeText = WelcomeText + " " + selected_user.Username;
                    }
                }
                catch { }
            }
            try
            {
                // The server returns the version as text, and a number above
                // AppConstants.AppVersion marks this build as out of date. A failed call or an
                // unparsable reply is reported to AppCenter Crashes and counts as a valid version.
                if (int.Parse(CRMCalls.VersionCheck()) > AppConstants.AppVersion)
                {
                    AppConstants.InValidVersion = true;
                }
            }
            catch (Exception e) {
                AppConstants.InValidVersion = false;
                var properties = new Dictionary<string, string> { {"LoginNewPageViewModel","VersionCheck"}     };
                Crashes.TrackError(e, properties);
            }
            InValidVersion = AppConstants.InValidVersion;
        }
        private async void gotoMultipleUsersPage()
        {
            // IsLoading blocks a second tap while a navigation is running. Navigation errors are
            // ignored, and the flag is cleared afterwards either way.
            if (!IsLoading)
            {
                IsLoading = true;

                try
                {
                    await _navigationService.NavigateAsync("MultipleUsersPage");
                }
                catch (Exception )
                {
                   
                }
                IsLoading = false;
            }
        }
    }
}
