/*
 * Shows one enquiry received under the "EnquiryViewData" navigation parameter. It exposes the
 * enquiry, its question answers and its product category name, which it looks up from the
 * organisation's category list. The make-contact action is hidden once the enquiry is linked to a
 * customer. Its commands reject the enquiry after confirmation, open the contacts page prefilled
 * from the enquiry, or reopen the enquiry page for editing. Failures are reported to App Center
 * Crashes, tagged with the method name.
 */
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Telerik.XamarinForms.DataGrid;
using Microsoft.AppCenter.Crashes;

using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public  class EnquiryDetailsViewPageViewModel : BindableBase, INavigationAware
    {
       private INavigationService _navigationService;
        /// <summary>
        /// Keeps the whole received record so GotoEditEnquiry can forward it unchanged.
        /// </summary>
        private EnquiryQuestions enquiryQns;
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                SetProperty(ref _title, value);
            }
        }
        private string _title = "";
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }
        public string ProductCategory
        {
            get => _ProductCategory;
            set => SetProperty(ref _ProductCategory, value);
        }
       
        private bool _isLoading;
        private string _ProductCategory;
        public Enquiries Enquiry
        {
            get => enquiry;
            set => SetProperty(ref enquiry, value);
        }
        private Enquiries enquiry = new Enquiries();
        public List<QuestionAnswer> ListQuestionAns
        {
            get => lstquestionAns;
            set => SetProperty(ref lstquestionAns, value);
        }
        public bool MakeContactVisible {
            get => _MakeContactVisible;
            set => SetProperty(ref _MakeContactVisible, value);
        }

        private List<QuestionAnswer> lstquestionAns = new List<QuestionAnswer>();
        /// <summary>
        /// Starts visible. OnNavigatingTo hides it when the enquiry already has a customer.
        /// </summary>
        private bool _MakeContactVisible = true;
        private List<ProductCategory> lstProductCategories = new List<ProductCategory>();
        List<string> ProductCategories = new List<string>();
        public ICommand TapLogoutCommand { get; set; }
        public ICommand RejectCommand { get; set; }
        public ICommand EnquirytoContactCommand { get; set; }
        public ICommand EditCommand { get; set; }
        public EnquiryDetailsViewPageViewModel(INavigationService navigationService)
        {
            Title = "Enquiry Details";
            _navigationService = navigationService;
            TapLogoutCommand = new Xamarin.Forms.Command(LogoutClicked);
            RejectCommand = new Xamarin.Forms.Command(GotoRejectEnquiry);
            EnquirytoContactCommand = new Xamarin.Forms.Command(EnquirytoContact);
            EditCommand = new Xamarin.Forms.Command(GotoEditEnquiry);
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Any parameter makes this read "EnquiryViewData". For example, a CustomerId of 0 keeps
        /// the contact action shown, while 17 hides it. Without customer details the flag keeps its
        /// previous value. The category lookup runs even without parameters, using whatever Enquiry
        /// then holds.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                enquiryQns = parameters["EnquiryViewData"] as EnquiryQuestions;
               
                Enquiry = enquiryQns.objEnquiry;
                
                ListQuestionAns = enquiryQns.lstQuestionAnswer;
                if (Enquiry.objCustomerEnquiryDetails != null)
                    MakeContactVisible = enquiryQns.objEnquiry.objCustomerEnquiryDetails.CustomerId > 0 ? false : true;

            }
            if(Enquiry != null)
            {
                if(Enquiry.ProductCategoryId.HasValue)
                {
                   GetProductCategories(Enquiry.ProductCategoryId);
                }
            }
        }
        private async void LogoutClicked()
        {
            var res = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
            if (res == true)
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }
        /// <summary>
        /// Fetches every product category for the organisation and keeps the name whose id matches.
        /// Parsing through JArray first means a non-array response throws and is reported rather
        /// than deserialized. An empty or null response leaves ProductCategory unchanged.
        /// </summary>
        private async void GetProductCategories(int? prodcategory)
        {


            try
            {
                var Result = await CRMApp.ServiceCalls.CRMCalls.GetProductCategoryByOrgId();


                if (!String.IsNullOrEmpty(Result))
                {
                    JArray arr = JArray.Parse(Result);
                    lstProductCategories = JsonConvert.DeserializeObject<List<ProductCategory>>(arr.ToString());

                    if (lstProductCategories != null && lstProductCategories.Count > 0)
                    {
                        ProductCategory = lstProductCategories.Where(a => a.ProductCategoryId == prodcategory).FirstOrDefault().Productcategory;


                    }



                }


            }

            catch (Exception ex)
            {
                var attributes = new Dictionary<String, String> {
                    { "EnquiryDetailsViewPageViewModel", "GetProductCategories" }
                   };
                Crashes.TrackError(ex, attributes);

            }

        }
        /// <summary>
        /// Only a confirmed reject calls the service. The reply is read with Boolean.Parse, which
        /// accepts "true" or "false" in any letter case. Other text throws into the catch, and only
        /// true shows the message and goes back.
        /// </summary>
        private async void GotoRejectEnquiry()
        {
            try
            {
                var res = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to reject the Enquiry?", "Yes", "No");

                if (res == true)
                {
                    var Result = await CRMApp.ServiceCalls.CRMCalls.SetEnquiryStatus(Enquiry.EnquiryId, EnquiriesStatus.Rejected);


                    if (!String.IsNullOrEmpty(Result) && Boolean.Parse(Result) == true)
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Enquiry is Rejected", "ok");
                        await _navigationService.GoBackAsync();
                    }


                }

            }

            catch (Exception ex)
            {
                var attributes = new Dictionary<String, String> {
                    { "EnquiryDetailsViewPageViewModel", "GotoRejectEnquiry" }
                   };
                Crashes.TrackError(ex, attributes);

            }
        }

        /// <summary>
        /// IsFromEnquiry tells the contacts page to start from the passed enquiry rather than a
        /// blank contact.
        /// </summary>
        private async void EnquirytoContact()
        {
            try
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("IsFromEnquiry", true);
                parameters.Add("EnquiryDetails", Enquiry);
                await _navigationService.NavigateAsync("ContactsMainPage", parameters);
            }

            catch (Exception ex)
            {
                var attributes = new Dictionary<String, String> {
                    { "EnquiryDetailsViewPageViewModel", "EnquirytoContact" }
                   };
                Crashes.TrackError(ex, attributes);

            }
        }
        /// <summary>
        /// Passes the same record under the same key the details page received, so EnquiryPage gets
        /// the data this page was built from.
        /// </summary>
        private async void GotoEditEnquiry()
        {
            try
            {
                NavigationParameters parameter = new NavigationParameters();
                parameter.Add("EnquiryViewData", enquiryQns);
                await _navigationService.NavigateAsync("EnquiryPage",parameter);
            }

            catch (Exception ex)
            {
                var attributes = new Dictionary<String, String> {
                    { "EnquiryDetailsViewPageViewModel", "GotoEditEnquiry" }
                   };
                Crashes.TrackError(ex, attributes);

            }
        }
    }
}
