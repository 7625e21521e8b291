/*
 * Serves as the contacts landing page, with three entry points: add a new contact, search existing
 * contacts, and scan an Aadhaar barcode. The constructor turns on the menu flags that match ids in
 * the logged-in user's menu list. OnNavigatingTo stores an optional enquiry context, which each
 * action forwards so the next page can link the contact to that enquiry. The scan path parses the
 * barcode, looks the customer up by its uid, and then either offers the existing record or starts
 * contact creation with the scanned data. The isleft flag is set by OnNavigatedFrom and cleared by
 * OnNavigatedTo, and it blocks the add action while this page is not shown.
 */
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Xml;
using Xamarin.Forms;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace CRMApp.ViewModels
{
    public class ContactsMainPageViewModel : BindableBase, INavigationAware
    {
        INavigationService _navigationService;

        #region Variables

        /// <summary>
        /// Becomes true only when an "IsFromEnquiry" parameter says so; it then decides whether the
        /// enquiry details travel with each navigation.
        /// </summary>
        private bool isfromenquiry = false;
        public bool isleft;
        Enquiries enquirydetails;

        private bool _isLoading;
        private string _title;

        private bool _menuAddContact;
        private bool _menuSearchContact;
        private bool _menuScanAadhar;
        #endregion


        #region Constructor
        public ContactsMainPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Contact";
            TapLogoutCommand = new Command(LogOut);
            AddContactCommand = new Command(GoToNewContact);
            SearchContactCommand = new Command(GoToSearchContact);
            ScanContactCommand = new Command(GoToScanContact);
            // All menu flags start false; HideMenus turns on only the ones the login model grants.
            HideMenus();
        }

        #endregion

        #region Properties
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool MenuAddContact
        {
            get => _menuAddContact;
            set => SetProperty(ref _menuAddContact, value);
        }

        public bool MenuSearchContact
        {
            get => _menuSearchContact;
            set => SetProperty(ref _menuSearchContact, value);
        }

        public bool MenuScanAadhar
        {
            get => _menuScanAadhar;
            set => SetProperty(ref _menuScanAadhar, value);
        }
        public Command TapLogoutCommand { get; set; }

        public Command AddContactCommand { get; set; }
        public Command SearchContactCommand { get; set; }
        public Command ScanContactCommand { get; set; }


        #endregion

        private async void GoToScanContact()
        {
            // Only PDF_417 barcodes are decoded. The resolution selector ignores the resolutions
            // on offer and always asks for 1280x720.
            MobileBarcodeScanningOptions options = new MobileBarcodeScanningOptions()
            {
                AutoRotate = true,
                TryHarder = true,
                PossibleFormats = new List<BarcodeFormat>() { BarcodeFormat.PDF_417 },
                CameraResolutionSelector = availableResolutions =>
                {
                    return new ZXing.Mobile.CameraResolution() { Height = 720, Width = 1280 };
                }
            };
            ZXingScannerPage scanPage = new ZXingScannerPage(options);

            NavigationPage.SetHasNavigationBar(scanPage, false);

            scanPage.AutoFocus();
            scanPage.OnScanResult += (result) =>
            {
                // Scanning stops on the first result, so a single barcode does not trigger this
                // handler repeatedly.
                scanPage.IsScanning = false;

                try
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver set, references to external resources in the scanned XML
                    // are not resolved.
                    doc.XmlResolver = null;
                    doc.LoadXml(result.ToString());
                    string jsonText = JsonConvert.SerializeXmlNode(doc);
                    // Json.NET prefixes XML attribute names with '@' and writes the XML
                    // declaration under a '?xml' key. Replacing both characters with 'a' turns
                    // these into plain property names: an attribute uid becomes "@uid" and then
                    // "auid", which is the name read as _adaData.auid. The replacement covers the
                    // whole text, values included.
                    jsonText = jsonText.Replace('@', 'a').Replace('?', 'a');
                    JObject jsonObj = JObject.Parse(jsonText);
                    var add = JsonConvert.DeserializeObject<AdrObject>(jsonObj.ToString());
                    AData _adaData = add.PrintLetterBarcodeData;

                    // Everything after parsing touches pages and bindings, so it is posted to the
                    // main thread. The first step pops the scanner page.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Prism.PrismApplicationBase.Current.MainPage.Navigation.PopAsync();
                        IsLoading = true;
                        string contactIdResponse = await CRMCalls.GetCustomerByIdentifier(_adaData.auid, CustomerIdentifier.AadarCard);
                        // A null response or the literal text "null" means no customer matches
                        // this uid, which leads to the create-contact branch.
                        if (contactIdResponse!=null && contactIdResponse != "null")
                        {
                            CustomerDetails details = JsonConvert.DeserializeObject<CustomerDetails>(contactIdResponse);
                            // A StatusId of 2 only shows a notice and does not navigate; any other
                            // status asks whether to open the existing customer.
                            if (details.StatusId == 2)
                            {
                                await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("", "A customer with this Aadhaar Number already exists and it's in Pending for Approval", "Ok");
                            }
                            else if (await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("", "A customer with this Aadhaar Number already exists.Do You want to View", "Yes", "No"))
                            {
                                try
                                {
                                    NavigationParameters nagPara = new NavigationParameters();
                                    nagPara.Add("ContactId", details.CustomerId);
                                    if (isfromenquiry)
                                    {
                                        // When the user came from an enquiry, the existing
                                        // customer is first mapped to that enquiry. The enquiry
                                        // parameters are forwarded only if the service answers
                                        // with text that parses as true. A non-boolean answer
                                        // makes bool.Parse throw, which ends in the catch below.
                                        string enqumappingresponse = await CRMCalls.SetCustomerMappingByEnquiryId(JsonConvert.SerializeObject(new CustomerEnquiryDetail { CustomerId = details.CustomerId, EnquiryId = enquirydetails.EnquiryId }));

                                        if (!string.IsNullOrEmpty(enqumappingresponse) && bool.Parse(enqumappingresponse))
                                        {
                                            nagPara.Add("IsFromEnquiry", isfromenquiry);
                                            nagPara.Add("EnquiryDetails", enquirydetails);
                                        }

                                    }
                                    await _navigationService.NavigateAsync("ContactViewPage", nagPara);
                                }
                                catch (Exception ex)
                                {
                                    await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Oops", "Something went wrong", "ok");
                                    IsLoading = false;
                                    // Returns early after resetting IsLoading, so the reset
                                    // further down is not reached twice.
                                    return;
                                }

                            }
                            IsLoading = false;
                        }
                        else
                        {
                            // For a new contact, the scanned data is passed along with LeadId and
                            // BorrowerTypeId both set to 0. The shared customer data is cleared so
                            // the create page does not pick up an earlier customer.
                            NavigationParameters nagPara = new NavigationParameters();
                            nagPara.Add("ScanResult", _adaData);
                            nagPara.Add("LeadId", 0);
                            nagPara.Add("BorrowerTypeId", 0);
                            if (isfromenquiry)
                            {
                                nagPara.Add("IsFromEnquiry", isfromenquiry);
                                nagPara.Add("EnquiryDetails", enquirydetails);
                            }
                            AppConstants.customerData = null;
                            // AppConstants.IsDetailView chooses between the two create pages; both
                            // receive the same parameters.
                            if (!AppConstants.IsDetailView)
                            {
                                await _navigationService.NavigateAsync("CreateContactPage", nagPara);
                                IsLoading = false;
                            }
                            else
                            {
                                await _navigationService.NavigateAsync("CreateCustomerDetailsPage", nagPara);
                                IsLoading = false;
                            }
                        }
                    });
                }
                catch (Exception ex)
                {
                    // Reached when the scanned text fails XML or JSON parsing, or lacks the
                    // expected structure. The error is reported to App Center, then the scanner
                    // page is popped and a generic alert is shown.
                    var properties = new Dictionary<string, string> {
                                { "ContactsMainPageViewModel", "GetCustomerByIdentifier" } };
                    Crashes.TrackError(ex, properties);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Prism.PrismApplicationBase.Current.MainPage.Navigation.PopAsync();
                        await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Oops", "Something went wrong", "ok");
                    });
                }
            };
            // The scanner is pushed directly on the MainPage navigation stack rather than through
            // the Prism service, which is why the handlers above pop it the same way.
            await Prism.PrismApplicationBase.Current.MainPage.Navigation.PushAsync(scanPage);
        }

        private async void GoToSearchContact(object obj)
        {
            if (!IsLoading)
            {
                IsLoading = true;
                // With an enquiry context, the search page receives the flag and the enquiry
                // details; otherwise it opens with no parameters.
                if (isfromenquiry)
                {
                    NavigationParameters nagPara = new NavigationParameters();
                    nagPara.Add("IsFromEnquiry", true);


                    nagPara.Add("IsFromEnquiry", isfromenquiry);
                    nagPara.Add("EnquiryDetails", enquirydetails);
                    await _navigationService.NavigateAsync("ContactsListPage", nagPara);

                }
                else
                {
                    await _navigationService.NavigateAsync("ContactsListPage");
                }
                IsLoading = false;
            }
        }
        private async void GoToNewContact(object obj)
        {
            // Besides the loading guard, the add action also requires that this page is currently
            // shown.
            if (!IsLoading && !isleft)
            {
                IsLoading = true;
                AppConstants.customerData = null;

                if (!AppConstants.IsDetailView)
                {
                    NavigationParameters _params = new NavigationParameters();
                    _params.Add("LeadId", 0);
                    _params.Add("BorrowerTypeId", 0);
                    if (isfromenquiry)
                    {
                        _params.Add("IsFromEnquiry", isfromenquiry);
                        _params.Add("EnquiryDetails", enquirydetails);
                    }
                    await _navigationService.NavigateAsync("CreateContactPage", _params);
                    IsLoading = false;
                }
                else
                {
                    NavigationParameters _params = new NavigationParameters();
                    _params.Add("LeadId", 0);
                    _params.Add("BorrowerTypeId", 0);
                    if (isfromenquiry)
                    {
                        _params.Add("IsFromEnquiry", isfromenquiry);
                        _params.Add("EnquiryDetails", enquirydetails);
                    }
                    // Same parameters as the branch above; only the target page differs.
                    await _navigationService.NavigateAsync("CreateCustomerDetailsPage", _params);
                    IsLoading = false;
                }
            }
        }
        private async void LogOut()
        {
            if (!IsLoading)
            {
                if (await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
                {
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Marks the page as left so GoToNewContact ignores taps until OnNavigatedTo clears the
            // flag.
            isleft = true;
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            isleft = false;
        }

        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                if (parameters.ContainsKey("IsFromEnquiry"))
                {
                    // Parsing the ToString result accepts either a boxed bool or the text
                    // "True"/"False"; anything else throws FormatException.
                    isfromenquiry = bool.Parse(parameters["IsFromEnquiry"].ToString());



                }
                if (parameters.ContainsKey("EnquiryDetails"))
                {
                    enquirydetails = parameters["EnquiryDetails"] as Enquiries;
                }
            }

        }

        void HideMenus()
        {
            try
            {
                // Each menu id in the login model's list turns on at most one flag, and ids other
                // than 27, 28 and 32 are ignored. If the login model or its list is null, the
                // exception is swallowed and all three menus stay hidden.
                foreach (var item in AppConstants.loginModel.lstSourceCloudMenus)
                {
                    if (item == 27)//Add Contact
                    {
                        MenuAddContact = true;
                    }
                    else if (item == 28)//Search Contact
                    {
                        MenuSearchContact = true;

                    }
                    else if (item == 32)//Scan Aadhar
                    {
                        MenuScanAadhar = true;

                    }
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
