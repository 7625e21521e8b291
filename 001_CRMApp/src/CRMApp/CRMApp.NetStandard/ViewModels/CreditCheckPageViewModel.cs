/*
 * Runs a consent-based credit bureau check for one customer and lets the user open the resulting
 * reports. OnNavigatingTo supplies CustomerId and any existing audit rows. TapCreditBuro asks the
 * server for consent: audit rows that come back without an OTP are shown directly. Otherwise the
 * returned OTP is kept in ApiOTP, the OTP view is shown, and after 120 seconds a timer expires the
 * OTP and offers a resend. Verifying compares the typed OTP with ApiOTP and reveals report
 * generation, which requests a fresh bureau pull and then reloads CBAudit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class CreditCheckPageViewModel : BindableBase, INavigationAware
    {
        INavigationService _navigationService;
        bool _isLoading = false;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        /// <summary>
        /// Bound list of audit rows. It is always replaced as a whole, from navigation, the consent
        /// reply or a reload, so SetProperty raises a change each time. It becomes null when the
        /// navigation parameter is not a list of LstCreditBureauAudit.
        /// </summary>
        public List<LstCreditBureauAudit> CBAudit
        {
            get => _cbAudit;
            set => SetProperty(ref _cbAudit, value);
        }

        private List<LstCreditBureauAudit> _cbAudit = new List<LstCreditBureauAudit>();
        private string _title = "Credit Details";

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public int CustomerId { get => _customerId; set => SetProperty(ref _customerId, value); }
        private int _customerId;


        /// <summary>
        /// These three flags step the view through the flow: OTP entry, the resend option after the
        /// timer expires, and the generate-report action after a correct OTP.
        /// </summary>
        public bool IsGenerateOTPViewVisible { get => _IsGenerateOTPViewVisible; set => SetProperty(ref _IsGenerateOTPViewVisible, value); }
        private bool _IsGenerateOTPViewVisible;

        public bool IsResendOTPVisible { get => _IsResendOTPVisible; set => SetProperty(ref _IsResendOTPVisible, value); }
        private bool _IsResendOTPVisible;

        public bool IsGenerateReportVisible { get => _IsGenerateReportVisible; set => SetProperty(ref _IsGenerateReportVisible, value); }
        private bool _IsGenerateReportVisible;

        private Color _GenerateOTPViewBgColor;

        public Color GenerateOTPViewBgColor
        {
            get { return _GenerateOTPViewBgColor; }
            set { SetProperty(ref _GenerateOTPViewBgColor, value); }
        }

        /// <summary>
        /// Holds the OTP returned by the server, which is compared locally with the typed OTP;
        /// ResendOTP sets both to null when the timer fires.
        /// </summary>
        private string _ApiOTP;

        public string ApiOTP
        {
            get { return _ApiOTP; }
            set { SetProperty(ref _ApiOTP, value); }
        }
        private string _OTP;

        public string OTP
        {
            get { return _OTP; }
            set { SetProperty(ref _OTP, value); }
        }

        public ICommand TapLogoutCommand { get; set; }
        public ICommand ViewDocumentTapped { get; set; }
        public ICommand AutoDownloadTapped { get; set; }
        public ICommand ManualDownloadTapped { get; set; }
        public ICommand TapCreditBuro { get; set; }

        public ICommand ResendOTPCommand { get; set; }
        public ICommand VerifyOTPCommand { get; set; }
        public ICommand GenerateReportCommand { get; set; }
        public CreditCheckPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Credit Details";

            TapLogoutCommand = new Command(LogOut);
            AutoDownloadTapped = new Command<LstCreditBureauAudit>(ViewAutoDownload);
            ManualDownloadTapped = new Command<LstCreditBureauAudit>(ViewManualDownload);
            TapCreditBuro = new Command(OnCreditBureauCheck);
            ResendOTPCommand = new Command(OnResendOTPClicked);
            VerifyOTPCommand = new Command(OnVerifyOTPClicked);
            GenerateReportCommand = new Command(OnGenerateReportClicked);
        }

        /// <summary>
        /// Hides the OTP view even when GetCustCreditBureauAudits then returns without doing
        /// anything because IsLoading is already true.
        /// </summary>
        private void OnGenerateReportClicked()
        {
            IsGenerateOTPViewVisible = false;
            GetCustCreditBureauAudits();
        }

        /// <summary>
        /// There are three outcomes: empty input asks for an OTP, a mismatch asks for a valid one,
        /// and a match reveals report generation before the confirmation alert. After expiry ApiOTP
        /// is null, so any typed code counts as a mismatch.
        /// </summary>
        private async void OnVerifyOTPClicked()
        {
            if (!IsLoading)
            {
                IsLoading = true;

                if (string.IsNullOrEmpty(OTP))
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Please enter OTP.", "ok");
                }
                else if (OTP != ApiOTP)
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Please enter valid OTP.", "ok");
                }
                else
                {
                    IsGenerateReportVisible = true;
                    await Application.Current.MainPage.DisplayAlert("Alert", "OTP has been verified successfully.", "ok");
                }
                IsLoading = false;
            }
        }
        /// <summary>
        /// Resending repeats the consent request, which starts another 120-second timer if a new
        /// OTP comes back.
        /// </summary>
        private void OnResendOTPClicked()
        {
            OnCreditBureauCheck();
        }

        private async void OnCreditBureauCheck()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    // The second argument identifies this app as the lead source by casting
                    // LeadSource.CrmppApp to its int value.
                    string result = await CRMCalls.GetCreditBureauOTPForConsentCustomer(CustomerId, (int)LeadSource.CrmppApp);
                    if (result != null)
                    {
                        CreditBureauConsentDTO creditBureauConsentDTO = JsonConvert.DeserializeObject<CreditBureauConsentDTO>(result);
                        // Rows without an OTP mean no verification is needed, and they are shown
                        // at once. A non-empty OTP leads to the OTP view even if rows came back
                        // too. A reply with neither changes nothing and shows no message.
                        if (creditBureauConsentDTO?.BureauResponse?.Count > 0 && string.IsNullOrEmpty(creditBureauConsentDTO?.OTP))
                        {
                            IsGenerateOTPViewVisible = false;
                            CBAudit = creditBureauConsentDTO.BureauResponse;
                        }
                        else if (!string.IsNullOrEmpty(creditBureauConsentDTO?.OTP))
                        {
                            ApiOTP = creditBureauConsentDTO.OTP;
                            // Device.StartTimer calls ResendOTP after 120 seconds; because
                            // ResendOTP returns false, the timer fires only once.
                            Device.StartTimer(TimeSpan.FromSeconds(120), ResendOTP);
                            IsGenerateOTPViewVisible = true;
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Oops!Something went wrong.Please try again later.", "ok");
                    }
                    IsLoading = false;
                }
                catch (Exception ex)
                {

                    Crashes.TrackError(ex, new Dictionary<string, string>
            {
                { "CreditCheckPageViewModel", "OnCreditBureauCheck" }
                });
                    // Cleared before the alert is awaited, so the busy state ends before the user
                    // dismisses the message.
                    IsLoading = false;
                    await Application.Current.MainPage.DisplayAlert("Alert", "Oops!Something went wrong.Please try again later.", "ok");
                }
            }
        }

        /// <summary>
        /// Asks the server for a new bureau pull for this single customer, then fetches the
        /// customer's audit list and replaces CBAudit. A null from either call leaves the current
        /// list in place without any message.
        /// </summary>
        private async void GetCustCreditBureauAudits()
        {
            if (!IsLoading)
            {
                try
                {
                    IsLoading = true;
                    CreditEnquiryRequestModal creditModal = new CreditEnquiryRequestModal();
                    creditModal.CustomerIds = new int[] { CustomerId };
                    // Loan type, amount, purpose, agency, organization and workflow id are fixed
                    // here; only CustomerIds depends on the page.
                    creditModal.LoanType = LoanTypes.BusinessLoan;
                    creditModal.LoanAmount = 1;
                    creditModal.Purpose = "";
                    creditModal.EnquiryType = CreditBureauAgencies.CrifSync;
                    creditModal.OrganizationId = 2;
                    creditModal.WFDataId = 0;

                    string result = await CRMCalls.GetBulkCibilScoreData(JsonConvert.SerializeObject(creditModal));

                    if (result != null)
                    {
                        string CBResult = await CRMCalls.GetCustomerCreditBureauAudits(CustomerId);
                        if (CBResult != null)
                        {
                            CBAudit = JsonConvert.DeserializeObject<List<LstCreditBureauAudit>>(CBResult);
                        }
                    }
                }
                catch (Exception ex)
                {

                    Crashes.TrackError(ex, new Dictionary<string, string>
            {
                { "CreditCheckPageViewModel", "ViewAutoDownload" }
                });
                    IsLoading = false;
                    await Application.Current.MainPage.DisplayAlert("Alert", "Oops!Something went wrong.Please try again later.", "ok");
                }
                // Runs after both the try and the catch, so the busy state ends whenever this
                // method has done its work.
                IsLoading = false;
            }
        }

        /// <summary>
        /// Timer callback. The property changes are pushed to the main thread because they update
        /// bound views. Clearing ApiOTP makes the old code unusable, clearing OTP empties the
        /// entry, and returning false stops the timer.
        /// </summary>
        private bool ResendOTP()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                IsResendOTPVisible = true;
                ApiOTP = null;
                OTP = null;
            });
            return false;
        }

        /// <summary>
        /// The server reply is a JSON-encoded string, so it is deserialized to get the plain URL,
        /// which Launcher opens outside the app. A null reply reports no report, and an empty URL
        /// reports no document.
        /// </summary>
        private async void ViewAutoDownload(LstCreditBureauAudit objCreditBureauAudit)
        {
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    string response = await CRMCalls.CrifRespOrginalReport(objCreditBureauAudit.CreditBureauAuditId, objCreditBureauAudit.CustomerId);
                    if (response != null)
                    {
                        string DocURL = JsonConvert.DeserializeObject<string>(response);
                        if (!string.IsNullOrEmpty(DocURL))
                        {
                            await Launcher.OpenAsync(DocURL);
                            // The early return skips the IsLoading reset further down, so the flag
                            // is cleared here first.
                            IsLoading = false;
                            return;
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("", "No document found", "ok");
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("", "No Report found", "ok");
                    }
                    IsLoading = false;
                }
                catch (Exception ex)
                {

                    Crashes.TrackError(ex, new Dictionary<string, string>
            {
                { "CreditCheckPageViewModel", "ViewAutoDownload" }
                });
                    IsLoading = false;
                    await Application.Current.MainPage.DisplayAlert("", "No Report found", "ok");
                }
            }
        }

        private async void ViewManualDownload(LstCreditBureauAudit objCreditBureauAudit)
        {
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    // The URL is read from the matching row in CBAudit rather than from the tapped
                    // object. If no row matches, FirstOrDefault gives null, the property access
                    // throws, and the catch shows the no-report alert.
                    var Document = CBAudit.Where(a => a.CreditBureauAuditId == objCreditBureauAudit.CreditBureauAuditId)
                        .FirstOrDefault().CreditCheckManualDocURL;
                    if (!string.IsNullOrEmpty(Document))
                    {
                        await Launcher.OpenAsync(Document);
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("", "No document found", "ok");
                    }
                    IsLoading = false;
                }
                catch (Exception ex)
                {

                    Crashes.TrackError(ex, new Dictionary<string, string>
            {
                { "CreditCheckPageViewModel", "ViewManualDownload" }
                });
                    IsLoading = false;
                    await Application.Current.MainPage.DisplayAlert("", "No Report found", "ok");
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
        /// Both ContactViewData and ContactId are read whenever any parameter is present, and
        /// ContactId has to convert to a numeric string for int.Parse.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                CBAudit = parameters["ContactViewData"] as List<LstCreditBureauAudit>;
                CustomerId = int.Parse(parameters["ContactId"].ToString());
            }
        }

        /// <summary>
        /// Unlike the other commands, this prompt is shown even while IsLoading is true. A
        /// confirmed logout replaces the navigation stack with the login page through an absolute
        /// URI.
        /// </summary>
        private async void LogOut()
        {
            bool result = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
            if (result)
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }
    }
}
