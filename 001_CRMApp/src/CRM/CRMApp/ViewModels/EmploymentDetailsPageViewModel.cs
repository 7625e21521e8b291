/*
 * Collects a lead's employment and income details on one step of a contact-creation flow, then
 * hands them to the contact-details page. OnNavigatingTo reads the navigation parameters and may
 * prefill the bindable properties through PopulateData. EmployeeTypeChanged then decides which
 * group of fields is visible and clears the fields of the other groups. ContactDetailsPage copies
 * the bindable values back into the shared CustomerModal, mirrors them into
 * AppConstants.customerData, and forwards every context parameter to the next page. Two flags,
 * Ismodel and IsLeave, keep a type-change event that follows prefilling or returning from the next
 * page from wiping the values.
 */
using Prism;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.Windows.Input;
using CRMApp.UtilityComponents;
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using Microsoft.AppCenter.Crashes;

namespace CRMApp.ViewModels
{
    public class EmploymentDetailsPageViewModel : BindableBase, INavigationAware
    {
        INavigationService _navigationService { get; set; }
        /// <summary>
        /// An index of -1 means nothing is picked in the picker. Any other value is a position in
        /// EmploymentTypes, not an enum value.
        /// </summary>
        int LeadId, _empTypeIndex = -1;
        /// <summary>
        /// Received and forwarded as a string, with no parsing on this page.
        /// </summary>
        string LoanSegmentIndex;

        int ProductTypeId;
        string SelectedLoanType = string.Empty;
        /// <summary>
        /// Stays at -1 unless a LeadStatus parameter arrives; it is forwarded either way.
        /// </summary>
        private int LeadStatusId = -1;
        private bool isfromenquiry;
        private Enquiries enquirydetails;
        public int EmpTypeIndex { get => _empTypeIndex; set => SetProperty(ref _empTypeIndex, value); }
        public List<string> EmploymentTypes { get; set; }
        /// <summary>
        /// Maps each EmploymentType enum value to its description. Its enumeration order must match
        /// EmploymentTypes so that ElementAt(EmpTypeIndex) finds the picked entry.
        /// </summary>
        Dictionary<int, string> employments = new Dictionary<int, string>();

        private float _monthlyIncome;
        public float MonthlyIncome
        {
            get
            {
                return _monthlyIncome;
            }
            set { SetProperty(ref _monthlyIncome, value); }
        }

        private DateTime _maxDate = DateTime.Now;
        public DateTime MaxDate
        {
            get
            {
                return _maxDate;
            }
            set { SetProperty(ref _maxDate, value); }
        }
        private float _otherMonthlyIncome;
        public float OtherMonthlyIncome
        {
            get
            {
                return _otherMonthlyIncome;
            }
            set { SetProperty(ref _otherMonthlyIncome, value); }
        }

        private string _otherIncome;
        public string OtherIncome
        {
            get
            {
                return _otherIncome;
            }
            set { SetProperty(ref _otherIncome, value); }
        }
        private float _totalIncome;
        public float TotalIncome
        {
            get
            {
                return _totalIncome;
            }
            set { SetProperty(ref _totalIncome, value); }
        }

        private string _workDetails;
        public string WorkDetails
        {
            get
            {
                return _workDetails;
            }
            set { SetProperty(ref _workDetails, value); }
        }

        /// <summary>
        /// Nullable so that PopulateData can clear it when the stored joining date is missing. It
        /// defaults to today's date otherwise.
        /// </summary>
        private DateTime? _dateOfJoing = DateTime.Now.Date;
        public DateTime? DateOfJoing
        {
            get
            {
                return _dateOfJoing;
            }
            set { SetProperty(ref _dateOfJoing, value); }
        }

        private string _currentEmployer;
        public string CurrentEmployer
        {
            get
            {
                return _currentEmployer;
            }
            set { SetProperty(ref _currentEmployer, value); }
        }

