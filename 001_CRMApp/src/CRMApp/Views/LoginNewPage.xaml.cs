/*
 * Drives a four-digit PIN login screen. Keypad buttons or typing fill four single-character
 * entries in order, and the text-changed and focus handlers move focus to the next empty entry.
 * Once the fourth digit lands, Navigate compares the joined PIN with the selected user's stored
 * PIN and then calls the server login. The login result is checked for success and for product 3,
 * stored in AppConstants, and the main page is replaced with HomePage. A fingerprint route uses
 * the static FPNavigate, which skips the PIN check and reads the static viewModel. The view
 * model's IsLoading flag keeps a second login from starting while one is in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CRMApp.ViewModels;
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.ViewComponents;
using CRMApp.UtilityComponents;
using CRMApp.Interfaces;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace CRMApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginNewPage : ContentPage
    {
        /// <summary>
        /// Pin holds the joined entries in Pnebtn_Clicked, where it is compared with CheckPin.
        /// </summary>
        public string Pin, CheckPin;
        /// <summary>
        /// Static so that the static FPNavigate and LoginFailed can reach it. Each constructed page
        /// overwrites it with its own BindingContext.
        /// </summary>
        public static LoginNewPageViewModel viewModel;

        public LoginNewPage()
        {
            InitializeComponent();
            viewModel = this.BindingContext as LoginNewPageViewModel;
            DependencyService.Get<IAppInfo>().GetDeviceInfo();

            // All four entries share one focus handler. It sends focus to the first empty entry,
            // so digits can only be entered left to right.
            epin1.Focused += Epin1_Focused;
            epin2.Focused += Epin1_Focused;
            epin3.Focused += Epin1_Focused;
            epin4.Focused += Epin1_Focused;

            epin1.TextChanged += Pin1_TextChanged;
            epin2.TextChanged += Pin2_TextChanged;
            epin3.TextChanged += Pin3_TextChanged;
            epin4.TextChanged += Pin4_TextChanged;

            new ViewCell().ForceUpdateSize();
        }

        private async void Epin4_Unfocused(object sender, FocusEventArgs e)
        {
            // String concatenation treats a null Text as empty, so the joined length counts only
            // the characters actually entered.
            var pin = epin1.Text + epin2.Text + epin3.Text + epin4.Text;
            if (pin.Length == 4 && epin4.Text.Length == 1)
            {
                Navigate(pin);
            }
        }

        /// <summary>
        /// Works on a local view model read from BindingContext, which shadows the static field. It
        /// only reaches the server when the trimmed PIN equals the selected user's PIN.
        /// </summary>
        private async void Navigate(string pin)
        {
            var viewModel = this.BindingContext as LoginNewPageViewModel;
            if (pin.Trim() == viewModel.selected_user.Pin)
            {
                // This guard drops calls that arrive while a login is still running; several
                // handlers can call Navigate for the same completed PIN.
                if (!viewModel.IsLoading)
                {
                    viewModel.IsLoading = true;
                    try
                    {
                        DependencyService.Get<IAppInfo>().GetDeviceInfo();
                        AppConstants.LoginType = 3;
                        var loginModel = await CRMCalls.Login(viewModel.selected_user.UserId, viewModel.selected_user.Password, AppConstants.IMEI);
                        if (loginModel != null)
                        {
                            JObject jsonData = JObject.Parse(loginModel);
                            // bool.Parse throws if IsSuccessful is missing or not "True"/"False".
                            // The catch below records that as a tracked error instead of an alert.
                            if (bool.Parse(jsonData["IsSuccessful"].ToString()))
                            {
                                var model = JsonConvert.DeserializeObject<Models.LoginModel>(jsonData.ToString());
                                // A successful login is still refused unless one of the
                                // organisation's products has ProductId 3.
                                if (model.OrganizationProducts.Any((OrganizationProduct a) => a.ProductId == 3))
                                {
                                    AppConstants.user_id = model.UserId.ToString();
                                    // The crash-reporting user id is the client code and username
                                    // joined by an underscore.
                                    Microsoft.AppCenter.AppCenter.SetUserId(AppConstants.ClientCode + "_" + model.username);
                                    AppConstants.organisation_id = model.orgId.ToString();
                                    AppConstants.loginModel = model;
                                    AppConstants.CustomerMinAge = model.custMinAge;
                                    AppConstants.CustomerMaxAge = model.custMAXAge;
                                    LoginNewVersion.IsVisible = viewModel.InValidVersion;
                                    if (Device.RuntimePlatform == Device.Android)
                                    {
                                        try
                                        {
                                            // Any failure of CancelCipher is ignored so that it
                                            // cannot block the move to HomePage.
                                            DependencyService.Get<IFingerprint>().CancelCipher();
                                        }
                                        catch { }
                                    }
                                    // Replacing MainPage removes this page from navigation, so the
                                    // PIN screen cannot be reached with Back.
                                    Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new HomePage());
                                }
                                else
                                {
                                    await Application.Current.MainPage.DisplayAlert("Authentication Failed!", "User do not have access to SourceCloud", "Ok");
                                }
                            }
                            else
                            {
                                await DisplayAlert("Authentication Failed!", "The User name or Password provided are incorrect", "Ok");
                            }
                        }
                        else
                        {
                            await DisplayAlert("AutoCloud!", "Sorry, we couldn't reach our servers, please try again later", "Ok");
                        }

                    }
                    catch (Exception ex)
                    {
                        Dictionary<string, string> data = new Dictionary<string, string>
                        {
                            { "LoginNewPage", "Login" }
                        };
                        Crashes.TrackError(ex, data);
                    }

                    // Placed after the catch so the loading flag is reset on success, on failure
                    // and on an exception. After a successful login, though, the page has already
                    // been replaced.
                    viewModel.IsLoading = false;

                }
            }
            else
            {
                // Clearing in this order ends with focus on epin1. Emptying epin4 fires
                // Pin4_TextChanged, which focuses epin3, and Epin1_Focused then redirects focus to
                // the first empty entry, epin1.
                epin1.Text = string.Empty;
                epin2.Text = string.Empty;
                epin3.Text = string.Empty;
                epin4.Text = string.Empty;
                AppConstants.LoginType = 3;
                LoginFailed();
                await Application.Current.MainPage.DisplayAlert("", "Incorrect PIN", "Ok");
            }

        }

        /// <summary>
        /// Fingerprint login for the selected user with no PIN comparison. It runs only when the
        /// server version from VersionCheck, parsed as an int, is at most AppVersion; for example,
        /// 12 against 13 proceeds and 14 does nothing.
        /// </summary>
        public static async void FPNavigate()
        {
            if (int.Parse(CRMCalls.VersionCheck()) <= AppConstants.AppVersion)
            {

                if (!viewModel.IsLoading)
                {
                    viewModel.IsLoading = true;
                    try
                    {
                        DependencyService.Get<IAppInfo>().GetDeviceInfo();
                        var loginModel = await CRMCalls.Login(viewModel.selected_user.UserId, viewModel.selected_user.Password, AppConstants.IMEI);
                        // Unlike Navigate, this route shows no alert for a null reply or an
                        // unsuccessful login; it only resets IsLoading.
                        if (loginModel != null)
                        {
                            JObject jsonData = JObject.Parse(loginModel);
                            if (bool.Parse(jsonData["IsSuccessful"].ToString()))
                            {
                                var model = JsonConvert.DeserializeObject<Models.LoginModel>(jsonData.ToString());
                                if (model.OrganizationProducts.Any((OrganizationProduct a) => a.ProductId == 3))
                                {
                                    AppConstants.user_id = model.UserId.ToString();
                                    Microsoft.AppCenter.AppCenter.SetUserId(AppConstants.ClientCode + model.username);
                                    AppConstants.organisation_id = model.orgId.ToString();
                                    AppConstants.loginModel = model;
                                    AppConstants.CustomerMinAge = model.custMinAge;
                                    AppConstants.CustomerMaxAge = model.custMAXAge;
                                    if (Device.RuntimePlatform == Device.Android)
                                    {
                                        try
                                        {
                                            DependencyService.Get<IFingerprint>().CancelCipher();
                                        }
                                        catch { }
                                    }
                                    Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new HomePage());
                                }
                                else
                                {
                                    await Application.Current.MainPage.DisplayAlert("Authentication Failed!", "User do not have access to SourceCloud", "Ok");
                                }
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        Dictionary<string, string> data = new Dictionary<string, string>
                        {
                            { "LoginNewPage", "Login" }
                        };
                        Crashes.TrackError(ex, data);
                    }
                    viewModel.IsLoading = false;
                }
            }
        }

        /// <summary>
        /// The entries are cleared after every branch, including the redundant clear in the
        /// length-error branch.
        /// </summary>
        private async void Pnebtn_Clicked(object sender, EventArgs e)
        {
            Pin = epin1.Text + epin2.Text + epin3.Text + epin4.Text;
            if (Pin.Length != 4)
            {
                await DisplayAlert("Alert", "Pin Must be 4 digits", "Ok");
                epin1.Text = string.Empty;
                epin2.Text = string.Empty;
                epin3.Text = string.Empty;
                epin4.Text = string.Empty;

            }
            else if (Pin == CheckPin)
            {
                await DisplayAlert("", "succes", "Ok");
                // Navigates with an absolute URI through the view model's navigation service,
                // which resets the stack to NavigationPage/HomePage.
                await viewModel._navigationService.NavigateAsync("myapp:///NavigationPage/HomePage");
            }
            else
            {
                await DisplayAlert("Alert", "Incorrect Pin", "Ok");
            }
            epin1.Text = string.Empty;
            epin2.Text = string.Empty;
            epin3.Text = string.Empty;
            epin4.Text = string.Empty;
        }

        private void Epin1_Focused(object sender, FocusEventArgs e)
        {
            // Both tests express the same condition: null or empty Text.
            if (string.IsNullOrEmpty(epin1.Text) || epin1.Text?.Length == 0)
            {
                epin1.Focus();
            }
            else if (string.IsNullOrEmpty(epin2.Text) || epin2.Text?.Length == 0)
            {
                epin2.Focus();
            }
            else if (string.IsNullOrEmpty(epin3.Text) || epin3.Text?.Length == 0)
            {
                epin3.Focus();
            }
            else
            {
                epin4.Focus();
            }

            // If every entry is filled and epin4 holds exactly one character, focusing any entry
            // triggers a login attempt.
            var pin = epin1.Text + epin2.Text + epin3.Text + epin4.Text;
            if (pin.Length == 4)
            {
                if (epin4.Text?.Length == 1)
                {
                    Navigate(pin);
                }

            }
        }

        /// <summary>
        /// Keeps epin4 to one character. For input "56", setting Text to "5" fires this handler
        /// again with length 1, which unfocuses and calls Navigate before the alert is shown. The
        /// alert is not awaited.
        /// </summary>
        private void Pin4_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (epin4.Text?.Length == 2)
            {
                epin4.Text = epin4.Text[0].ToString();
                DisplayAlert("", "4 digits only", "Ok");
                epin4.Unfocus();
            }
            else if (epin4.Text?.Length == 1)
            {
                epin4.Unfocus();
                var pin = epin1.Text + epin2.Text + epin3.Text + epin4.Text;
                if (pin.Length == 4 && epin4.Text.Length == 1)
                {
                    Navigate(pin);
                }
            }
            else if (string.IsNullOrEmpty(epin4.Text) || epin4.Text?.Length == 0)
            {
                epin3.Focus();
            }
        }
        /// <summary>
        /// Moves focus forward once epin3 has a character. Unlike epin1 and epin4, a second
        /// character is not trimmed here.
        /// </summary>
        private void Pin3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (epin3.Text?.Length == 1)
            {
                epin4.Focus();
            }
        }
        /// <summary>
        /// Moves focus forward once epin2 has a character, the same way as for epin3.
        /// </summary>
        private void Pin2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (epin2.Text?.Length == 1)
            {
                epin3.Focus();
            }


        }

        /// <summary>
        /// Spills a second character into epin2. For "78", epin1 becomes "7" and epin2 becomes "8".
        /// Focus moves first so that Pin2_TextChanged then advances to epin3.
        /// </summary>
        private void Pin1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (epin1.Text?.Length == 2)
            {
                var pin2 = epin1.Text[1].ToString();
                epin1.Text = epin1.Text[0].ToString();
                epin2.Focus();
                epin2.Text = pin2;
            }
            else if (epin1.Text?.Length == 1)
            {
                epin2.Focus();
            }
        }

        /// <summary>
        /// Asks for confirmation, then navigates to LoginPage and clears the stored multi-user
        /// list. IsLoading is set here without checking whether a load is already running.
        /// </summary>
        private async void GotoLoginPage(object sender, EventArgs e)
        {
            if (await Application.Current.MainPage.DisplayAlert("", "This will delete all existing user accounts from app", "Continue", "Cancel"))
            {
                viewModel.IsLoading = true;
                LoginNewVersion.IsVisible = viewModel.InValidVersion;
                await viewModel._navigationService.NavigateAsync("myapp:///NavigationPage/LoginPage");
                // Runs only after the navigation task completes.
                Xamarin.Forms.Application.Current.Properties["MultiUserList"] = null;
                viewModel.IsLoading = false;
            }
        }

        /// <summary>
        /// Same navigation as GotoLoginPage but without confirmation or clearing the user list, and
        /// guarded by IsLoading.
        /// </summary>
        private async void GotoLoginPage2(object sender, EventArgs e)
        {
            if (!viewModel.IsLoading)
            {
                viewModel.IsLoading = true;
                LoginNewVersion.IsVisible = viewModel.InValidVersion;
                await viewModel._navigationService.NavigateAsync("myapp:///NavigationPage/LoginPage");
                viewModel.IsLoading = false;
            }
        }

        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            // Exceptions are swallowed so that a missing fingerprint service or an unset view
            // model does not prevent the page from appearing.
            try
            {
                LoginNewVersion.IsVisible = viewModel.InValidVersion;
                // Starts fingerprint authentication every time the page appears.
                DependencyService.Get<IFingerprint>().Authenticate();
            }
            catch (Exception ex)
            {

            }
            base.OnAppearing();
        }

        /// <summary>
        /// Reports a failed PIN attempt for the selected user and device. The call is not awaited
        /// and any exception is discarded.
        /// </summary>
        public static async void LoginFailed()
        {
            try
            {
                DependencyService.Get<IAppInfo>().GetDeviceInfo();
                CRMCalls.LoginFailed(viewModel.selected_user.UserId, AppConstants.IMEI);
            }
            catch (Exception ex)
            {

            }
        }

        private void cpin1_OnBackspace(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each digit button passes its own digit to SetData.
        /// </summary>
        private void One_Clicked(object sender, EventArgs e)
        {
            SetData("1");
        }

        private void Two_Clicked(object sender, EventArgs e)
        {
            SetData("2");
        }

        private void Three_Clicked(object sender, EventArgs e)
        {
            SetData("3");
        }

        private void Four_Clicked(object sender, EventArgs e)
        {
            SetData("4");
        }

        private void Five_Clicked(object sender, EventArgs e)
        {
            SetData("5");
        }

        private void Six_Clicked(object sender, EventArgs e)
        {
            SetData("6");
        }

        private void Seven_Clicked(object sender, EventArgs e)
        {
            SetData("7");
        }

        private void Eight_Clicked(object sender, EventArgs e)
        {
            SetData("8");
        }

        private void Nine_Clicked(object sender, EventArgs e)
        {
            SetData("9");
        }

        private void Zero_Clicked(object sender, EventArgs e)
        {
            SetData("0");
        }

        /// <summary>
        /// Acts as backspace by clearing the last filled entry, scanning from epin4 back to epin1.
        /// Each press removes one digit.
        /// </summary>
        private void Cross_Clicked(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(epin4.Text))
            {
                epin4.Text = "";
            }
            else if (!string.IsNullOrEmpty(epin3.Text))
            {
                epin3.Text = "";
            }
            else if (!string.IsNullOrEmpty(epin2.Text))
            {
                epin2.Text = "";
            }
            else if (!string.IsNullOrEmpty(epin1.Text))
            {
                epin1.Text = "";
            }
        }

        /// <summary>
        /// Writes the digit into the first empty entry and ignores it when all four are full.
        /// Filling epin4 fires Pin4_TextChanged, so the fourth digit submits the PIN.
        /// </summary>
        private void SetData(string val)
        {
            try
            {
                if (string.IsNullOrEmpty(epin1.Text))
                {
                    epin1.Text = val;
                }
                else if (string.IsNullOrEmpty(epin2.Text))
                {
                    epin2.Text = val;
                }

                else if (string.IsNullOrEmpty(epin3.Text))
                {
                    epin3.Text = val;
                }

                else if (string.IsNullOrEmpty(epin4.Text))
                {
                    epin4.Text = val;
                }
            }
            catch (Exception ex)
            {

            }

        }
    }
}
