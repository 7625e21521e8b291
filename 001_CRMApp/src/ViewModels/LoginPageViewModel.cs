/*
 * Runs the username and password login. When constructed offline it disables the page and starts a
 * loop that polls connectivity every two seconds; once the device is back online, the loop checks
 * the app version and re-enables the page. Logging in validates the fields and picks the server
 * base URL from an optional username prefix and the configured client code. It then calls the
 * login service, and on success stores the user's ids and model in AppConstants before replacing
 * the navigation stack with the home page. Each arrival re-checks the version and hides settings
 * when adding another account.
 */
using CRMApp.Interfaces;
using CRMApp.Models;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using System.Collections.Generic;
using CRMApp.Views;

namespace CRMApp.ViewModels
{
    public class LoginPageViewModel : BindableBase, INavigationAware
    {
        public INavigationService _navigationService;
        public ICommand Login { get; set; }
        public ICommand PlayStoreCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public ICommand SettingsTappedCommand { get; set; }


        /// <summary>
        /// Set to true when the page is opened with "AddNewUser".
        /// </summary>
        public bool IsAddAccount;
        private string _username;
        /// <summary>
        /// Bound to whether the page accepts input. It is false while the device is offline at
        /// construction.
        /// </summary>
        private bool _enablePage = true;
        private bool _isSettingsVisible = true;
        private bool _isLoading;
        private string _password;
        private bool _invalidVersion;
        private string _title;

        public string Username
        {
            get => _username;
            set { SetProperty(ref _username, value); }
        }
         
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }

        public string Password
        {
            get => _password;
            set { SetProperty(ref _password, value); }
        }

        

        public bool InValidVersion
        {
            get => _invalidVersion;
            set
            {
                SetProperty(ref _invalidVersion, value);
            }
        }
        public bool PageEnable
        {
            get => _enablePage; 
            set { SetProperty(ref _enablePage, value); }
        }


        public string Title
        {
            get => _title;
            set { SetProperty(ref _title, value); }
        }

        public bool isSettingsVisible
        {
            get => _isSettingsVisible;
            set { SetProperty(ref _isSettingsVisible, value); }
        }
        