        private string _designation;
        public string Designation
        {
            get
            {
                return _designation;
            }
            set { SetProperty(ref _designation, value); }
        }
        private int _workExperience;
        public int WorkExperience
        {
            get
            {
                return _workExperience;
            }
            set { SetProperty(ref _workExperience, value); }
        }
        /// <summary>
        /// Either derived from the login's service period in OnNavigatingTo or restored from the
        /// stored salary-borrower record.
        /// </summary>
        private int _remainService;
        public int RemainService
        {
            get
            {
                return _remainService;
            }
            set { SetProperty(ref _remainService, value); }
        }
        private float _emiAmount;
        public float EMIAmount
        {
            get
            {
                return _emiAmount;
            }
            set { SetProperty(ref _emiAmount, value); }
        }
        private DateTime _startDate = DateTime.Now.Date;
        public DateTime StartDate
        {
            get
            {
                return _startDate;
            }
            set { SetProperty(ref _startDate, value); }
        }

        private float _profitITR;
        public float ProfitITR
        {
            get { return _profitITR; }
            set { SetProperty(ref _profitITR, value); }
        }

        private int _applicantTypeIndex = -1;
        public int ApplicantTypeIndex
        {
            get { return _applicantTypeIndex; }
            set { SetProperty(ref _applicantTypeIndex, value); }
        }
        private int _industryTypeIndex = -1;
        public int IndustryTypeIndex
        {
            get { return _industryTypeIndex; }
            set { SetProperty(ref _industryTypeIndex, value); }
        }
        private DateTime _professionalSDate = DateTime.Now.Date;
        public DateTime ProfessionalSDate
        {
            get { return _professionalSDate; }
            set { SetProperty(ref _professionalSDate, value); }
        }
        private int _professionalIndex = -1;
        public int ProfessionalIndex
        {
            get { return _professionalIndex; }
            set { SetProperty(ref _professionalIndex, value); }
        }
        private int _professionTypeIndex = -1;
        public int ProfessionTypeIndex
        {
            get { return _professionTypeIndex; }
            set { SetProperty(ref _professionTypeIndex, value); }
        }
        private float _depreciation;
        public float Depreciation
        {
            get { return _depreciation; }
            set { SetProperty(ref _depreciation, value); }
        }
        /// <summary>
        /// Holds the EMI for the non-salaried layouts. It is saved into the same
        /// TotalEMIAmountPerMonth field as EMIAmount, and IsSalaried decides which of the two is
        /// used.
        /// </summary>
        private float _proEMIAmount;
        public float ProEMIAmount
        {
            get
            {
                return _proEMIAmount;
            }
            set { SetProperty(ref _proEMIAmount, value); }
        }

        
        /// <summary>
        /// IsSalaried, IsSelfEmp and IsProfessional are set together by EmployeeTypeChanged, so at
        /// most one of them is true at a time.
        /// </summary>
        private bool _isSalaried=false;
        public bool IsSalaried
        {
            get
            {
                return _isSalaried;
            }
            set
            {
                SetProperty(ref _isSalaried, value);
            }
        }
        private bool _isSelfEmp = false;
        public bool IsSelfEmp
        {
            get
            {
                return _isSelfEmp;
            }
            set
            {
                SetProperty(ref _isSelfEmp, value);
            }
        }
        private bool _isProfessional = false;
        public bool IsProfessional
        {
            get
            {
                return _isProfessional;
            }
            set
            {
                SetProperty(ref _isProfessional, value);
            }
        }
        public List<string> ApplicantTypes { get; set; }
        public List<string> IndustryTypes { get; set; }
        public List<string> ProfessionTypes { get; set; }
        /// <summary>
        /// These three maps pair enum values with descriptions in the same order as the matching
        /// public lists, so a picker position can be turned back into its enum key with ElementAt.
        /// </summary>
        Dictionary<int, string> applicantTypes = new Dictionary<int, string>();
        Dictionary<int, string> industryTypes = new Dictionary<int, string>();
        Dictionary<int, string> professionTypes = new Dictionary<int, string>();

