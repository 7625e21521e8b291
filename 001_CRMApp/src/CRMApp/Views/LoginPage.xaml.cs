/*
 * Runs a login screen that checks credentials against a remote service and, for a first account,
 * then asks the user to set a four-digit PIN. GoHome checks connectivity and the two fields. If no
 * service base URL is set, it looks one up from the client code, then calls login and saves the
 * account as JSON in the "MultiUserList" application property. For a first login it replaces that
 * list and swaps the login layout for the PIN panel, whose eight single-character entries move
 * focus through the focus, text-changed and backspace handlers. Pncrtebtn_Clicked joins the
 * entries, requires two equal four-character PINs, writes the PIN into every stored account and
 * replaces the root page. The static view model's IsLoading flag stops both flows from running
 * twice at once.
 */
using CRMApp.Interfaces;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using CRMApp.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Unity;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Ioc;
using CRMApp.Models;
using Microsoft.AppCenter.Crashes;
using System.Collections.Generic;


using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using CRMApp.ViewComponents;
using Telerik.XamarinForms.Input;
using ZXing.Mobile;

using Xamarin.Essentials;

namespace CRMApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Pin and Cpin hold the joined new and confirmation PINs; they are rebuilt from the
        /// entries on every click of the create button.
        /// </summary>
        public string Pin;
        public string Cpin;

        /// <summary>
        /// Replaced by the deserialized login response once GoHome gets a successful reply.
        /// </summary>
        LoginModel LoginData = new LoginModel();
        /// <summary>
        /// Static, so every LoginPage that is constructed overwrites it with its own binding
        /// context, and the handlers read IsLoading and IsAddAccount through it.
        /// </summary>
        public static LoginPageViewModel viewModel;
        public LoginPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The 'as' cast gives null when the binding context is of another type.
            viewModel = this.BindingContext as LoginPageViewModel;

            // The PIN panel starts hidden and scaled to zero, so GoHome can animate it in by
            // scaling it back to 1.
            newpin.IsVisible = false;
            newpin.ScaleTo(0);

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            settingImage.GestureRecognizers.Add(tapGestureRecognizer);
            tapGestureRecognizer.Tapped += TapImage_Tapped;

            Pin = string.Empty;
            Cpin = string.Empty;
            // All four new-PIN boxes share one focus handler, and likewise the four confirm boxes,
            // so tapping any box sends the cursor to the first empty one.
            npin1.Focused += Npin1_Focused;
            npin2.Focused += Npin1_Focused;
            npin3.Focused += Npin1_Focused;
            npin4.Focused += Npin1_Focused;
            cpin1.Focused += Cpin1_Focused;
            cpin2.Focused += Cpin1_Focused;
            cpin3.Focused += Cpin1_Focused;
            cpin4.Focused += Cpin1_Focused;
            npin1.TextChanged += Pin1_TextChanged;
            npin2.TextChanged += Pin2_TextChanged;
            npin3.TextChanged += Pin3_TextChanged;
            npin4.TextChanged += Pin4_TextChanged;
            cpin1.TextChanged += Cpin1_TextChanged;
            cpin2.TextChanged += Cpin2_TextChanged;
            cpin3.TextChanged += Cpin3_TextChanged;
            cpin4.TextChanged += Cpin4_TextChanged;
            pncrtebtn.Clicked += Pncrtebtn_Clicked;
        }

        /// <summary>
        /// Returning true consumes the hardware back press so the page is not popped, and the login
        /// controls are re-enabled.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            loginLayout.IsEnabled = true;
            btnLogin.IsEnabled = true;
            return true;
        }

        private async void TapImage_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SettingsPage());

            loginLayout.IsEnabled = false;
            btnLogin.IsEnabled = false;
            loginLayout.IsEnabled = true;
            btnLogin.IsEnabled = true;
        }

        /// <summary>
        /// Focuses the first box whose Text is empty, else npin4; for example with "1" and "2"
        /// entered, tapping npin1 moves focus to npin3. A null Text fails the '?.Length == 0' test,
        /// so a null box is passed over as if filled.
        /// </summary>
        private void Npin1_Focused(object sender, FocusEventArgs e)
        {
            if (npin1.Text?.Length == 0) { npin1.Focus(); return; };
            if (npin2.Text?.Length == 0) { npin2.Focus(); return; };
            if (npin3.Text?.Length == 0) { npin3.Focus(); return; };
            npin4.Focus();
        }
        private void Cpin1_Focused(object sender, FocusEventArgs e)
        {
            if (cpin1.Text?.Length == 0) { cpin1.Focus(); return; };
            if (cpin2.Text?.Length == 0) { cpin2.Focus(); return; };
            if (cpin3.Text?.Length == 0) { cpin3.Focus(); return; };
            cpin4.Focus();
        }


        private async void Pncrtebtn_Clicked(object sender, EventArgs e)
        
        {
           
            pncrtebtn.IsEnabled = false;
            // Concatenating a null Text adds nothing, so one empty box shortens the result: "1" +
            // "2" + null + "4" gives "124", length 3, which fails the check below.
            Pin = npin1.Text + npin2.Text + npin3.Text + npin4.Text;
            Cpin = cpin1.Text + cpin2.Text + cpin3.Text + cpin4.Text;
            // Only the length is checked here, and both strings must have exactly four characters.
            if (Cpin.Length != 4 || Pin.Length != 4)
            {
                await DisplayAlert("Alert!", "Pin Must be 4 digits", "Ok");
                npin1.Text = string.Empty;
                npin2.Text = string.Empty;
                npin3.Text = string.Empty;
                npin4.Text = string.Empty;
                cpin1.Text = string.Empty;
                cpin2.Text = string.Empty;
                cpin3.Text = string.Empty;
                cpin4.Text = string.Empty;
                npin1.Focus();
                pncrtebtn.IsEnabled = true;

            }
            else if (Pin == Cpin)
            {
                // When a load is already running, nothing is saved, but the entries are still
                // cleared after the branch.
                if (!viewModel.IsLoading)
                {
                  
                    // Relies on GoHome having already stored "MultiUserList"; the properties
                    // indexer throws if the key is absent.
                    List<MultipleUserModel> _LoginDetails = JsonConvert.DeserializeObject<List<MultipleUserModel>>(Application.Current.Properties["MultiUserList"].ToString());
                    // Every stored account gets the same PIN, so any saved account can be unlocked
                    // with it.
                    _LoginDetails.ForEach(f => { f.Pin = Pin; });
                    Application.Current.Properties["MultiUserList"] = JsonConvert.SerializeObject(_LoginDetails);
                    await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("", "Pin created successfully. Use this pin to login from next time.", "Ok");
                    viewModel.IsLoading = true;
                    LoginVersion.IsVisible = viewModel.InValidVersion;
                    // After a one-second pause, the root page is replaced by a new NavigationPage
                    // that holds HomePage, which drops the login page from the stack.
                    await Task.Delay(1000);
                    Prism.PrismApplicationBase.Current.MainPage = (new NavigationPage(new HomePage()));
                    viewModel.IsLoading = false;
                }
            }
            else
            {
                await DisplayAlert("Alert", "Pins Doesnot Match", "Ok");
            }
            // Runs after every branch, including success and a mismatch, so the panel is always
            // left empty with focus on the first box.
            npin1.Text = string.Empty;
            npin2.Text = string.Empty;
            npin3.Text = string.Empty;
            npin4.Text = string.Empty;
            cpin1.Text = string.Empty;
            cpin2.Text = string.Empty;
            cpin3.Text = string.Empty;
            cpin4.Text = string.Empty;
            npin1.Focus();
            pncrtebtn.IsEnabled = true;
        }
        /// <summary>
        /// A second character in the last confirm box is cut back to the first one. The alert is
        /// not awaited, and setting Text raises this handler again with length 1, which unfocuses
        /// the box.
        /// </summary>
        private void Cpin4_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (cpin4.Text?.Length == 2)
            {
                cpin4.Text = cpin4.Text[0].ToString();
                DisplayAlert("", "4 digits only", "Ok");
                cpin4.Unfocus();
            }
            if (cpin4.Text?.Length == 1)
            {
                cpin4.Unfocus();
            }
        }
        /// <summary>
        /// The confirm boxes only advance forward; unlike the new-PIN boxes, they do not step back
        /// when a box is emptied.
        /// </summary>
        private void Cpin3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (cpin3.Text?.Length == 1) { cpin4.Focus(); }
        }
        private void Cpin2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (cpin2.Text?.Length == 1) { cpin3.Focus(); }
        }
        private void Cpin1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (cpin1.Text?.Length == 1) { cpin2.Focus(); }
        }
        private void Pin4_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An emptied last box sends focus back to npin3, so deleting digits walks backwards
            // through the row.
            if (npin4.Text.Length == 2)
            {
                npin4.Text = npin4.Text[0].ToString();
                DisplayAlert("", "Pin cannot exceed 4 digits", "Ok");
                npin4.Unfocus();
            }
            else if (npin4.Text?.Length == 1)
            {
                npin4.Unfocus();
            }
            else if(string.IsNullOrEmpty(npin4.Text) || npin4.Text?.Length == 0)
            {
                npin3.Focus();
            }
        }
        /// <summary>
        /// Handles two characters landing in one box, for example "56". The box keeps "5" and "6"
        /// moves into npin4, whose own handler sees length 1 and unfocuses.
        /// </summary>
        private void Pin3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (npin3.Text?.Length == 2)
            {
                var two = npin3.Text[1].ToString();
                npin3.Text = npin3.Text[0].ToString();
                npin4.Focus();
                npin4.Text = two;
                npin4.Unfocus();
            }
            else if (string.IsNullOrEmpty(npin3.Text) || npin3.Text?.Length == 0)
            {
                npin2.Focus();
            }
            else if (npin3.Text?.Length == 1) { npin4.Focus(); }
        }
        /// <summary>
        /// For example "34" leaves "3" here and puts "4" in npin3. That raises Pin3_TextChanged
        /// with length 1, which moves focus on to npin4.
        /// </summary>
        private void Pin2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (npin2.Text?.Length == 2)
            {
                var two = npin2.Text[1].ToString();
                npin2.Text = npin2.Text[0].ToString();
                npin3.Focus();
                npin3.Text = two;
            }
            else if (string.IsNullOrEmpty(npin2.Text) || npin2.Text?.Length == 0)
            {
                npin1.Focus();
            }
            else if (npin2.Text?.Length == 1) { npin3.Focus(); }
        }
        /// <summary>
        /// There is no branch for an empty box, since no box comes before npin1.
        /// </summary>
        private void Pin1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (npin1.Text.Length == 2)
            {
                var two = npin1.Text[1].ToString();
                npin1.Text = npin1.Text[0].ToString();
                npin2.Focus();
                npin2.Text = two;
            }
            else if (npin1.Text?.Length == 1)
            {
                npin2.Focus();
            }
        }

        /// <summary>
        /// The checks run in order: connectivity, empty fields, base URL lookup, then the login
        /// call. Each failure returns early.
        /// </summary>
        private async void GoHome(object sender, EventArgs e)
        {
                if (!CheckInternet.DoIHaveInternet())
                {
                    DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", "Short");
                    return;
                }
                // Both fields are tested together first so both placeholders turn red at once,
                // rather than only the user name.
                if (string.IsNullOrEmpty(entryUserName.Text) && string.IsNullOrEmpty(entryPassword.Text))
                {
                    entryUserName.PlaceholderColor = Color.Red;
                    entryPassword.PlaceholderColor = Color.Red;
                    return;
                }
                if (string.IsNullOrEmpty(entryUserName.Text))
                {
                    entryUserName.PlaceholderColor = Color.Red;
                    return;
                }
                if (string.IsNullOrEmpty(entryPassword.Text))
                {
                    entryPassword.PlaceholderColor = Color.Red;
                    return;
                }
                // The base URL is looked up only while AppConstants.BaseUrl is empty, and later
                // logins reuse it. A null reply, the literal "null" or any reply containing
                // "error" counts as failure.
                if (string.IsNullOrEmpty(AppConstants.BaseUrl))
                {
                    try
                    {
                        var AppBaseResp = CRMCalls.GetAppBaseURLS(AppConstants.ClientCode.Trim());
                        if (AppBaseResp != null && AppBaseResp != "null" && !AppBaseResp.Contains("error"))
                        {
                            // The reply is parsed as a JObject, turned back into text, then
                            // deserialized into AppUrl, and its URL is trimmed.
                            AppConstants.BaseUrl = JsonConvert.DeserializeObject<AppUrl>(JObject.Parse(AppBaseResp).ToString()).URL.Trim();
                        }
                        else
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("RalbeVio!", "Sorry, we couldn't reach our servers, please try again later", "Ok");
                            return;
                        }

                    }
                    catch (Exception ex)
                    {
                        await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("RalbeVio!", "Sorry, we couldn't reach our servers, please try again later", "Ok");
                        Dictionary<string, string> properties = new Dictionary<string, string> { { "LoginPage", "GoHome" },};
                        Crashes.TrackError(ex, properties);
                        return;
                    }
                }
                // IsLoading blocks a second tap while the request is in flight. It is cleared
                // after the try block, and by the duplicate-user branch before that branch
                // returns.
                if (!viewModel.IsLoading)
                {
                    viewModel.IsLoading = true;
                    try
                    {
                        DependencyService.Get<IAppInfo>().GetDeviceInfo();
                        AppConstants.LoginType = 1;
                        string resp = await CRMCalls.Login(entryUserName.Text, entryPassword.Text, AppConstants.IMEI);
                        if (resp != null)
                        {
                            JObject jsonOutput = JObject.Parse(resp);
                            // IsSuccessful is read as text and parsed. A missing key or a value
                            // other than "True" or "False" throws, and the catch below takes it.
                            if (Boolean.Parse(jsonOutput["IsSuccessful"].ToString()))
                            {
                                LoginData = JsonConvert.DeserializeObject<LoginModel>(jsonOutput.ToString());
                                // Access needs an organization product with ProductId 3; without
                                // one, the access-denied alert is shown.
                                if (LoginData.OrganizationProducts.Any(a => a.ProductId == 3))
                                {
                                    if (viewModel.IsAddAccount)
                                    {
                                        var _AccDetails = JsonConvert.DeserializeObject<List<MultipleUserModel>>(Application.Current.Properties["MultiUserList"].ToString());

                                        // In add-account mode, an account whose UserAccountId is
                                        // already stored is rejected.
                                        if (_AccDetails.Any(a => a.UserAccountId == LoginData.UserId.ToString()))
                                        {
                                            Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("", "This user already exists", "Ok");
                                            viewModel.IsLoading = false;
                                            return;
                                        }
                                        // myAccList is the same list object as _AccDetails, so
                                        // serializing _AccDetails below includes the added entry.
                                        List<MultipleUserModel> myAccList = _AccDetails;
                                        // The added account is not the default and copies the PIN
                                        // of the first stored account, so it skips the PIN panel.
                                        myAccList.Add(new MultipleUserModel
                                        {
                                            IsDefault = false,
                                            UserAccountId = LoginData.UserId.ToString(),
                                            UserId = entryUserName.Text,
                                            Username = LoginData.fullname,
                                            Password = entryPassword.Text,
                                            Pin = _AccDetails.FirstOrDefault().Pin,
                                        });
                                        Application.Current.Properties["MultiUserList"] = JsonConvert.SerializeObject(_AccDetails);
                                    }
                                    else
                                    {
                                        // A normal login replaces any stored accounts with one
                                        // default account that has no PIN yet; Pncrtebtn_Clicked
                                        // fills the PIN in later.
                                        Application.Current.Properties["MultiUserList"] = null;
                                        List<MultipleUserModel> myAccList = new List<MultipleUserModel>();
                                        myAccList.Add(new MultipleUserModel
                                        {
                                            IsDefault = true,
                                            UserAccountId = LoginData.UserId.ToString(),
                                            UserId = entryUserName.Text,
                                            Username = LoginData.fullname,
                                            Password = entryPassword.Text,
                                        });
                                        Application.Current.Properties["MultiUserList"] = JsonConvert.SerializeObject(myAccList);
                                    }


                                    // Stores the base URL that this login succeeded against.
                                    Application.Current.Properties["Env"] = AppConstants.BaseUrl;

                                    if (!viewModel.IsAddAccount)
                                    {
                                        // The scale-down is awaited so the layout finishes
                                        // shrinking before it is hidden and the PIN panel grows
                                        // in.
                                        await loginlayout.ScaleTo(0);
                                        loginlayout.IsVisible = false;
                                        settingImage.IsVisible = false;
                                        newpin.IsVisible = true;
                                        newpin.ScaleTo(1);
                                    }

                                    // Session values are set in both modes, before any page
                                    // switch.
                                    AppConstants.user_id = LoginData.UserId.ToString();
                                    AppCenter.SetUserId(AppConstants.ClientCode + "_" + LoginData.username);
                                    AppConstants.organisation_id = LoginData.orgId.ToString();
                                    AppConstants.loginModel = LoginData;
                                    AppConstants.CustomerMinAge = LoginData.custMinAge;
                                    AppConstants.CustomerMaxAge = LoginData.custMAXAge;

                                    // Add-account mode goes straight to a new MainPage root, with
                                    // no PIN step.
                                    if (viewModel.IsAddAccount)
                                    {
                                        Prism.PrismApplicationBase.Current.MainPage =(new NavigationPage(new MainPage()));
                                      await Task.Delay(300);
                                    }
                                }
                                else
                                {

                                    await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Authentication Failed!", "User do not have access to FenteVex", "Ok");
                                }
                            }
                            else
                            {
                                await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Authentication Failed!", "The User name or Password provided are incorrect", "Ok");

                            }
                        }
                        else
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("RalbeVio!", "Sorry, we couldn't reach our servers, please try again later", "Ok");
                        }
                    }
                    catch (Exception ex)
                    {
                        Dictionary<string, string> properties = new Dictionary<string, string>
                        {
                            { "LoginPage", "Login" },
                        };
                        Crashes.TrackError(ex, properties);
                    }
                    // Reached after success, a failed login and any caught exception.
                    viewModel.IsLoading = false;
            }

            return;
            
        }

        /// <summary>
        /// Clears the red placeholder that GoHome set when this field was empty.
        /// </summary>
        private void UserFocused(object sender, EventArgs e)
        {
            entryUserName.PlaceholderColor = Color.LightGray;
        }
        private void PasswordFocused(object sender, EventArgs e)
        {
            entryPassword.PlaceholderColor = Color.LightGray;
        }

        /// <summary>
        /// Clears the last box that holds exactly one character, scanning from npin4 back, and
        /// focuses it. For example with "1" and "2" entered, npin2 is cleared. When no later box
        /// qualifies, npin1 is cleared even if it is already empty.
        /// </summary>
        private void npin1_OnBackspace(object sender, EventArgs e)
        {
            if (npin4.Text?.Length == 1)
            {
                npin4.Text = "";
                npin4.Focus();
            }
            else if (npin3.Text?.Length == 1)
            {
                npin3.Text = "";
                npin3.Focus();
            }
            else if (npin2.Text?.Length == 1)
            {
                npin2.Text = "";
                npin2.Focus();
            }
            else
            {
                npin1.Text = "";
                npin1.Focus();
            }
        }

        /// <summary>
        /// Mirrors the new-PIN backspace logic for the confirm boxes, from cpin4 back to cpin1.
        /// </summary>
        private void cpin1_OnBackspace(object sender, EventArgs e)
        {
            if (cpin4.Text?.Length == 1)
            {
                cpin4.Text = "";
                cpin4.Focus();
            }
            else if (cpin3.Text?.Length == 1)
            {
                cpin3.Text = "";
                cpin3.Focus();
            }
            else if (cpin2.Text?.Length == 1)
            {
                cpin2.Text = "";
                cpin2.Focus();
            }
            else
            {
                cpin1.Text = "";
                cpin1.Focus();
            }
        }
    }
}
