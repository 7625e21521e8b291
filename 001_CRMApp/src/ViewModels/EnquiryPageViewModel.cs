/*
 * A view model for an enquiry form that collects customer, loan and lead-source details, checks
 * them, and then opens the question-set page. The constructor builds picker lists from the
 * organization's products and from enums, and starts three async loads without awaiting them.
 * Those loads fill the product categories, the lead sources and the loan types and segments, so
 * their lists can arrive after the page is shown. Each picker is bound to an integer index where
 * -1 means nothing is selected, and that index is turned back into a key by position in the
 * matching dictionary or list. When the page is reached with an existing enquiry, OnNavigatingTo
 * fills the same fields from it, and NextClicked sends it back with its EnquiryId.
 */
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class EnquiryPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Stays 0 unless OnNavigatingTo loaded an existing enquiry; NextClicked copies it into the
        /// outgoing Enquiries object.
        /// </summary>
        int EnquiryId;
        /// <summary>
        /// Holds the first enquiry setting returned for the chosen product, loan type and segment;
        /// NextClicked reads its question set and ids from it.
        /// </summary>
        Enquirysetting enquiryData;
        /// <summary>
        /// The enquiry passed in by navigation; GetLoanSegments also reads its LoanSegmentId, so it
        /// must be set before that method runs.
        /// </summary>
        EnquiryQuestions enquiryQns;

        #region Properties
        string _usrName; public string UserName { get { return _usrName; } set { SetProperty(ref _usrName, value); } }


        string _LastName; public string LastName { get { return _LastName; } set { SetProperty(ref _LastName, value); } }

        string _mobileNumber; public string MobileNumber { get { return _mobileNumber; } set { SetProperty(ref _mobileNumber, value); } }

        DateTime _dob; public DateTime BirthDate { get { return _dob; } set { SetProperty(ref _dob, value); } }

        string _mailid; public string Mailid { get { return _mailid; } set { SetProperty(ref _mailid, value); } }

        /// <summary>
        /// All picker indices below start at -1, which NextClicked treats as "not selected".
        /// </summary>
        int _productIndex = -1; public int ProductIndex { get { return _productIndex; } set { SetProperty(ref _productIndex, value); } }

        int _loanIndex = -1; public int LoanIndex { get { return _loanIndex; } set { SetProperty(ref _loanIndex, value); } }

        int _segmentIndex = -1; public int SegmentIndex { get { return _segmentIndex; } set { SetProperty(ref _segmentIndex, value); } }

        string loanAmount; public string LoanAmt { get { return loanAmount; } set { SetProperty(ref loanAmount, value); } }

        /// <summary>
        /// Starts as a six-digit default, so a pin code is always sent even if the user never edits
        /// it.
        /// </summary>
        string _pincode = "000000"; public string PinCode { get { return _pincode; } set { SetProperty(ref _pincode, value); } }

        string _Remarks; public string Remarks { get { return _Remarks; } set { SetProperty(ref _Remarks, value); } }

        /// <summary>
        /// Display names of loanTypes, in the same order, so LoanIndex can be passed to
        /// loanTypes.ElementAt to recover the key.
        /// </summary>
        public List<string> _loanTypes = new List<string>(); public List<string> LoanTypesSource { get { return _loanTypes; } set { SetProperty(ref _loanTypes, value); } }

        string _title = "Enquiry Form"; public string Title { get { return _title; } set { SetProperty(ref _title, value); } }

        /// <summary>
        /// Sub-loan-type names from segmentModel; SegmentIndex points into this list, and
        /// NextClicked looks the id up by name.
        /// </summary>
        List<string> _loanSegments = new List<string>(); public List<string> Segements { get { return _loanSegments; } set { SetProperty(ref _loanSegments, value); } }


        int _ProductCategoryIndex = -1; public int ProductCategoryIndex { get { return _ProductCategoryIndex; } set { SetProperty(ref _ProductCategoryIndex, value); } }

        /// <summary>
        /// Holds every category at first (GetProductCategories), then only those of the selected
        /// loan type once LoanTypeChanged runs.
        /// </summary>
        List<string> _ProductCategories = new List<string>(); public List<string> ProductCategories { get { return _ProductCategories; } set { SetProperty(ref _ProductCategories, value); } }

        string _ComfortableEMI; public string ComfortableEMI { get { return _ComfortableEMI; } set { SetProperty(ref _ComfortableEMI, value); } }

        int _sourceTypeIndex = -1; public int SourceTypeIndex { get { return _sourceTypeIndex; } set { SetProperty(ref _sourceTypeIndex, value); } }

        DateTime _Followupdate = DateTime.Now;
        public DateTime Followupdate { get { return _Followupdate; } set { SetProperty(ref _Followupdate, value); } }

        int _leadStatusIndex = -1; public int LeadStatusIndex { get { return _leadStatusIndex; } set { SetProperty(ref _leadStatusIndex, value); } }

        int _EnquiryStatusIndex = -1; public int EnquiryStatusIndex { get { return _EnquiryStatusIndex; } set { SetProperty(ref _EnquiryStatusIndex, value); } }


        /// <summary>
        /// The segments currently offered. It is replaced by each server load and narrowed by
        /// LoanTypeChanged, so its order matches Segements.
        /// </summary>
        List<LoanSegmentVM> segmentModel = new List<LoanSegmentVM>();
        LeadBasicDetailsVM lstBasicDtls = new LeadBasicDetailsVM();
        /// <summary>
        /// Only enum values whose description is among the organization's product names.
        /// ProductIndex maps to a key through ElementAt, for example {1:"Business Loan", 3:"Gold
        /// Loan"} with index 1 gives key 3.
        /// </summary>
        public Dictionary<int, string> products = new Dictionary<int, string>();
        public Dictionary<int, string> loanTypes = new Dictionary<int, string>();
        /// <summary>
        /// Lead sources keyed by id, either from the server or from the LeadSource enum;
        /// SourceTypeIndex maps to a key through ElementAt.
        /// </summary>
        Dictionary<int, string> leadSources = new Dictionary<int, string>();
        Dictionary<int, string> leadStatus = new Dictionary<int, string>();
        Dictionary<int, string> dictenquiryStatus = new Dictionary<int, string>();
        /// <summary>
        /// The full category list from the server; NextClicked filters it by loan type again so
        /// that its indices line up with ProductCategories.
        /// </summary>
        List<ProductCategory> lstProductCategories = new List<ProductCategory>();
        ObservableCollection<Question> lstQuestions = new ObservableCollection<Question>();
        /// <summary>
        /// Only assigned when at least one product matched in the constructor; otherwise it stays
        /// null.
        /// </summary>
        public List<string> ProductTypes { get; set; }
        public List<string> Statuses { get; set; }

        public List<string> EnquiryStatuses { get; set; }

        /// <summary>
        /// Acts as a guard so that ProductTypeChanged and NextClicked do not start again while a
        /// call is still running.
        /// </summary>
        bool _isLoading; public bool IsLoading { get { return _isLoading; } set { SetProperty(ref _isLoading, value); } }

        ObservableCollection<string> _sourceTypes = new ObservableCollection<string>(); public ObservableCollection<string> SourceTypes { get { return _sourceTypes; } set { SetProperty(ref _sourceTypes, value); } }

        public ICommand ProductTypeChangedCommand { get; set; }
        public ICommand LoanTypeChangedCommand { get; set; }
        public INavigationService _navigationService { get; set; }
        public ICommand NextCommandClicked { get; set; }
        public ICommand TapLogoutCommand { get; set; }
        DateTime _maxDate = DateTime.Now; public DateTime MaxDate { get { return _maxDate; } set { SetProperty(ref _maxDate, value); } }
        /// <summary>
        /// The getter writes today's date into the backing field on every read, so whatever value
        /// was set is replaced when it is read.
        /// </summary>
        DateTime _Mindate; public DateTime Mindate { get { return _Mindate = DateTime.Today; } set { SetProperty(ref _Mindate, value); } }
        #endregion

        #region Constructor
        /// <summary>
        /// Sets up the commands and the static picker lists, then fires the async loaders. These
        /// are async void and run side by side, so none of their results can be relied on when the
        /// constructor returns.
        /// </summary>
        public EnquiryPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            LoanTypeChangedCommand = new Command(LoanTypeChanged);
            NextCommandClicked = new Command(NextClicked);
            TapLogoutCommand = new Command(LogoutClicked);
            var productstype = new List<string>();
            // Reads the logged-in organization's products from AppConstants.loginModel, which must
            // already be filled in when this view model is built.
            productstype = AppConstants.loginModel.OrganizationProducts.Select(a => a.ProductName).ToList();

            foreach (var enumValue in Enum.GetValues(typeof(LoanTypes)))
            {
                // Matching is done on the enum description text, so a product counts only when its
                // name equals that description exactly.
                if (productstype.Contains(AppConstants.GetEnumDescription((Enum)enumValue).ToString()))
                {
                    products.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
                }
            }
            if (products.Count > 0)
            {
                ProductTypes = products.Select(a => a.Value).ToList();
            }

            foreach (var enumValue in Enum.GetValues(typeof(LeadConditionStatus)))
            {
                leadStatus.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            Statuses = leadStatus.Select(a => a.Value).ToList();
            foreach (var enumValue in Enum.GetValues(typeof(EnquiriesStatus)))
            {
                dictenquiryStatus.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
            }
            EnquiryStatuses = dictenquiryStatus.Select(a => a.Value).ToList();
            // These three calls are not awaited; each one sets its bindable properties later, when
            // its server response arrives.
            GetProductCategories();
            GetVendorsLeadSource();
            ProductTypeChanged();
        }

        /// <summary>
        /// Narrows the segments and product categories to the selected loan type. LoanIndex is
        /// turned into a loan-type key through loanTypes.ElementAt.
        /// </summary>
        private void LoanTypeChanged()
        {
            try
            {
                // -1 means the picker was cleared or not yet chosen, and ElementAt(-1) would
                // throw.
                if (LoanIndex == -1) { return; }
                // Filters lstBasicDtls.lstSegments, the last full list loaded, rather than
                // segmentModel, so picking loan types one after another does not keep narrowing an
                // already filtered list.
                segmentModel = lstBasicDtls.lstSegments.Where(x => x.LoanStateId == loanTypes.ElementAt(LoanIndex).Key).ToList();
                ProductCategories = lstProductCategories.Where(i => (int)i.LoanType == loanTypes.ElementAt(LoanIndex).Key).Select(a => a.Productcategory).ToList();
                Segements = segmentModel.Select(a => a.SubLoanType).ToList();
                // When the loan type has exactly one segment it is selected for the user;
                // otherwise the selection is reset so that an index from an earlier loan type is
                // not kept.
                if (Segements != null && Segements.Count() == 1)
                {
                    SegmentIndex = 0;
                }
                else
                {
                    SegmentIndex = -1;
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attr = new Dictionary<string, string>
                    {
                        { "EnquiryPageViewModel", "GetLoanSegmentForLoanType" },
                    };
                Crashes.TrackError(ex, attr);
            }
        }
        #endregion

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Fills the form from an "EnquiryViewData" parameter. If any step throws, the empty catch
        /// ends the fill, and the fields after it keep their defaults.
        /// </summary>
        public async void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                if (parameters.ContainsKey("EnquiryViewData"))
                {
                    enquiryQns = parameters["EnquiryViewData"] as EnquiryQuestions;
                    try
                    {
                        if (enquiryQns != null && enquiryQns.objEnquiry != null)
                        {
                            UserName = enquiryQns.objEnquiry.Name != null ? enquiryQns.objEnquiry.Name : string.Empty;
                            MobileNumber = enquiryQns.objEnquiry.Mobile.ToString();
                            // IndexOf returns -1 when the enquiry's product type is not among the
                            // organization's products, which leaves the picker unselected.
                            ProductIndex = products.Keys.ToList().IndexOf(enquiryQns.objEnquiry.ProductTypeId);
                            // Awaited so that segmentModel and loanTypes are refreshed before the
                            // segment index is worked out below.
                            await GetLoanTypesandSegments();
                            // The one-second wait gives other pending updates, such as the picker
                            // lists filling in, time to settle before the indices are set.
                            await Task.Delay(1000);
                            // FirstOrDefault gives null when no segment matches, and IndexOf(null)
                            // then returns -1.
                            SegmentIndex = segmentModel.IndexOf(segmentModel.Where(a => a.LoanSegmentId == enquiryQns.objEnquiry.LoanSegmentId).FirstOrDefault());
                            // Maps the category id to its name and then finds that name in
                            // ProductCategories. Value throws if the enquiry has no category id,
                            // which stops the rest of the fill.
                            ProductCategoryIndex = ProductCategories.IndexOf(lstProductCategories.Where(a => a.ProductCategoryId == enquiryQns.objEnquiry.ProductCategoryId.Value).Select(x => x.Productcategory).FirstOrDefault());
                            LoanAmt = enquiryQns.objEnquiry.LoanAmount.ToString();
                            ComfortableEMI = enquiryQns.objEnquiry.ComfortableEMI.ToString();
                            // Lead sources load in the background, so this index is -1 if
                            // leadSources has not been filled yet.
                            SourceTypeIndex = leadSources.Keys.ToList().IndexOf((int)enquiryQns.objEnquiry.LeadSource);
                            LeadStatusIndex = leadStatus.Keys.ToList().IndexOf((int)enquiryQns.objEnquiry.LeadType);
                            Followupdate = enquiryQns.objEnquiry.FollowupDate.Value;
                            PinCode = enquiryQns.objEnquiry.PINCode;
                            EnquiryId = enquiryQns.objEnquiry.EnquiryId;
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }
        #region Private Methods
        /// <summary>
        /// Loads loan types and segments for the business-loan product, whatever ProductIndex
        /// holds, and fills the loan-type picker. IsLoading is cleared after the catch, so it is
        /// reset even when the call fails.
        /// </summary>
        private async void ProductTypeChanged()
        {
            if (!IsLoading)
            {
                try
                {
                    IsLoading = true;
                    // A null response leaves the earlier lists as they were.
                    string strOutput = await CRMCalls.GetLoanTypesByProduct((int)LoanTypes.BusinessLoan);
                    if (strOutput != null)
                    {
                        JObject jobj = JObject.Parse(strOutput);
                        // The text is parsed as a JObject first, so a response that is not a JSON
                        // object fails here and goes to the catch.
                        lstBasicDtls = JsonConvert.DeserializeObject<LeadBasicDetailsVM>(jobj.ToString());
                        segmentModel = lstBasicDtls.lstSegments;
                        loanTypes = lstBasicDtls.lstLoanTypes;
                        LoanTypesSource = loanTypes.Select(a => a.Value).ToList();
                    }
                }
                catch (Exception ex)
                {
                    Dictionary<string, string> attr = new Dictionary<string, string>
                    {
                        { "EnquiryPageViewModel", "ProductTypeChanged" },
                    };
                    Crashes.TrackError(ex, attr);
                }
                IsLoading = false;
            }
        }
        /// <summary>
        /// Checks the fields in a fixed order and stops at the first failure with an alert; only
        /// when all checks pass does it build the enquiry and navigate.
        /// </summary>
        private async void NextClicked()
        {
            if (!IsLoading)
            {
                try
                {
                    if (string.IsNullOrEmpty(UserName) || UserName?.Length == 0)
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Please provide Customer Name", "Ok");
                        return;
                    }
                    else
                      if (string.IsNullOrEmpty(MobileNumber) || MobileNumber?.Length == 0 || MobileNumber.StartsWith("0"))
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Please provide Contact Number", "Ok");
                        return;
                    }
                    else if (ProductIndex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Please select Product Type", "Ok");
                        return;
                    }
                    else if (LoanIndex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Please select Loan Type", "Ok");
                        return;
                    }
                    else if (SegmentIndex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Please select Business Segment", "Ok");
                        return;
                    }
                    else if (ProductCategoryIndex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Please select Product Category", "Ok");
                        return;
                    }
                    else if (string.IsNullOrEmpty(LoanAmt))
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Please provide Loan Amount", "Ok");
                        return;
                    }
                    else if (double.Parse(LoanAmt) <= 0)
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Please provide Valid Loan Amount", "Ok");
                        return;
                    }
                    else if (string.IsNullOrEmpty(ComfortableEMI))
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Please provide ComfortableEMI", "Ok");
                        return;
                    }
                    else if (double.Parse(ComfortableEMI) <= 0)
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Please provide Valid ComfortableEMI", "Ok");
                        return;
                    }
                    else if (SourceTypeIndex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Please select Lead Source", "Ok");
                        return;
                    }
                    else if (LeadStatusIndex == -1)
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Please select Lead type", "Ok");
                        return;
                    }
                    IsLoading = true;
                    // Finds the segment by its display name, so when two segments share a name the
                    // first one wins.
                    var segmentId = segmentModel.Where(i => i.SubLoanType == Segements[SegmentIndex].ToString()).FirstOrDefault().LoanSegmentId;

                    //for checking ecquiry setting is created with selected producttype and loantype

                    var strEnqSetting = await CRMCalls.GetEnquirySettings(products.ElementAt(ProductIndex).Key, loanTypes.ElementAt(LoanIndex).Key, segmentId, AppConstants.loginModel.orgId);

                    // Filtered with the same loan-type rule LoanTypeChanged used for
                    // ProductCategories, so ProductCategoryIndex points to the same entry in both
                    // lists.
                    var filteredProductCategories = lstProductCategories.Where(i => (int)i.LoanType == loanTypes.ElementAt(LoanIndex).Key).ToList<ProductCategory>();

                    // for condition checking enquiry setting is available for selected type
                    if (strEnqSetting != null)
                    {
                        Enquiries enquiryInput = new Enquiries
                        {
                            ProductTypeId = products.ElementAt(ProductIndex).Key,
                            Remarks = Remarks,
                            LoanTypeId = loanTypes.ElementAt(LoanIndex).Key,
                            LoanSegmentId = segmentId,
                            ProductCategoryId = filteredProductCategories[ProductCategoryIndex].ProductCategoryId,
                            Name = UserName,
                            LastName = LastName,
                            Mobile = Convert.ToInt64(MobileNumber),
                            LoanAmount = float.Parse(LoanAmt),
                            ComfortableEMI = float.Parse(ComfortableEMI),
                            LeadSource = (LeadSource)leadSources.ElementAt(SourceTypeIndex).Key,
                            LeadType = (LeadConditionStatus)leadStatus.ElementAt(LeadStatusIndex).Key,
                            FollowupDate = Followupdate,
                            PINCode = PinCode,
                            OrganizationId = AppConstants.loginModel.orgId,
                            EnquiryId = EnquiryId
                        };

                        NavigationParameters navPara = new NavigationParameters();
                        navPara.Add("Enquiries", enquiryInput);

                        // Only the first setting in the returned array is used; an empty array
                        // gives null, which leads to the branch that navigates without questions.
                        var enquiryid = JsonConvert.DeserializeObject<List<Enquirysetting>>(strEnqSetting).FirstOrDefault();

                        enquiryData = enquiryid;
                        if (enquiryData != null)
                        {
                            // To get Questions
                            var strOutput = await CRMCalls.GetAllQuestionsByQuestionsetID(enquiryData.QuestionSetId);

                            if (strOutput != null)
                            {
                                //To lets display  all Enquiries questions
                                lstQuestions = new ObservableCollection<Question>(JsonConvert.DeserializeObject<ObservableCollection<Question>>(strOutput));

                                //for seperate all questions by their sections
                                List<List<Question>> lstSections = lstQuestions.GroupBy(i => i.SectionName).Select(j => j.ToList()).ToList();

                                // The organization and setting ids are taken from the matched
                                // enquiry setting and overwrite the values set in the initializer
                                // before navigation.
                                enquiryInput.OrganizationId = enquiryData.OrganizationId;
                                enquiryInput.EnquirySettingId = enquiryData.EnquirySettingId;

                                navPara.Add("EnquiryQuestions", lstSections);
                                navPara.Add("QuestionSetId", enquiryData.QuestionSetId);

                                await _navigationService.NavigateAsync("QuestionSetPage", navPara);

                            }
                            else
                            {
                                // When no questions come back, the page still opens, but only the
                                // "Enquiries" parameter is passed.
                                await _navigationService.NavigateAsync("QuestionSetPage", navPara);
                            }
                        }
                        //no Ecq Setting , so redirected to Question set page directly
                        else
                        {
                            await _navigationService.NavigateAsync("QuestionSetPage", navPara);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Dictionary<string, string> attr = new Dictionary<string, string>
                    {
                        { "EnquiryPageViewModel", "GetAllQuestionsByQuestionsetID||GetEnquirySettings" },
                    };
                    Crashes.TrackError(ex, attr);
                }
                IsLoading = false;
            }
        }
        /// <summary>
        /// Asks for confirmation and then navigates to the login page with an absolute URI, which
        /// replaces the whole navigation stack.
        /// </summary>
        private async void LogoutClicked()
        {
            var status = await ((Application)App.Current).MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
            if (status)
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }

        /// <summary>
        /// Loads the organization's product categories and shows all of them until a loan type is
        /// chosen. An empty or null response leaves the lists unchanged.
        /// </summary>
        private async void GetProductCategories()
        {
            try
            {
                var strOutput = await CRMCalls.GetProductCategoryByOrgId();
                if (!string.IsNullOrEmpty(strOutput))
                {
                    // The response must be a JSON array; any other shape throws and is logged by
                    // the catch.
                    JArray jArray = JArray.Parse(strOutput);
                    lstProductCategories = JsonConvert.DeserializeObject<List<ProductCategory>>(jArray.ToString());
                    if (lstProductCategories != null && lstProductCategories.Count > 0)
                    {
                        ProductCategories = lstProductCategories.Select(a => a.Productcategory).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attr = new Dictionary<string, string>
                {
                    { "EnquiryPageViewModel", "GetLoanSubsegments" },
                };
                Crashes.TrackError(ex, attr);
            }

        }

        /// <summary>
        /// Loads lead sources from the server; if none come back, it builds the list from the
        /// LeadSource enum instead and trims it by product. A failure is swallowed, and SourceTypes
        /// then stays empty.
        /// </summary>
        private async void GetVendorsLeadSource()
        {
            try
            {
                var strOutput = await CRMCalls.GetVendorsLeadSource();
                JObject jObject = JObject.Parse(strOutput);
                // The JSON object's property names become the integer keys of the dictionary.
                leadSources = JsonConvert.DeserializeObject<Dictionary<int, string>>(jObject.ToString());
                SourceTypes = new ObservableCollection<string>(leadSources.Select(a => a.Value));
                // The fallback runs only when the server returned an empty object, so leadSources
                // is empty and the Adds below cannot hit duplicate keys.
                if (SourceTypes.Count == 0)
                {
                    List<string> productstype = new List<string>();
                    productstype = AppConstants.loginModel.OrganizationProducts.Select(a => a.ProductName).ToList();
                    foreach (var enumValue in Enum.GetValues(typeof(LeadSource)))
                    {
                        leadSources.Add((int)enumValue, AppConstants.GetEnumDescription((Enum)enumValue).ToString());
                    }
                    // The entry with key 10 is dropped when the organization's products do not
                    // include the gold-loan description.
                    if (!productstype.Contains(AppConstants.GetEnumDescription((Enum)LoanTypes.GoldLoan).ToString()))
                    {
                        leadSources.Remove(10);
                    }
                    // The entry with key 6 is dropped when no product is named "BSP".
                    if (!productstype.Contains("BSP"))
                    {
                        leadSources.Remove(6);
                    }
                    SourceTypes = new ObservableCollection<string>(leadSources.Select(a => a.Value));
                    // Runs the business-loan filter on the fallback list only, which makes the
                    // previous assignment short-lived.
                    GetLeadSourceByBusiness();
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads segments for the given product, rebuilds the segment picker, and selects the
        /// enquiry's own segment when its id is not -1. It reads enquiryQns, so that must already
        /// be set.
        /// </summary>
        private async void GetLoanSegments(int productid)
        {
            try
            {
                string strOutput = await CRMCalls.GetLoanTypesByProduct(productid);
                if (strOutput != null)
                {
                    JObject jobj = JObject.Parse(strOutput);
                    lstBasicDtls = JsonConvert.DeserializeObject<LeadBasicDetailsVM>(jobj.ToString());
                    segmentModel = lstBasicDtls.lstSegments;
                    Segements = segmentModel.Select(a => a.SubLoanType).ToList();
                    if (enquiryQns.objEnquiry.LoanSegmentId != -1)
                    {
                        SegmentIndex = segmentModel.IndexOf(segmentModel.Where(a => a.LoanSegmentId == enquiryQns.objEnquiry.LoanSegmentId).FirstOrDefault());
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Does the same load as ProductTypeChanged but returns a Task and does not check
        /// IsLoading, so OnNavigatingTo can await it even while a load is running.
        /// </summary>
        private async Task GetLoanTypesandSegments()
        {
            try
            {
                string strOutput = await CRMCalls.GetLoanTypesByProduct((int)LoanTypes.BusinessLoan);
                if (strOutput != null)
                {
                    JObject jobj = JObject.Parse(strOutput);
                    lstBasicDtls = JsonConvert.DeserializeObject<LeadBasicDetailsVM>(jobj.ToString());
                    segmentModel = lstBasicDtls.lstSegments;
                    loanTypes = lstBasicDtls.lstLoanTypes;
                    LoanTypesSource = loanTypes.Select(a => a.Value).ToList();
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attr = new Dictionary<string, string>
                {
                    { "EnquiryPageViewModel", "GetLoanTypesandSegments" },
                };
                Crashes.TrackError(ex, attr);
            }
        }
        /// <summary>
        /// When the product list contains "Business Loan", it removes eight sources from
        /// leadSources, then rebuilds SourceTypes from what is left. Remove on a key that is not
        /// present does nothing.
        /// </summary>
        private void GetLeadSourceByBusiness()
        {
            try
            {
                // ProductTypes is null when no product matched in the constructor, so this throws,
                // and the catch logs it without rebuilding SourceTypes.
                if (ProductTypes.Contains("Business Loan"))
                {
                    leadSources.Remove((int)LeadSource.BSP);
                    leadSources.Remove((int)LeadSource.Branch);
                    leadSources.Remove((int)LeadSource.Hardware);
                    leadSources.Remove((int)LeadSource.Website);
                    leadSources.Remove((int)LeadSource.EmailId);
                    leadSources.Remove((int)LeadSource.WhatsApp);
                    leadSources.Remove((int)LeadSource.CampMeetup);
                    leadSources.Remove((int)LeadSource.Others);
                }
                SourceTypes = new ObservableCollection<string>(leadSources.Select(a => a.Value));
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attr = new Dictionary<string, string>
                {
                    { "EnquiryPageViewModel", "GetLeadSourceByBusiness" },
                };
                Crashes.TrackError(ex, attr);
            }
        }
        #endregion

    }
}