        #region - Public Overrides -
        private string _title;
        public string Title
        {
            get
            {
                return _title;
            }
            set { SetProperty(ref _title, value); }
        }
        private bool _isLoading;
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set { SetProperty(ref _isLoading, value); }
        }
        #endregion
        /// <summary>
        /// Caption for the employment-type field. OnNavigatingTo appends an asterisk when the
        /// organisation's EmploymentType field is marked as required.
        /// </summary>
        private string _Employment = "Employment";
        public string Employment
        {
            get
            {
                return _Employment;
            }
            set { SetProperty(ref _Employment, value); }
        }

        #region Command
        public ICommand EmpTypeCommand { get; set; }
        public ICommand MonthlyIncomeUnfocus { get; set; }
        public ICommand NextContactCommand { get; set; }
        public ICommand TapLogoutCommand { get; set; }
        #endregion
        #region - Public Variables -
        /// <summary>
        /// editContact and _customerModel come from the IsContactEdit and ContactEditModel
        /// parameters and are passed on unchanged to the next page.
        /// </summary>
        bool editContact;
        CustomerModal _customerModel;
        private bool _stkEmpDetails;
        #endregion
        /// <summary>
        /// Becomes true the first time an employment type is picked and never goes back to false on
        /// this page.
        /// </summary>
        public bool stkEmpDetails
        {
            get
            {
                return _stkEmpDetails;
            }
            set { SetProperty(ref _stkEmpDetails, value); }
        }
        #region Constructor
        /// <summary>
        /// Creates an empty CustomerModal so that ContactDetailsPage has a target even when no
        /// CustomerModel parameter arrives. The constructor then wires the commands and builds the
        /// four enum-to-description maps that feed the pickers.
        /// </summary>
        public EmploymentDetailsPageViewModel(INavigationService navigationService)
        {
            model = new CustomerModal();
            Title = "Create Contact";
            _navigationService = navigationService;
            EmpTypeCommand = new Command(EmployeeTypeChanged);
            MonthlyIncomeUnfocus = new Command(MonthlyIncomeUnfocused);
            NextContactCommand = new Command(ContactDetailsPage);
            TapLogoutCommand = new Command(LogOut);
            // Entries are added in the order returned by Enum.GetValues. That order is what
            // EmpTypeIndex positions refer to.
            foreach (var item in Enum.GetValues(typeof(EmploymentType)))
            {
                employments.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());
            }
            EmploymentTypes = employments.Select(a => a.Value).ToList();

