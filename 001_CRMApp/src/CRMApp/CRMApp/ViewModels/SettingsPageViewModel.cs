/*
 * Lets the user enter a client code, look up a base URL for it, and save the code and a
 * detail-view flag both in Application.Current.Properties and in AppConstants. The constructor
 * seeds ClientCode from the saved "Code" property or the AppConstants default. SetUrlCommand runs
 * GetBaseUrl, which does the lookup, stores the results, shows a confirmation and navigates back.
 * While IsLoading is true, further runs of the command do nothing.
 */
using Xamarin.Forms;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using CRMApp.ServiceCalls;
using Newtonsoft.Json.Linq;
using CRMApp.Models;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using System.Windows.Input;

namespace CRMApp.ViewModels
{
    public class SettingsPageViewModel : BindableBase, INavigationAware,
         INavigatedAware, INavigatingAware
    {
        INavigationService _navigationService;
        IPageDialogService _pageDialogService;

        string _clientCode;

        public string ClientCode
        {
            get { return _clientCode; }
            set { SetProperty(ref _clientCode, value); }
        }

        bool _isLoading;

        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        bool _isDetailedView;

        public bool IsDetailedView
        {
            get { return _isDetailedView; }
            set { SetProperty(ref _isDetailedView, value); }
        }

        public ICommand SetUrlCommand { get; set; }

        public SettingsPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;

            SetUrlCommand = new Command(GetBaseUrl);

            // A code saved by an earlier successful lookup takes priority over the default in
            // AppConstants.
            if (Application.Current.Properties.ContainsKey("Code"))
            {
                ClientCode = Application.Current.Properties["Code"].ToString();
            }
            else
            {
                ClientCode = AppConstants.ClientCode;
            }

            // The checkbox starts from the shared flag; the user's choice is written back only
            // after a successful lookup.
            IsDetailedView = AppConstants.IsDetailView;
        }

        async void GetBaseUrl()
        {
            try
            {
                // A null or empty code skips the lookup and restores the field to the last code
                // saved in AppConstants.
                if (!string.IsNullOrEmpty(ClientCode))
                {
                    if (!IsLoading)
                    {
                        IsLoading = true;
                        try
                        {
                            // The code is lowercased both for the lookup and when stored, so "ABC"
                            // and "abc" resolve and save identically.
                            string url = CRMCalls.GetAppBaseURLS(ClientCode.ToLower());
                            // A null result, the literal text "null", or any text containing
                            // "error" counts as failure and shows the server alert without
                            // parsing.
                            if (url != null && url != "null" && !url.Contains("error"))
                            {
                                // A JSON parse failure here, or a null URL at the Trim below,
                                // falls into the inner catch and shows the same server alert.
                                JObject urlKeys = JObject.Parse(url);
                                var urlValue = JsonConvert.DeserializeObject<AppUrl>(urlKeys.ToString());
                                AppConstants.BaseUrl = urlValue.URL.Trim();
                                Application.Current.Properties["Code"] = ClientCode.ToLower();
                                AppConstants.ClientCode = ClientCode.ToLower();

                                // Loading is cleared before the awaited alert, so the indicator is
                                // hidden while the dialog is open.
                                IsLoading = false;
                                await _pageDialogService.DisplayAlertAsync("", "Settings Configured Successfully", "Ok");
                                // The detail-view choice is saved only after the user dismisses
                                // the success alert, and before the page is popped.
                                AppConstants.IsDetailView = IsDetailedView;
                                Application.Current.Properties["IsDetailView"] = AppConstants.IsDetailView;
                                await _navigationService.GoBackAsync();
                            }
                            else
                            {
                                IsLoading = false;
                                await _pageDialogService.DisplayAlertAsync("RalbeVio!", "Sorry, we couldn't reach our servers, please try again later", "Ok");
                            }
                        }
                        catch (System.Exception)
                        {

                            // Any exception from the lookup, parsing or storing resets IsLoading
                            // and shows the same message as the failure branch.
                            IsLoading = false;
                            await _pageDialogService.DisplayAlertAsync("RalbeVio!", "Sorry, we couldn't reach our servers, please try again later", "Ok");

                        }
                    }
                }
                else
                {
                    IsLoading = false;
                    ClientCode = AppConstants.ClientCode;
                }
            }
            catch (System.Exception)
            {
                // Exceptions not handled inside, such as one thrown by the dialog in the inner
                // catch, only clear IsLoading and show no message.
                IsLoading = false;
            }



        }

        /// <summary>
        /// The navigation callbacks are empty; this page reads nothing from navigation parameters.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {

        }

        public void OnNavigatingTo(INavigationParameters parameters)
        {

        }
    }
}