        public LoginPageViewModel(INavigationService navigationService)
        {
            
            _navigationService = navigationService;
            Title = AppConstants.AppTitle.ToString();
            Login = new Command(LoginMethod);
            PlayStoreCommand = new Command(Load);
            CloseCommand = new Command(CloseApp);
            // Connectivity is checked once here. When offline, the polling loop starts without
            // being awaited, so the constructor returns at once.
            if (!CheckInternet.DoIHaveInternet())
            {
                PageEnable = false;
                DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", UtilityComponents.ToastType.NotShort.ToString());
                CheckNetwork();
            }
        }
        void Load()
        {
            // The link depends on the running platform, and only iOS and Android have one.
            string storelink = "";
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    storelink = "https://itunes.apple.com/in/app/sourcecloud/id1446246112?mt=8";
                    break;
                case Device.Android:
                    storelink = "https://play.google.com/store/apps/details?id=com.GardeTo.SourceCloud";
                    break;
            }
            Device.OpenUri(new Uri(storelink));
        }
        /// <summary>
        /// Polls every 2000 ms. On the first check that finds a connection, it runs the version
        /// check, copies the result, shows a short toast, re-enables the page and leaves the loop.
        /// </summary>
        async void CheckNetwork()
        {
            var check = true;
            while (check)
            {
                if (CheckInternet.DoIHaveInternet())
                {
                    try
                    {
                        if (int.Parse(CRMCalls.VersionCheck()) > AppConstants.AppVersion)
                        {
                            AppConstants.InValidVersion = true;
                        }
                    }
                    catch (Exception e)
                    {
                        AppConstants.InValidVersion = false;
                        Dictionary<string, string> properties = new Dictionary<string, string> { { "LoginPageViewModel", "VersionCheck" } };
                        Crashes.TrackError(e, properties);
                    }
                    InValidVersion = AppConstants.InValidVersion;
                    DependencyService.Get<IToastMessage>().DisplayToast("Back Online", ToastType.Short.ToString());
                    check = false;
                    PageEnable = true;
                    break;
                }
                // Reached only while the device is still offline.
                await Task.Delay(2000);
            }
            
        }

        private void GotoClientCodePage()
        {
            _navigationService.NavigateAsync("ClientCodePage");
        }
        private void CloseApp()
        {
            var app = DependencyService.Get<IAppService>();
            app.CloseApp();
        }
        public async void LoginMethod()
        {
            // IsLoading also guards against re-entry, so a tap during a running login does
            // nothing. The early returns and the normal end both clear it.
            if (!IsLoading)
            {
                IsLoading = true;

                if (CheckInternet.DoIHaveInternet())
                {
                    if (string.IsNullOrEmpty(Username))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "User name is missing", "Ok");
                        IsLoading = false;
                        return;
                    }
                    if (string.IsNullOrEmpty(Password))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Password is missing", "Ok");
                        IsLoading = false;
                        return;
                    }
                    // A prefix on the username selects the server. "$dev@", "$uat@", "$local@" and
                    // "$temp@" are matched case-insensitively and removed by their length (5, 5,
                    // 7, 6). For example, "$UAT@agent1" logs in as "agent1" against a UAT address.
                    if (Username.ToLower().StartsWith("$dev@"))
                    {
                        Username = Username.Remove(0, 5);
                        AppConstants.BaseUrl = AppConstants.BaseUrlDEV;
                        await Application.Current.MainPage.DisplayAlert("Alert", "DEV", "Ok");
                    }
                    else if (Username.ToLower().StartsWith("$uat@"))
                    {
                        Username = Username.Remove(0, 5);
                        // Without a client code the shared UAT URL is used. With one, the URL is
                        // ClientUrlUAT plus the trimmed code plus "uat/api/", so " abc " gives
                        // ClientUrlUAT + "abcuat/api/".
                        if (string.IsNullOrEmpty(AppConstants.ClientCode))
                        {
                            AppConstants.BaseUrl = AppConstants.BaseUrlUAT;
                        }
                        else
                        {
                            AppConstants.BaseUrl = AppConstants.ClientUrlUAT + AppConstants.ClientCode.Trim() + "uat/api/";
                        }
                        await Application.Current.MainPage.DisplayAlert("Alert", "UAT", "Ok");
                    }
                    else if (Username.ToLower().StartsWith("$local@"))
                    {
                        Username = Username.Remove(0, 7);
                        AppConstants.BaseUrl = AppConstants.BaseUrlLocal;
                    }
                    else if (Username.ToLower().StartsWith("$temp@"))
                    {
                        Username = Username.Remove(0, 6);
                        AppConstants.BaseUrl = AppConstants.BaseUrlTemp;
                        Application.Current.MainPage.DisplayAlert("Alert", "Temp", "Ok");
                    }
                    else
                    {
                        // No prefix selects the live server. That is the shared live URL when no
                        // client code is set, otherwise ClientUrlLive plus the trimmed code plus
                        // "/api/".
                        if (string.IsNullOrEmpty(AppConstants.ClientCode))
                        {
                            AppConstants.BaseUrl = AppConstants.BaseUrlLive;
                        }
                        else
                        {
                            AppConstants.BaseUrl = AppConstants.ClientUrlLive + AppConstants.ClientCode.Trim() + "/api/";
                        }
                    }
                    try
                    {
                    // A null reply is treated as an unreachable server. Otherwise the JSON must
                    // hold "IsSuccessful" as bool text; a missing or non-bool value throws into
                    // the catch below.
                    var loginresponse = await CRMCalls.Login(Username, Password,AppConstants.IMEI);
                    if (loginresponse != null)
                    {
                        JObject s = JObject.Parse(loginresponse);

                        if (bool.Parse(s["IsSuccessful"].ToString()))
                        {
                            var login_model = JsonConvert.DeserializeObject<LoginModel>(s.ToString());
                            AppConstants.user_id = login_model.UserId.ToString();
                            // Tags AppCenter telemetry with the client code and username joined by
                            // an underscore, for example "abc_agent1".
                            AppCenter.SetUserId(AppConstants.ClientCode + "_" + login_model.username);
                            AppConstants.organisation_id = login_model.orgId.ToString();
                            AppConstants.loginModel = login_model;
                            var p = new NavigationParameters();
                            // The absolute URI replaces the whole navigation stack with the home
                            // page.
                            await _navigationService.NavigateAsync("myapp:///NavigationPage/HomePage");
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("Authentication Failed!", "The User name or Password provided are incorrect", "Ok");
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("RalbeVio!", "Sorry, we couldn't reach our servers, please try again later", "Ok");
                    }
                    }
                    catch (Exception e)
                    {
                        // Any failure in the call or in parsing is logged with a "Login" tag and
                        // shown as the same server-unreachable alert.
                        Dictionary<string, string> properties = new Dictionary<string, string> { { "LoginPageViewModel", "Login" } };
                        Crashes.TrackError(e, properties);
                        await Application.Current.MainPage.DisplayAlert("RalbeVio!", "Sorry, we couldn't reach our servers, please try again later", "Ok");
                    }
                }
                else
                {
                    // When offline, only a toast is shown, and validation and server selection are
                    // skipped.
                    DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", UtilityComponents.ToastType.Short.ToString());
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
        /// Runs on every arrival, so InValidVersion follows the server each time the page is shown.
        /// A failed check is logged and counts as a valid version.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            try
            {
                if (int.Parse(CRMCalls.VersionCheck()) > AppConstants.AppVersion)
                {
                    AppConstants.InValidVersion = true;
                }
            }
            catch (Exception e)
            {
                AppConstants.InValidVersion = false;
                Dictionary<string, string> properties = new Dictionary<string, string> { { "LoginPageViewModel", "VersionCheck" } };
                Crashes.TrackError(e, properties);
            }
            InValidVersion = AppConstants.InValidVersion;

            // When opened to add another account, settings are hidden and IsAddAccount is set.
            // Otherwise both keep their current values.
            if (parameters.Count > 0 && parameters.ContainsKey("AddNewUser")) {
                isSettingsVisible = false;
                IsAddAccount = true;
            }
        }

    }
}