            foreach (var item in Enum.GetValues(typeof(ApplicantTypes)))
            {
                applicantTypes.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());
            }
            ApplicantTypes = applicantTypes.Select(a => a.Value).ToList();
            foreach (var item in Enum.GetValues(typeof(IndustryTypes)))
            {
                industryTypes.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());
            }
            IndustryTypes = industryTypes.Select(a => a.Value).ToList();
            foreach (var item in Enum.GetValues(typeof(ProfessionTypes)))
            {
                professionTypes.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());
            }
            ProfessionTypes = professionTypes.Select(a => a.Value).ToList();
        }
        /// <summary>
        /// Net income is the sum of both incomes minus the EMI. For example, 50000 + 8000 - 12000
        /// gives a TotalIncome of 46000.
        /// </summary>
        private void EmiAmountChanged()
        {
            TotalIncome = MonthlyIncome + OtherMonthlyIncome - EMIAmount;
        }
        #endregion
        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }
        /// <summary>
        /// Logs out only after the user confirms. Navigating to an absolute URI rebuilds the
        /// navigation stack with the login page as its root.
        /// </summary>
        private async void LogOut()
        {
            bool isClose = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
            if (isClose)
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }
        public void OnNavigatedTo(INavigationParameters parameters)
        {

        }
        public CustomerModal model;
        public AData scanData;
        bool Ismodel = false, IsLeave = false;
        Dictionary<int, string> lstValidations = new Dictionary<int, string>();
        /// <summary>
        /// The order of these steps matters. customerData is applied first, RemainService is then
        /// recomputed over it, and an edit model applied later through PopulateData overrides both.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                if (parameters.ContainsKey("CustomerModel"))
                {
                    // After this, model refers to the caller's instance, so edits made on this
                    // page are seen by whoever holds that reference.
                    model = parameters["CustomerModel"] as CustomerModal;
                    if (AppConstants.customerData != null)
                    {
                        // Tells EmployeeTypeChanged to keep the prefilled values on the first type
                        // change that PopulateData's EmpTypeIndex assignment causes.
                        Ismodel = true;
                        PopulateData(AppConstants.customerData);
                    }
                }
                if (parameters.ContainsKey("LeadId"))
                {
                    LeadId = (int)parameters["LeadId"];
                }
                if (parameters.ContainsKey("LoanSegmentIndex"))
                {
                    LoanSegmentIndex = parameters["LoanSegmentIndex"] as string;
                }
                if (parameters.ContainsKey("LeadStatus"))
                {
                    LeadStatusId = (int)parameters["LeadStatus"];
                }
                // A missing ServicePeriod counts as 0, which leaves RemainService unchanged. The
                // age is measured in calendar years only: with a service period of 60 and a year
                // difference of 35, RemainService becomes 25 whatever the birthday.
                int servicePeriodYears = AppConstants.loginModel.ServicePeriod.HasValue ? AppConstants.loginModel.ServicePeriod.Value : 0;
                if (servicePeriodYears > 0)
                {
                    RemainService = servicePeriodYears - (DateTime.Now.Year - model.DOB.Year);
                }

                if (parameters.ContainsKey("scanData"))
                {
                    scanData = parameters["scanData"] as AData;
                }

                if (parameters.ContainsKey("ProductTypeId"))
                {
                    // Parsed from the value's string form, so the value may arrive as an int or as
                    // a numeric string.
                    ProductTypeId = Int32.Parse(parameters["ProductTypeId"].ToString());
                }
                if (parameters.ContainsKey("LoanType"))
                {
                    SelectedLoanType = parameters["LoanType"].ToString();
                }

                // When the page is opened to edit a contact, PopulateData is fed from that contact
                // and overwrites any values taken from customerData.
                if (parameters.ContainsKey("IsContactEdit"))
                {
                    editContact = (bool)parameters["IsContactEdit"];
                    _customerModel =parameters["ContactEditModel"] as CustomerModal;
                    if (_customerModel != null)
                    {

                        PopulateData(_customerModel);
                    }
                }
                if (parameters.ContainsKey("IsFromEnquiry"))
                {
                    // Read through ToString and bool.Parse, so both a bool and the text "True" or
                    // "False" are accepted.
                    isfromenquiry = bool.Parse(parameters["IsFromEnquiry"].ToString());
                }
                if (parameters.ContainsKey("EnquiryDetails"))
                {
                    enquirydetails = parameters["EnquiryDetails"] as Enquiries;
                }
            }
            // If OrgUdf is null or has no EmploymentType entry, the null-conditional chain yields
            // null and the caption stays without an asterisk.
            if (AppConstants.OrgUdf?.Where(x => x.UDF.Name == "EmploymentType")?.FirstOrDefault()?.Required == enumRequired.True)
            {
                Employment = "Employment *";
            }
            // Checked outside the Count guard, and forwarded unchanged to the next page as
            // "Regex".
            if (parameters.ContainsKey("Regex"))
            {
                lstValidations = parameters["Regex"] as Dictionary<int, string>;
            }
        }
        /// <summary>
        /// Bound to the picker's change command. Index 0 shows the salaried fields, 1 the
        /// self-employed fields and 2 the professional fields; any other value hides all three
        /// groups. Each branch clears the fields of the groups it hides, unless the values were
        /// just prefilled.
        /// </summary>
        private void EmployeeTypeChanged()
        {
            try
            {
                if (EmpTypeIndex != -1)
                {
                    stkEmpDetails = true;
                }
                // IsLeave is set just before navigating forward. The change event that fires on
                // returning is used up here, and the user's entries survive it.
                if (EmpTypeIndex == -1 || IsLeave == true)
                {
                    IsLeave = false;
                    return;
                }
                if (EmpTypeIndex == 0)
                {
                    IsSalaried = true;
                    IsSelfEmp = false;
                    IsProfessional = false;
                    // Ismodel is true only on the first change after prefilling from customerData.
                    // That change keeps the loaded values and resets the flag, so later changes
                    // clear fields as usual.
                    if (Ismodel == false)
                    {
                        // Moving to salaried clears the self-employed and professional fields, so
                        // stale values from another type are not saved with this one.
                        StartDate = DateTime.Now;
                        ProfitITR = 0;
                        IndustryTypeIndex = -1;
                        ApplicantTypeIndex = -1;
                        ProfessionalSDate = DateTime.Now;
                        ProfessionalIndex = -1;
                        ProfessionTypeIndex = -1;
                        Depreciation = 0;
                        ProEMIAmount = 0;
                    }
                    else
                        Ismodel = false;
                }
                else if (EmpTypeIndex == 1)
                {
                    IsSalaried = false;
                    IsSelfEmp = true;
                    IsProfessional = false;
                    if (Ismodel == false)
                    {
                        // Moving to self-employed clears the professional and salaried fields
                        // while keeping StartDate, ProfitITR and the two self-employed indexes.
                        ProfessionalSDate = DateTime.Now;
                        ProfessionalIndex = -1;
                        ProfessionTypeIndex = -1;
                        Depreciation = 0;
                        ProEMIAmount = 0;
                        DateOfJoing = DateTime.Now;
                        CurrentEmployer = "";
                        Designation = "";
                        WorkExperience = 0;
                        RemainService = 0;
                        EMIAmount = 0;
                    }
                    else
                        Ismodel = false;
                }
                else if (EmpTypeIndex == 2)
                {
                    IsSalaried = false;
                    IsSelfEmp = false;
                    IsProfessional = true;
                    if (Ismodel == false)
                    {
                        // Moving to professional clears the salaried and self-employed fields
                        // while keeping the profession fields.
                        DateOfJoing = DateTime.Now;
                        CurrentEmployer = "";
                        Designation = "";
                        WorkExperience = 0;
                        RemainService = 0;
                        EMIAmount = 0;
                        StartDate = DateTime.Now;
                        ProfitITR = 0;
                        IndustryTypeIndex = -1;
                        ApplicantTypeIndex = -1;

                    }
                    else
                        Ismodel = false;
                }
                else
                {
                    // Any index beyond the three known groups hides every group and clears all
                    // type-specific fields.
                    IsSalaried = false;
                    IsSelfEmp = false;
                    IsProfessional = false;
                    if (Ismodel == false)
                    {
                        DateOfJoing = DateTime.Now;
                        CurrentEmployer = "";
                        Designation = "";
                        WorkExperience = 0;
                        RemainService = 0;
                        EMIAmount = 0;
                        StartDate = DateTime.Now;
                        ProfitITR = 0;
                        IndustryTypeIndex = -1;
                        ApplicantTypeIndex = -1;
                        ProfessionalSDate = DateTime.Now;
                        ProfessionalIndex = -1;
                        ProfessionTypeIndex = -1;
                        Depreciation = 0;
                        ProEMIAmount = 0;
                    }
                    else
                        Ismodel = false;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Recomputes net income when the monthly income field loses focus. For example, 40000 +
        /// 5000 - 10000 gives 35000.
        /// </summary>
        private void MonthlyIncomeUnfocused()
        {
            TotalIncome = MonthlyIncome + OtherMonthlyIncome;
            TotalIncome = TotalIncome - EMIAmount;
        }
        /// <summary>
        /// Unlike the other two totals, this one does not subtract EMIAmount.
        /// </summary>
        private void OtherMonthlyIncomeUnfocused()
        {
            TotalIncome = MonthlyIncome + OtherMonthlyIncome;
        }
        /// <summary>
        /// Validates the employment type, writes every field back into model and navigates to the
        /// contact-details page. IsLoading stops a second tap from starting a second navigation
        /// while one is in progress.
        /// </summary>
        private async void ContactDetailsPage()
        {
            try
            {
                if (!IsLoading)
                {
                    if (AppConstants.OrgUdf != null)
                    {
                        if (AppConstants.OrgUdf.Any(x => x.UDF.Name.Equals("EmploymentType", StringComparison.InvariantCulture)))
                        {
                            // The selection is required only when the Required value of the
                            // EmploymentType field casts to 0. In that case an unpicked type stops
                            // navigation with an alert before anything is written.
                            if ((int)AppConstants.OrgUdf.Where(x => x.UDF.Name.Equals("EmploymentType", StringComparison.InvariantCulture)).FirstOrDefault().Required == 0)
                            {
                                if (EmpTypeIndex == -1)
                                {
                                    await Application.Current.MainPage.DisplayAlert("", "Employment type is Mandatory", "Ok");
                                    return;
                                }
                            }
                        }
                    }
                    IsLoading = true;
                    // Turns the picker position back into its enum key through the map's order. A
                    // position of -1 is saved as null.
                    model.EmploymentType = EmpTypeIndex == -1 ? null : (int?)employments.ElementAt(EmpTypeIndex).Key;
                    model.objPLAssetDetail.MonthlyIncome = MonthlyIncome;
                    model.objPLAssetDetail.PLSalaryBorrower.JoiningDate = DateOfJoing;
                    model.objPLAssetDetail.PLSalaryBorrower.CurrentEmployer = CurrentEmployer;
                    model.objPLAssetDetail.PLSalaryBorrower.Designation = Designation;
                    model.objPLAssetDetail.PLSalaryBorrower.TotalWorkExperience = WorkExperience;
                    model.objPLAssetDetail.PLSalaryBorrower.NoOfYearsRemainService = RemainService;
                    // Salaried applicants save EMIAmount. Every other type saves ProEMIAmount into
                    // the same field.
                    model.objPLAssetDetail.PLSalaryBorrower.TotalEMIAmountPerMonth = IsSalaried == true ? EMIAmount : ProEMIAmount;
                    model.objPLAssetDetail.OtherIncome = OtherMonthlyIncome;
                    model.objPLAssetDetail.SourceOfOtherIncome = OtherIncome;
                    model.objPLAssetDetail.TotalIncome = TotalIncome;
                    model.Occupation = WorkDetails;
                    // Self-employed applicants save StartDate. Every other type saves
                    // ProfessionalSDate, even when no type is picked.
                    model.objPLAssetDetail.PLOrganizationBorrower.BusinessStartDate = IsSelfEmp ? StartDate : ProfessionalSDate;
                    // Self-employed applicants store their applicant type here. Every other type
                    // stores the profession-type key in ApplicantType, which is the field
                    // PopulateData reads back into ProfessionTypeIndex.
                    model.objPLAssetDetail.PLOrganizationBorrower.ApplicantType = IsSelfEmp == false ? (ProfessionTypeIndex == -1 ? (int?)null : professionTypes.ElementAt(ProfessionTypeIndex).Key) : (ApplicantTypeIndex == -1 ? (int?)null : applicantTypes.ElementAt(ApplicantTypeIndex).Key);
                    model.objPLAssetDetail.PLOrganizationBorrower.BusinessProfitITR = ProfitITR;
                    model.objPLAssetDetail.PLOrganizationBorrower.IndustryType = IndustryTypeIndex == -1 ? (int?)null : industryTypes.ElementAt(IndustryTypeIndex).Key;
                    model.objPLAssetDetail.PLOrganizationBorrower.ProfessionType = ProfessionTypeIndex == -1 ? (int?)null : professionTypes.ElementAt(ProfessionTypeIndex).Key;
                    model.objPLAssetDetail.PLOrganizationBorrower.Depreciation = Depreciation;

                    var navigationParams = new NavigationParameters();
                    navigationParams.Add("CustomerModel", model);
                    navigationParams.Add("LeadId", LeadId);
                    navigationParams.Add("scanData", scanData);
                    navigationParams.Add("IsContactEdit", editContact);
                    navigationParams.Add("ContactEditModel", _customerModel);
                    navigationParams.Add("ProductTypeId", ProductTypeId);
                    navigationParams.Add("LoanSegmentIndex", LoanSegmentIndex);
                    navigationParams.Add("LoanType", SelectedLoanType);
                    navigationParams.Add("LeadStatus", LeadStatusId);
                    // The enquiry parameters are added only when the page was opened from an
                    // enquiry.
                    if (isfromenquiry == true)
                    {
                        navigationParams.Add("IsFromEnquiry", isfromenquiry);
                        navigationParams.Add("EnquiryDetails", enquirydetails); 
                    }
                    // Keeps the shared customerData in line with model, so a later visit that
                    // prefills from customerData shows these values.
                    if (AppConstants.customerData != null)
                    {
                        AppConstants.customerData.EmploymentType = model.EmploymentType;
                        AppConstants.customerData.Occupation = WorkDetails;
                        AppConstants.customerData.objPLAssetDetail = model.objPLAssetDetail;
                        AppConstants.customerData.objPLAssetDetail.PLOrganizationBorrower = model.objPLAssetDetail.PLOrganizationBorrower;
                    }
                    // Set before navigating so that the change event raised when the user comes
                    // back is ignored by EmployeeTypeChanged.
                    IsLeave = true;
                    navigationParams.Add("Regex", lstValidations);
                    // IsLoading is cleared only after the navigation task completes. If the
                    // navigation throws, the catch block clears it instead.
                    await _navigationService.NavigateAsync(nameof(Views.DetailViewContact.ContactDetailsPage), navigationParams);
                    IsLoading = false;
                }
            }
            catch (Exception) {IsLoading = false;}
        }

        /// <summary>
        /// Copies a stored customer into the bindable properties. EmpTypeIndex is set first because
        /// it decides which EMI and start-date fields the stored values go to. Any exception is
        /// swallowed, so properties set before the failure keep their new values.
        /// </summary>
        void PopulateData(CustomerModal _customerModel)
        {
            try
            {
                // Sets the picker position directly from the stored enum value, with -1 when no
                // type is stored.
                EmpTypeIndex = _customerModel.EmploymentType.HasValue ? _customerModel.EmploymentType.Value : -1;
                WorkDetails = _customerModel.Occupation != null ? _customerModel.Occupation : string.Empty;

                MonthlyIncome = _customerModel.objPLAssetDetail.MonthlyIncome;
                // The int cast drops any fraction, so a stored 1234.75 shows as 1234. ProfitITR
                // and Depreciation are truncated the same way below.
                OtherMonthlyIncome = _customerModel.objPLAssetDetail.OtherIncome.HasValue ? (int)_customerModel.objPLAssetDetail.OtherIncome.Value : 0;
                OtherIncome = _customerModel.objPLAssetDetail.SourceOfOtherIncome;
                TotalIncome = _customerModel.objPLAssetDetail.TotalIncome;

                if (_customerModel.objPLAssetDetail.PLSalaryBorrower != null)
                {
                    // A missing joining date sets DateOfJoing to null instead of keeping the
                    // default of today.
                    DateOfJoing = _customerModel.objPLAssetDetail.PLSalaryBorrower.JoiningDate.HasValue ? _customerModel.objPLAssetDetail.PLSalaryBorrower.JoiningDate : null;
                    CurrentEmployer = _customerModel.objPLAssetDetail.PLSalaryBorrower.CurrentEmployer;
                    Designation = _customerModel.objPLAssetDetail.PLSalaryBorrower.Designation;
                    WorkExperience = _customerModel.objPLAssetDetail.PLSalaryBorrower.TotalWorkExperience.HasValue ? _customerModel.objPLAssetDetail.PLSalaryBorrower.TotalWorkExperience.Value : 0;
                    RemainService = _customerModel.objPLAssetDetail.PLSalaryBorrower.NoOfYearsRemainService.HasValue ? _customerModel.objPLAssetDetail.PLSalaryBorrower.NoOfYearsRemainService.Value : 0;
                    // The EMI goes to EMIAmount for salaried records. Any other type receives it
                    // in ProEMIAmount, which mirrors the choice made when saving.
                    if (IsSalaried == true || EmpTypeIndex == 0)
                        EMIAmount = _customerModel.objPLAssetDetail.PLSalaryBorrower.TotalEMIAmountPerMonth;
                    else
                        ProEMIAmount = _customerModel.objPLAssetDetail.PLSalaryBorrower.TotalEMIAmountPerMonth;
                }
                if (_customerModel.objPLAssetDetail.PLOrganizationBorrower != null)
                {
                    // Self-employed records load the shared start date and ApplicantType into
                    // their own fields. Other records load them into the professional fields.
                    if (IsSelfEmp == true || EmpTypeIndex == 1)
                    {
                        StartDate = _customerModel.objPLAssetDetail.PLOrganizationBorrower.BusinessStartDate.HasValue ? _customerModel.objPLAssetDetail.PLOrganizationBorrower.BusinessStartDate.Value : DateTime.Now;
                        ApplicantTypeIndex = _customerModel.objPLAssetDetail.PLOrganizationBorrower.ApplicantType.HasValue ? _customerModel.objPLAssetDetail.PLOrganizationBorrower.ApplicantType.Value : -1;
                    }
                    else
                    {
                        ProfessionalSDate = _customerModel.objPLAssetDetail.PLOrganizationBorrower.BusinessStartDate.HasValue ? _customerModel.objPLAssetDetail.PLOrganizationBorrower.BusinessStartDate.Value : DateTime.Now;
                        ProfessionTypeIndex = _customerModel.objPLAssetDetail.PLOrganizationBorrower.ApplicantType.HasValue ? _customerModel.objPLAssetDetail.PLOrganizationBorrower.ApplicantType.Value : -1;
                    }
                    ProfitITR = _customerModel.objPLAssetDetail.PLOrganizationBorrower.BusinessProfitITR.HasValue ? (int)_customerModel.objPLAssetDetail.PLOrganizationBorrower.BusinessProfitITR.Value : 0;
                    IndustryTypeIndex = _customerModel.objPLAssetDetail.PLOrganizationBorrower.IndustryType.HasValue ? _customerModel.objPLAssetDetail.PLOrganizationBorrower.IndustryType.Value : -1;
                    // This assignment runs after the branch above, so for non-self-employed
                    // records the stored ProfessionType replaces the index just taken from
                    // ApplicantType.
                    ProfessionTypeIndex = _customerModel.objPLAssetDetail.PLOrganizationBorrower.ProfessionType.HasValue ? _customerModel.objPLAssetDetail.PLOrganizationBorrower.ProfessionType.Value : -1;
                    Depreciation = _customerModel.objPLAssetDetail.PLOrganizationBorrower.Depreciation.HasValue ? (int)_customerModel.objPLAssetDetail.PLOrganizationBorrower.Depreciation.Value : 0;
                }
            }
            catch (Exception) { }
        }
    }
}
