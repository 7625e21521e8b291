/*
 * Backs a menu screen for one customer. While the page is being navigated to, it reads ContactId
 * from the navigation parameters, fetches that customer's details through CRMCalls and keeps the
 * credit bureau and tele-verification audit lists from the response. Two menu commands pass those
 * lists on to CreditCheckPage and TVRDisplayPage, and a third offers logout. IsLoading is shared
 * by the fetch and both navigation commands as a busy flag, so a tap that arrives while another of
 * them is running is ignored.
 */
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using CRMApp.Views;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class TVRDisplayMenuViewModel : BindableBase, INavigationAware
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

        int _customerId;
        public int CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        /// <summary>
        /// Filled from the customer details response and handed to CreditCheckPage under
        /// "ContactViewData"; it stays empty if the fetch fails or has not finished yet.
        /// </summary>
        List<LstCreditBureauAudit> _cbAudit = new List<LstCreditBureauAudit>();
        public List<LstCreditBureauAudit> CBAudit
        {
            get { return _cbAudit; }
            set { SetProperty(ref _cbAudit, value); }
        }

        /// <summary>
        /// Handed to TVRDisplayPage under "TVRResponse", which is the key TVRDisplayPageViewModel
        /// reads back in its OnNavigatingTo.
        /// </summary>
        List<TeleVerificationAudit> _tvrlist = new List<TeleVerificationAudit>();
        public List<TeleVerificationAudit> TVRList
        {
            get { return _tvrlist; }
            set { SetProperty(ref _tvrlist, value); }
        }

        CustomerDetails _contactDetailsModel = new CustomerDetails();
        public CustomerDetails contactDetailsModel
        {
            get { return _contactDetailsModel; }
            set { SetProperty(ref _contactDetailsModel, value); }
        }

        string _title = "select Menu";
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public ICommand GotoCreditCheck { get; set; }
        public ICommand GoToTVR { get; set; }
        public ICommand TapLogoutCommand { get; set; }

        #endregion

        #region Constructor

        public TVRDisplayMenuViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "select Menu";

            GotoCreditCheck = new Command(CreditPage);
            GoToTVR = new Command(GotoTVRResponse);
            TapLogoutCommand = new Command(LogOut);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Pushes CreditCheckPage with the current audit list and customer id. IsLoading is cleared
        /// after the catch, so a failed navigation still lets the next tap through.
        /// </summary>
        private async void CreditPage()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    var navigationParams = new NavigationParameters();
                    navigationParams.Add("ContactViewData", CBAudit);
                    navigationParams.Add("ContactId", CustomerId);
                    await _navigationService.NavigateAsync("CreditCheckPage", navigationParams);
                }
                catch (Exception ex)
                { }

                IsLoading = false;
            }
        }

        private async void GotoTVRResponse()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    var navigationParams = new NavigationParameters();
                    navigationParams.Add("TVRResponse", TVRList);
                    await _navigationService.NavigateAsync("TVRDisplayPage", navigationParams);
                }
                catch (Exception ex)
                { }

                IsLoading = false;
            }
        }

        /// <summary>
        /// The login route is an absolute URI, so Prism rebuilds the navigation stack from the
        /// login page instead of pushing it on top, leaving no back path into the customer screens.
        /// </summary>
        private async void LogOut()
        {
            if (await App.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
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

        /// <summary>
        /// Runs before the page appears. Any non-empty parameter set must carry "ContactId" as text
        /// that int.Parse accepts. With no parameters, the previous CustomerId is fetched, which is
        /// 0 on first use.
        /// </summary>
        public async void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                CustomerId = int.Parse(parameters["ContactId"].ToString());
            }
            if (!IsLoading)
            {
                IsLoading = true;
                var customerDetailsData = await CRMCalls.GetCustomerDetails(CustomerId, true);
                if (customerDetailsData != null)
                {
                    try
                    {
                        // The response is parsed into a JObject and reserialized before typed
                        // deserialization, so malformed JSON throws here and the catch leaves
                        // contactDetailsModel, CBAudit and TVRList at their earlier values.
                        var json = JObject.Parse(customerDetailsData);
                        contactDetailsModel = JsonConvert.DeserializeObject<CustomerDetails>(json.ToString());
                        CBAudit = contactDetailsModel.lstCreditBureauAudit;
                        TVRList = contactDetailsModel.lstTeleVerificationAudit;
                    }
                    catch (Exception ex)
                    { }
                }
                IsLoading = false;
            }
        }
        #endregion
    }
}
