/*
 * Backs a livestock income assessment form that gathers cattle rows, additional-income rows and
 * loan rows in observable lists, along with asset, saving and expense figures held as text, and
 * posts all of it as one JSON payload. Each row kind follows the same cycle. A Show command clears
 * the form fields and opens an overlay. A Save command validates the fields, converts the text to
 * integers and appends a row with a fresh GUID. An edit command copies a row back into the fields,
 * and an Update command finds that row by its GUID and writes the fields back. Picker positions
 * map to enum values by adding one. OnNavigatingTo has to run first, since it supplies the task
 * and entity IDs and any saved data that SaveLiveStockPageClicked later sends to the server.
 */
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using CRMApp.Views;
using Microcharts;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.Mvvm;
using Prism.Navigation;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    /// <summary>
    /// Prism view model for the page. Through INavigationAware, Prism passes the navigation
    /// parameters to OnNavigatingTo; the other two navigation callbacks are empty. Every bindable
    /// property goes through SetProperty, which raises PropertyChanged only when the new value
    /// differs from the stored one.
    /// </summary>
    public class IncomeAssessmentPageViewModel : BindableBase, INavigationAware
    {

        #region Cattle details   

        /// <summary>
        /// Picker items built in the constructor from the descriptions of enumIsDesiCowCalculated;
        /// SoldMilkIndex is the selected position in this list.
        /// </summary>
        private List<string> _LstSoldMilk = new List<string>();
        public List<string> LstSoldMilk 
        {
            get { return _LstSoldMilk; }
            set { SetProperty(ref _LstSoldMilk, value); }
        }

        /// <summary>
        /// Starts at 1, and the code branches on 0 versus any other value. On save it becomes the
        /// enum by adding one (index 0 gives value 1). On load, OnNavigatingTo subtracts one from
        /// the saved value. Because the constructor reads it while it still holds 1, the "Mixed"
        /// entry is dropped from the initial cattle picker.
        /// </summary>
        private int _SoldMilkIndex = 1;
        public int SoldMilkIndex
        {
            get { return _SoldMilkIndex; }
            set { SetProperty(ref _SoldMilkIndex, value); }
        }

        /// <summary>
        /// The numeric cattle inputs are bound as strings and converted with Convert.ToInt32 only
        /// when a row is saved or updated. Null means "not entered": the Show and Back commands
        /// reset these fields to null, and SaveCattleDetailsClicked tests for null rather than for
        /// empty text.
        /// </summary>
        private string _lactatingCount;
        public string LactatingCount
        {
            get { return _lactatingCount; }
            set { SetProperty(ref _lactatingCount, value); }
        }

        /// <summary>
        /// Shared overlay flag for all three sub-forms (cattle, additional income, liabilities).
        /// Every Show and edit command sets it, and every Save, Update and Back command clears it.
        /// </summary>
        private bool _IsCattleDetailspageVisible;
        public bool IsCattleDetailspageVisible
        {
            get { return _IsCattleDetailspageVisible; }
            set { SetProperty(ref _IsCattleDetailspageVisible, value); }
        }

        /// <summary>
        /// Paired with IsUpdate. A Show command makes Save visible and sets IsUpdate to false. An
        /// edit command does the reverse, so the view offers either "add new row" or "update
        /// selected row".
        /// </summary>
        private bool _IsSavebtnVisible;
        public bool IsSavebtnVisible
        {
            get { return _IsSavebtnVisible; }
            set { SetProperty(ref _IsSavebtnVisible, value); }
        }

        private string _dryCount;
        public string DryCount
        {
            get { return _dryCount; }
            set { SetProperty(ref _dryCount, value); }
        }

        private string _cost;
        public string Cost
        {
            get { return _cost; }
            set { SetProperty(ref _cost, value); }
        }
   
        private string _milkProdPerDay;
        public string MilkProdPerDay
        {
            get { return _milkProdPerDay; }
            set { SetProperty(ref _milkProdPerDay, value); }
        }

        private string _milkUsedInLit;
        public string MilkUsedInLit
        {
            get { return _milkUsedInLit; }
            set { SetProperty(ref _milkUsedInLit, value); }
        }

        /// <summary>
        /// Required only when CattleTypeIndex is 3. In that case the per-head counts are not
        /// required and this daily total is checked instead.
        /// </summary>
        private string _totalProductionMixed;
        public string TotalProductionMixed
        {
            get { return _totalProductionMixed; }
            set { SetProperty(ref _totalProductionMixed, value); }
        }

        /// <summary>
        /// Busy flag. It stops SaveLiveStockPageClicked from running twice at once, and
        /// ShowCattleTypeClicked refuses to open the form while it is set. LiveStockDisplayError
        /// and the catch blocks reset it.
        /// </summary>
        private bool _IsLoading;
        public bool IsLoading
        {
            get { return _IsLoading; }
            set { SetProperty(ref _IsLoading, value); }
        }

        /// <summary>
        /// Background for the overlay. Each Show command, and the liability edit command, sets it
        /// to black at 50 percent opacity.
        /// </summary>
        private Color _CattleDetailsBgColor;
        public Color CattleDetailsBgColor
        {
            get { return _CattleDetailsBgColor; }
            set { SetProperty(ref _CattleDetailsBgColor, value); }
        }

        /// <summary>
        /// Price per litre as text. For the index-3 cattle branch it must be non-null before a row
        /// can be saved.
        /// </summary>
        private string _priceofmilk;
        public string PriceOfMilk
        {
            get { return _priceofmilk; }
            set { SetProperty(ref _priceofmilk, value); }
        }

        #endregion

        #region Saving details 
        public int _savingsAmount; 
        public int SavingsAmount
        {
            get { return _savingsAmount; }
            set { SetProperty(ref _savingsAmount, value); }
        }
        public int _emi;
        public int EMI
        {
            get { return _emi; }
            set { SetProperty(ref _emi, value); }
        }

        #endregion

        #region AssetDetails
        private int _assetAmount;

        public int AssetAmount
        {
            get { return _assetAmount; }
            set { SetProperty(ref _assetAmount, value); }
        }
        #endregion

        #region AddInc Details             

        /// <summary>
        /// Monthly amount text for an additional-income row, converted into MonthlyAmount. Null or
        /// empty gives 0.
        /// </summary>
        private string _addincAmt;
        public string AddincAmt
        {
            get { return _addincAmt; }
            set { SetProperty(ref _addincAmt, value); }
        }
        #endregion

        #region Liabilities details

        /// <summary>
        /// Text fields for a liability row. They are copied into an ExpenseAssessmentTypesDTO as
        /// integers, with null or empty read as 0.
        /// </summary>
        private string _libLoanAmt;
        public string LibLoanAmt
        {
            get { return _libLoanAmt; }
            set { SetProperty(ref _libLoanAmt, value); }
        }

        private string _libTenure;
        public string LibTenure
        {
            get { return _libTenure; }
            set { SetProperty(ref _libTenure, value); }
        }

        private string _libNoofEMILeft;
        public string LibNoofEMILeft
        {
            get { return _libNoofEMILeft; }
            set { SetProperty(ref _libNoofEMILeft, value); }
        }

        private string _libOutStdAmt;
        public string LibOutStdAmt
        {
            get { return _libOutStdAmt; }
            set { SetProperty(ref _libOutStdAmt, value); }
        }

        private string _libEMI;
        public string LibEMI
        {
            get { return _libEMI; }
            set { SetProperty(ref _libEMI, value); }
        }

        #endregion

        #region ********* NEW ************


        /// <summary>
        /// Asset figures as text. The final save converts them into LiveStockAssetDetailDTO.
        /// OnNavigatingTo fills them from saved data, or with string.Empty when no asset record
        /// exists.
        /// </summary>
        private string _agricultureLand;
        public string AgricultureLand
        {
            get { return _agricultureLand; }
            set { SetProperty(ref _agricultureLand, value); }
        }
        private string _house;
        public string House
        {
            get { return _house; }
            set { SetProperty(ref _house, value); }
        }
        private string _vehicle;
        public string Vehicle
        {
            get { return _vehicle; }
            set { SetProperty(ref _vehicle, value); }
        }
        private string _assetCash;
        public string AssetCash
        {
            get { return _assetCash; }
            set { SetProperty(ref _assetCash, value); }
        }
        private string _assetOther;
        public string AssetOther
        {
            get { return _assetOther; }
            set { SetProperty(ref _assetOther, value); }
        }
        /// <summary>
        /// Sent as TotalCattleMaintenance in the cattle stock part of the payload.
        /// </summary>
        private string _monthlyCstOfMaintain;
        public string MonthlyCstOfMaintain
        {
            get { return _monthlyCstOfMaintain; }
            set { SetProperty(ref _monthlyCstOfMaintain, value); }
        }
        /// <summary>
        /// Sent as MonthlyHouseholdExpense alongside the maintenance cost. Empty text is sent as 0.
        /// </summary>
        private string _monthlyHouseholdExpense;
        public string MonthlyHouseholdExpense
        {
            get { return _monthlyHouseholdExpense; }
            set { SetProperty(ref _monthlyHouseholdExpense, value); }
        }

        //Cattle Details
        private List<string> _lstCattleType = new List<string>();
        /// <summary>
        /// Picker items for the cattle type. When the set of choices changes, a new list is
        /// assigned, because a List&lt;string&gt; raises no change events of its own and only the
        /// property setter tells the picker to refresh.
        /// </summary>
        public List<string> CattleType
        {
            get { return _lstCattleType; }
            set { SetProperty(ref _lstCattleType, value); }
        }
        /// <summary>
        /// -1 means nothing is selected. SaveCattleDetailsClicked rejects it, and every reset of
        /// the cattle form sets it back to -1.
        /// </summary>
        private int _CattleTypeIndex = -1;
        public int CattleTypeIndex
        {
            get { return _CattleTypeIndex; }
            set { SetProperty(ref _CattleTypeIndex, value); }
        }

        //Saving Details
        private string _fdAmount;
        /// <summary>
        /// Saving-detail inputs. OnNavigatingTo fills them from the saved saving rows, matched by
        /// type. GetSavingDetailsServiceDTO turns them back into four typed rows when the page is
        /// saved.
        /// </summary>
        public string fdAmount
        {
            get { return _fdAmount; }
            set { SetProperty(ref _fdAmount, value); }
        }

        private string _rdEMI;
        public string rdEMI
        {
            get { return _rdEMI; }
            set { SetProperty(ref _rdEMI, value); }
        }

        private string _rdAmount;
        public string rdAmount
        {
            get { return _rdAmount; }
            set { SetProperty(ref _rdAmount, value); }
        }

        private string _InsuranceAmount;
        public string InsuranceAmount
        {
            get { return _InsuranceAmount; }
            set { SetProperty(ref _InsuranceAmount, value); }
        }

        private string _InsuranceEMI;
        public string InsuranceEMI
        {
            get { return _InsuranceEMI; }
            set { SetProperty(ref _InsuranceEMI, value); }
        }


        private string _AnyotherAmount;
        public string AnyotherAmount
        {
            get { return _AnyotherAmount; }
            set { SetProperty(ref _AnyotherAmount, value); }
        }

        private string _AnyotherEMI;
        public string AnyotherEMI
        {
            get { return _AnyotherEMI; }
            set { SetProperty(ref _AnyotherEMI, value); }
        }

        //Additional Income
        private List<string> _addIncType = new List<string>();
        /// <summary>
        /// Income type choices. A selected position i is stored as enumTypesOfIncome value i + 1.
        /// </summary>
        public List<string> AddIncType
        {
            get { return _addIncType; }
            set { SetProperty(ref _addIncType, value); }
        }
        private int _addIncTypeIndex = -1;
        public int AddIncTypeIndex
        {
            get { return _addIncTypeIndex; }
            set { SetProperty(ref _addIncTypeIndex, value); }
        }

        /// <summary>
        /// Relation choices for an additional-income row. The index maps to enumRelations by adding
        /// one.
        /// </summary>
        private List<string> _relOfEmpType = new List<string>();
        public List<string> RelOfEmpType
        {
            get { return _relOfEmpType; }
            set { SetProperty(ref _relOfEmpType, value); }
        }
        private int _relOfEmpTypeTypeIndex = -1;
        public int RelOfEmpTypeIndex
        {
            get { return _relOfEmpTypeTypeIndex; }
            set { SetProperty(ref _relOfEmpTypeTypeIndex, value); }
        }


        /// <summary>
        /// Proof-of-income choices. The index maps to enumProofOfIncome by adding one.
        /// </summary>
        private List<string> _proofInc = new List<string>();
        public List<string> ProofOfInc
        {
            get { return _proofInc; }
            set { SetProperty(ref _proofInc, value); }
        }
        private int _proofIncIndex = -1;
        public int ProofIncTypeIndex
        {
            get { return _proofIncIndex; }
            set { SetProperty(ref _proofIncIndex, value); }
        }

        /// <summary>
        /// One visibility flag per sub-form. Each Show command sets only its own flag, and the
        /// matching Save, Update or Back command clears it again.
        /// </summary>
        private bool _viewCattleDetailspage;
        public bool ViewCattleDetailspage
        {
            get { return _viewCattleDetailspage; }
            set { SetProperty(ref _viewCattleDetailspage, value); }
        }

        private bool _viewSavingsDetailsPage;
        public bool ViewSavingsDetailsPage
        {
            get { return _viewSavingsDetailsPage; }
            set { SetProperty(ref _viewSavingsDetailsPage, value); }
        }

        private bool _viewAssetDetailsPage;
        public bool ViewAssetDetailsPage
        {
            get { return _viewAssetDetailsPage; }
            set { SetProperty(ref _viewAssetDetailsPage, value); }
        }

        private bool _viewAddIncPage;
        public bool ViewAddIncPage
        {
            get { return _viewAddIncPage; }
            set { SetProperty(ref _viewAddIncPage, value); }
        }

        //Liabilities
        private List<string> _typeOfLoan = new List<string>();
        /// <summary>
        /// Loan type choices for a liability row. The index maps to enumLoanTypes by adding one.
        /// </summary>
        public List<string> TypeOfLoan
        {
            get { return _typeOfLoan; }
            set { SetProperty(ref _typeOfLoan, value); }
        }
        private int _typeOfLoanIndex = -1;
        public int TypeOfLoanIndex
        {
            get { return _typeOfLoanIndex; }
            set { SetProperty(ref _typeOfLoanIndex, value); }
        }

        /// <summary>
        /// Visibility of the liability sub-form. It is opened by ShowLiabilitiesClicked or
        /// LiveStockLiabilitieActionClicked.
        /// </summary>
        private bool _viewLiabilitiePage;
        public bool ViewLiabilitiePage
        {
            get { return _viewLiabilitiePage; }
            set { SetProperty(ref _viewLiabilitiePage, value); }
        }

        /// <summary>
        /// Inline validation message flag. LiveStockDisplayError sets it. Opening the cattle form
        /// and any successful row save clear it.
        /// </summary>
        private bool _ErrorlivestockVisible;
        public bool ErrorlivestockVisible
        {
            get { return _ErrorlivestockVisible; }
            set { SetProperty(ref _ErrorlivestockVisible, value); }
        }

        private string _ErrorlivestockMessage;
        public string ErrorlivestockMessage
        {
            get { return _ErrorlivestockMessage; }
            set { SetProperty(ref _ErrorlivestockMessage, value); }
        }

        /// <summary>
        /// IsCattleFeildsVisible and IsCattleFeildsHide are always assigned together, by
        /// OnChangecattleTypClicked and AddMixedTocattleTypClicked, from SoldMilkIndex and
        /// CattleTypeIndex.
        /// </summary>
        private bool _IsCattleFeildsVisible;
        public bool IsCattleFeildsVisible
        {
            get { return _IsCattleFeildsVisible; }
            set { SetProperty(ref _IsCattleFeildsVisible, value); }
        }

        private bool _IsCattleFeildsHide;
        public bool IsCattleFeildsHide
        {
            get { return _IsCattleFeildsHide; }
            set { SetProperty(ref _IsCattleFeildsHide, value); }
        }

        /// <summary>
        /// Shows the total-production input. It is true only when SoldMilkIndex is 0 and
        /// CattleTypeIndex is 3.
        /// </summary>
        private bool _totProdMixedVisible;
        public bool TotProdMixedVisible
        {
            get { return _totProdMixedVisible; }
            set { SetProperty(ref _totProdMixedVisible, value); }
        }

        /// <summary>
        /// True while an existing row is being edited. The edit commands set it, and the Update and
        /// Show commands clear it.
        /// </summary>
        private bool _IsUpdate;
        public bool IsUpdate
        {
            get { return _IsUpdate; }
            set { SetProperty(ref _IsUpdate, value); }
        }

        /// <summary>
        /// ID of the cattle row being edited. IncomeAssessementActionClicked sets it, and
        /// UpdateCattleDetailsClicked matches it with SingleOrDefault.
        /// </summary>
        private Guid _CattleDetailsUniqueId;
        public Guid CattleDetailsUniqueId
        {
            get { return _CattleDetailsUniqueId; }
            set { SetProperty(ref _CattleDetailsUniqueId, value); }
        }

        /// <summary>
        /// ID of the additional-income row being edited. LiveStockAddIncActionClicked sets it, and
        /// UpdateAddIncClicked reads it.
        /// </summary>
        private Guid _AdditionIncomeUniqueId;
        public Guid AdditionIncomeUniqueId
        {
            get { return _AdditionIncomeUniqueId; }
            set { SetProperty(ref _AdditionIncomeUniqueId, value); }
        }

        /// <summary>
        /// ID of the liability row being edited. LiveStockLiabilitieActionClicked sets it, and
        /// UpdateLiabilitiePageClicked reads it.
        /// </summary>
        private Guid _ExpenseAssessmentUniqueId;
        public Guid ExpenseAssessmentUniqueId
        {
            get { return _ExpenseAssessmentUniqueId; }
            set { SetProperty(ref _ExpenseAssessmentUniqueId, value); }
        }

        /// <summary>
        /// Each dictionary maps an enum's integer value to its description. The picker lists are
        /// taken from the dictionary values. AddMixedTocattleTypClicked adds only keys that are not
        /// already present, which keeps the additions free of duplicate-key exceptions.
        /// </summary>
        Dictionary<int, string> DesiCowCalc = new Dictionary<int, string>();
        Dictionary<int, string> cattleType = new Dictionary<int, string>();
        Dictionary<int, string> addIncome = new Dictionary<int, string>();
        Dictionary<int, string> relwithEmp = new Dictionary<int, string>();
        Dictionary<int, string> proofOfInc = new Dictionary<int, string>();
        Dictionary<int, string> typeOfLoan = new Dictionary<int, string>();

        #endregion

        #region LiveStock Details

        /// <summary>
        /// Used only to go to "MainPage" after a successful save.
        /// </summary>
        private INavigationService _navigationService;
        /// <summary>
        /// The saved assessment passed in under "camdata". OnNavigatingTo unpacks it into the
        /// fields and lists.
        /// </summary>
        private LeadDetailCAMVMDTO objLeadDetailCAMVMDTO;
        /// <summary>
        /// TaskDataId and EntityId come from the navigation parameters and are sent back as
        /// TaskDataId and LeadDetailId in the save payload.
        /// </summary>
        int TaskDataId;
        int EntityId;

        /// <summary>
        /// The save payload holds this collection by reference, so the serialized JSON contains
        /// whatever rows it has at that moment. OnNavigatingTo replaces it with the saved list, or
        /// with an empty one.
        /// </summary>
        private ObservableCollection<CattleDetailDTO> _lstcattleDetailDTOs = new ObservableCollection<CattleDetailDTO>();
        public ObservableCollection<CattleDetailDTO> lstcattleDetailDTOs
        {
            get { return _lstcattleDetailDTOs; }
            set { SetProperty(ref _lstcattleDetailDTOs, value); }
        }

        /// <summary>
        /// Additional-income rows. They are added by SaveAddIncClicked, edited in place by
        /// UpdateAddIncClicked and sent as objLiveStockAdditionalIncomeDTOs.
        /// </summary>
        private ObservableCollection<LiveStockAdditionalIncomeDTO> _lstLiveStockAdditionalIncomeDTO = new ObservableCollection<LiveStockAdditionalIncomeDTO>();
        public ObservableCollection<LiveStockAdditionalIncomeDTO> lstLiveStockAdditionalIncomeDTO
        {
            get { return _lstLiveStockAdditionalIncomeDTO; }
            set { SetProperty(ref _lstLiveStockAdditionalIncomeDTO, value); }
        }

        /// <summary>
        /// Liability rows. They are added by SaveLiabilitiePageClicked and sent as
        /// lstExpenseAssessmentDTOs.
        /// </summary>
        private ObservableCollection<ExpenseAssessmentDTO> _lstExpenseAssessmentDTO = new ObservableCollection<ExpenseAssessmentDTO>();
        public ObservableCollection<ExpenseAssessmentDTO> lstExpenseAssessmentDTO
        {
            get { return _lstExpenseAssessmentDTO; }
            set { SetProperty(ref _lstExpenseAssessmentDTO, value); }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Bound to buttons and list items in the view. The constructor wires the handlers. The
        /// generic ones receive the row from the binding's CommandParameter.
        /// </summary>
        public ICommand ShowCattleDetails { get; set; }
        public ICommand ShowSavingDetails { get; set; }
        public ICommand ShowAddInc { get; set; }
        public ICommand ShowLiabilities { get; set; }
        public ICommand SaveCattleDetails { get; set; }
        public ICommand SaveSavingDetails { get; set; }
        public ICommand SaveAddInc { get; set; }
        public ICommand SaveLiabilitiePage { get; set; }
        public ICommand BackFrmCattleDetails { get; set; }
        public ICommand BackFrmSavingDetails { get; set; }
        public ICommand BackFrmAddInc { get; set; }
        public ICommand BackLiabilitiePage { get; set; }
        public ICommand BackFrmLiabilitiepage { get; set; }
        public ICommand IncomeAssessementAction { get; set; }
        public ICommand LiveStockSavingDetailAction { get; set; }
        public ICommand LiveStockAddIncAction { get; set; }
        public ICommand LiveStockLiabilitieAction { get; set; }
        public ICommand SaveLiveStockPage { get; set; }
        public ICommand AddMixedTocattleTyp { get; set; }
        public ICommand OnChangecattleTyp { get; set; }
        public ICommand UpdateCattleDetails { get; set; }
        public ICommand DeleteIncomeAssessementAction { get; set; }
        public ICommand UpdateAddInc { get; set; }
        public ICommand DeleteLiveStockAddIncAction { get; set; }
        public ICommand UpdateLiabilitiePage { get; set; }
        public ICommand DeleteLiveStockLiabilitieAction { get; set; }

        #endregion

        /// <summary>
        /// Fills the picker lists from the enum descriptions, then wires every command to its
        /// handler.
        /// </summary>
        public IncomeAssessmentPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;

            #region *******   GET ENUM Description from Enum   *******
            //Sold Milk
            foreach (var itm in Enum.GetValues(typeof(enumIsDesiCowCalculated)))
            {
                // Enum.GetValues returns the values sorted by their underlying value, so picker
                // position i matches the i-th value. The +1 and -1 index mapping used throughout
                // relies on this order.
                DesiCowCalc.Add((int)itm, AppConstants.GetEnumDescription((Enum)itm).ToString());
            }
            // The list is a projection of the dictionary, so later changes to the dictionary do
            // not reach it until a new list is assigned.
            LstSoldMilk = DesiCowCalc.Select(a => a.Value).ToList();

            // CattleType
            foreach (var itm in Enum.GetValues(typeof(enumLiveStockCattleType)))
            {
                cattleType.Add((int)itm, AppConstants.GetEnumDescription((Enum)itm).ToString());
            }
            CattleType = cattleType.Select(a => a.Value).ToList();
            // SoldMilkIndex is still at its initial 1 here, so the cattle picker starts without
            // "Mixed".
            if(SoldMilkIndex == 1)
            {
                // Removes the entry from the picker list only. The cattleType dictionary keeps it,
                // so AddMixedTocattleTypClicked can restore it.
                CattleType.Remove("Mixed");
            }

            // Additional Income
            foreach (var itm in Enum.GetValues(typeof(enumTypesOfIncome)))
            {
                addIncome.Add((int)itm, AppConstants.GetEnumDescription((Enum)itm).ToString());
            }
            AddIncType = addIncome.Select(a => a.Value).ToList();

            // Rel with Emp
            foreach (var itm in Enum.GetValues(typeof(enumRelations)))
            {
                relwithEmp.Add((int)itm, AppConstants.GetEnumDescription((Enum)itm).ToString());
            }
            RelOfEmpType = relwithEmp.Select(a => a.Value).ToList();

            // ProofOfInc
            foreach (var itm in Enum.GetValues(typeof(enumProofOfIncome)))
            {
                proofOfInc.Add((int)itm, AppConstants.GetEnumDescription((Enum)itm).ToString());
            }
            ProofOfInc = proofOfInc.Select(a => a.Value).ToList();

            // TypeOfLoan
            foreach (var itm in Enum.GetValues(typeof(enumLoanTypes)))
            {
                typeOfLoan.Add((int)itm, AppConstants.GetEnumDescription((Enum)itm).ToString());
            }
            TypeOfLoan = typeOfLoan.Select(a => a.Value).ToList();
            #endregion

            #region Command Action 

            // Parameterless Command handlers act on the view model's own fields, not on a passed
            // row.
            ShowCattleDetails = new Command(ShowCattleTypeClicked);
            ShowAddInc = new Command(ShowAddIncClicked);
            ShowLiabilities = new Command(ShowLiabilitiesClicked);
            BackFrmCattleDetails = new Command(BackFrmCattleDetailsClicked);
            BackFrmAddInc = new Command(BackFrmAddIncClicked);
            BackLiabilitiePage = new Command(BackLiabilitiePageClicked);
            BackFrmLiabilitiepage = new Command(BackFrmLiabilitiepageClicked);
            SaveCattleDetails = new Command(SaveCattleDetailsClicked);
            SaveAddInc = new Command(SaveAddIncClicked);
            SaveLiabilitiePage = new Command(SaveLiabilitiePageClicked);
            SaveLiveStockPage = new Command(SaveLiveStockPageClicked);
            AddMixedTocattleTyp = new Command(AddMixedTocattleTypClicked);
            OnChangecattleTyp = new Command(OnChangecattleTypClicked);
            UpdateCattleDetails = new Command(UpdateCattleDetailsClicked);
            // Command<T> casts the CommandParameter to the row type before calling the handler.
            DeleteIncomeAssessementAction = new Command<CattleDetailDTO>(DeleteIncomeAssessementActionClicked);
            UpdateAddInc = new Command(UpdateAddIncClicked);
            DeleteLiveStockAddIncAction = new Command<LiveStockAdditionalIncomeDTO>(DeleteLiveStockAddIncActionClicked);
            UpdateLiabilitiePage = new Command(UpdateLiabilitiePageClicked);
            DeleteLiveStockLiabilitieAction = new Command<ExpenseAssessmentDTO>(DeleteLiveStockLiabilitieActionClicked);
            IncomeAssessementAction = new Command<CattleDetailDTO>(IncomeAssessementActionClicked);
            LiveStockAddIncAction = new Command<LiveStockAdditionalIncomeDTO>(LiveStockAddIncActionClicked);
            LiveStockLiabilitieAction = new Command<ExpenseAssessmentDTO>(LiveStockLiabilitieActionClicked);


            #endregion
        }

        #region Update commands
        /// <summary>
        /// Asks for confirmation, then removes the tapped liability row from the list.
        /// </summary>
        private async void DeleteLiveStockLiabilitieActionClicked(ExpenseAssessmentDTO objExpenseAssessmentDTO)
        {
            // DisplayAlert resolves to true when "Yes" is pressed and false for "No".
            var ans = await Application.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this item?", "Yes", "No");
            if(ans)
            {
                // IndexOf finds the row object the list binding passed in. Removing it raises a
                // collection change, which updates the bound list at once.
                int ind = lstExpenseAssessmentDTO.IndexOf(objExpenseAssessmentDTO);
                lstExpenseAssessmentDTO.RemoveAt(ind);
            }
        }

        /// <summary>
        /// Writes the liability form back into the row selected by
        /// LiveStockLiabilitieActionClicked, then closes the overlay and clears the form.
        /// </summary>
        private void UpdateLiabilitiePageClicked()
        {
            try
            {
                // Finds the row by the GUID captured when editing started. SingleOrDefault needs
                // the IDs to be unique, which the fresh GUIDs from SaveLiabilitiePageClicked and
                // OnNavigatingTo provide.
                var varTmpincome = lstExpenseAssessmentDTO.SingleOrDefault(x => x.UniqueExpenseId == ExpenseAssessmentUniqueId);
                if (varTmpincome != null)
                {
                    // The cast binds before the addition, so the result is the enum value index +
                    // 1. For example, picker index 0 gives value 1.
                    varTmpincome.LoanType = (enumLoanTypes)TypeOfLoanIndex + 1;
                    // "50000" becomes 50000, and null or empty becomes 0. Text that is not an
                    // integer, or is outside the int range, makes Convert.ToInt32 throw, and the
                    // catch below leaves the form open.
                    varTmpincome.ExpenseAssessmentTypesDTOs.LoanAmount = !string.IsNullOrEmpty(this.LibLoanAmt) ? Convert.ToInt32(LibLoanAmt) : 0;
                    varTmpincome.ExpenseAssessmentTypesDTOs.Tenure = !string.IsNullOrEmpty(this.LibTenure) ? Convert.ToInt32(LibTenure) : 0;
                    varTmpincome.ExpenseAssessmentTypesDTOs.NoOfLeftEMI = !string.IsNullOrEmpty(this.LibNoofEMILeft) ? Convert.ToInt32(LibNoofEMILeft) : 0;
                    varTmpincome.ExpenseAssessmentTypesDTOs.OutstandingAmount = !string.IsNullOrEmpty(this.LibOutStdAmt) ? Convert.ToInt32(LibOutStdAmt) : 0;
                    varTmpincome.ExpenseAssessmentTypesDTOs.EMI = !string.IsNullOrEmpty(this.LibEMI) ? Convert.ToInt32(LibEMI) : 0;
                }

                // Assigning the same object back to its slot raises a Replace notification, so
                // bound list views redraw the edited row. If no row matched, IndexOf returns -1
                // and this assignment throws into the catch.
                int Index = lstExpenseAssessmentDTO.IndexOf(varTmpincome);
                lstExpenseAssessmentDTO[Index] = varTmpincome;
                // Resets the form so the next Show starts empty.
                ViewLiabilitiePage = false;
                IsSavebtnVisible = true;
                IsUpdate = false;
                IsCattleDetailspageVisible = false;
                TypeOfLoanIndex = -1;
                LibLoanAmt = null;
                LibTenure = null;
                LibNoofEMILeft = null;
                LibOutStdAmt = null;
                LibEMI = null;
            }
            catch (System.Exception ex)
            {
                // Only the busy flag is reset; the overlay and the entered values stay as they
                // were.
                IsLoading = false;
            }
        }
        /// <summary>
        /// Asks for confirmation, then removes the tapped additional-income row.
        /// </summary>
        private async void DeleteLiveStockAddIncActionClicked(LiveStockAdditionalIncomeDTO objLiveStockAdditionalIncomeDTO)
        {
            var ans = await Application.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this item?", "Yes", "No");
            if(ans)
            {
                int ind = lstLiveStockAdditionalIncomeDTO.IndexOf(objLiveStockAdditionalIncomeDTO);
                lstLiveStockAdditionalIncomeDTO.RemoveAt(ind);
            }
        }

        /// <summary>
        /// Copies the additional-income form into the row selected by LiveStockAddIncActionClicked,
        /// then closes and clears the form.
        /// </summary>
        private void UpdateAddIncClicked()
        {
            try
            {
                // Matches on UniqueAdditionalIncomeId. OnNavigatingTo assigns new IDs to loaded
                // rows so this lookup finds exactly one.
                var varTmpincome = lstLiveStockAdditionalIncomeDTO.SingleOrDefault(x => x.UniqueAdditionalIncomeId == AdditionIncomeUniqueId);
                if (varTmpincome != null)
                {
                    // Each picker index is shifted by one into its enum. An index of 2 stores
                    // value 3.
                    varTmpincome.TypesOfIncome = (enumTypesOfIncome)AddIncTypeIndex + 1;
                    varTmpincome.EmployeeRelation = (enumRelations)RelOfEmpTypeIndex + 1;
                    varTmpincome.ProofOfIncome = (enumProofOfIncome)ProofIncTypeIndex + 1;
                    varTmpincome.MonthlyAmount = !string.IsNullOrEmpty(this.AddincAmt) ? Convert.ToInt32(AddincAmt) : 0;
                }

                // Reassigning the slot raises a Replace change so the list redraws the row. A
                // missing match leads to index -1 and the catch.
                int Index = lstLiveStockAdditionalIncomeDTO.IndexOf(varTmpincome);
                lstLiveStockAdditionalIncomeDTO[Index] = varTmpincome;               
                ViewAddIncPage = false;
                IsSavebtnVisible = true;
                IsUpdate = false;
                IsCattleDetailspageVisible = false;
                AddIncTypeIndex = -1;
                RelOfEmpTypeIndex = -1;
                ProofIncTypeIndex = -1;
                AddincAmt = null;
            }
            catch (System.Exception ex)
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Asks for confirmation, then removes the tapped cattle row.
        /// </summary>
        private async void DeleteIncomeAssessementActionClicked(CattleDetailDTO objCattleDetailDTO)
        {
            var ans = await Application.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this item?", "Yes", "No");
            if(ans)
            {
                int ind = lstcattleDetailDTOs.IndexOf(objCattleDetailDTO);
                lstcattleDetailDTOs.RemoveAt(ind);
            }
        }

        /// <summary>
        /// Writes the cattle form back into the row selected by IncomeAssessementActionClicked and
        /// closes the form. Unlike the add path, it does not repeat the required-field or
        /// duplicate-type checks.
        /// </summary>
        private void UpdateCattleDetailsClicked()
        {
            try
            {
                // Matches on CattleDetailUniqueID, which is set per row when the row is added or
                // loaded.
                var varTmpIncome = lstcattleDetailDTOs.SingleOrDefault(x => x.CattleDetailUniqueID == CattleDetailsUniqueId);
                if (varTmpIncome != null)
                {
                    // Index 1 stores cattle type value 2. Changing the type here can change which
                    // per-type row SaveLiveStockPageClicked finds.
                    varTmpIncome.CattleType = (enumLiveStockCattleType)CattleTypeIndex + 1;
                    varTmpIncome.LactatingCount = !string.IsNullOrEmpty(this.LactatingCount) ? Convert.ToInt32(LactatingCount) : 0;
                    varTmpIncome.DryCount = !string.IsNullOrEmpty(this.DryCount) ? Convert.ToInt32(DryCount) : 0;
                    varTmpIncome.Cost = !string.IsNullOrEmpty(this.Cost) ? Convert.ToInt32(Cost) : 0;
                    varTmpIncome.MilkProduction = !string.IsNullOrEmpty(this.MilkProdPerDay) ? Convert.ToInt32(MilkProdPerDay) : 0;
                    varTmpIncome.HouseholdConsumption = !string.IsNullOrEmpty(this.MilkUsedInLit) ? Convert.ToInt32(MilkUsedInLit) : 0;
                    varTmpIncome.PricePerLitre = !string.IsNullOrEmpty(this.PriceOfMilk) ? Convert.ToInt32(PriceOfMilk) : 0;
                    varTmpIncome.TotalProductionMixed = !string.IsNullOrEmpty(this.TotalProductionMixed) ? Convert.ToInt32(TotalProductionMixed) : 0;
                }

                // Assigning the same object to its slot raises a Replace change so the row is
                // redrawn. If nothing matched, index -1 throws into the catch.
                int Index = lstcattleDetailDTOs.IndexOf(varTmpIncome);
                lstcattleDetailDTOs[Index] = varTmpIncome;
                // Restores "add" mode and resets the form inputs.
                IsSavebtnVisible = true;
                IsUpdate = false;
                ViewCattleDetailspage = false;
                IsCattleDetailspageVisible = false;
                CattleTypeIndex = -1;
                LactatingCount = null;
                DryCount = null;
                MilkProdPerDay = null;
                MilkUsedInLit = null;
                PriceOfMilk = null;
            }
            catch (System.Exception ex)
            {
                IsLoading = false;
            }
        }

        #endregion

        #region Add commands
        /// <summary>
        /// Chooses which cattle inputs are shown from the milk-sold choice and the cattle type.
        /// Index 3 shows only the total-production group when SoldMilkIndex is 0.
        /// </summary>
        private void OnChangecattleTypClicked()
        {
            try
            {
                // SoldMilkIndex 0 lets the index-3 type use the total-production inputs. Any other
                // value keeps the per-head inputs whatever type is chosen.
                if (SoldMilkIndex == 0)
                {
                    if (CattleTypeIndex == 3)
                    {
                        IsCattleFeildsVisible = false;
                        IsCattleFeildsHide = true;
                        TotProdMixedVisible = true;
                    }
                    else
                    {
                        IsCattleFeildsVisible = true;
                        IsCattleFeildsHide = false;
                        TotProdMixedVisible = false;
                    }
                }
                else
                {
                    IsCattleFeildsVisible = true;
                    IsCattleFeildsHide = true;
                    TotProdMixedVisible = false;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Rebuilds the cattle type picker when the milk-sold choice changes. With SoldMilkIndex 0
        /// every enum description is offered. With 1, "Mixed" is taken out. Other values change
        /// nothing.
        /// </summary>
        private void AddMixedTocattleTypClicked()
        {
            try
            {
                if (SoldMilkIndex == 0)
                {
                    // Adds back any enum value missing from the dictionary. ContainsKey stops a
                    // duplicate key from throwing.
                    foreach (var itm in Enum.GetValues(typeof(enumLiveStockCattleType)))
                    {
                        if (!cattleType.ContainsKey((int)itm))
                        {
                            cattleType.Add((int)itm, AppConstants.GetEnumDescription((Enum)itm).ToString());
                        }
                    }
                    // A new list is assigned so the picker refreshes; then the field groups are
                    // set for the current selection.
                    CattleType = cattleType.Select(a => a.Value).ToList();
                    if (CattleTypeIndex == 3)
                    {
                        IsCattleFeildsVisible = false;
                        IsCattleFeildsHide = true;
                    }
                    else
                    {
                        IsCattleFeildsVisible = true;
                        IsCattleFeildsHide = false;
                    }
                }
                else if (SoldMilkIndex == 1)
                {
                    foreach (var itm in Enum.GetValues(typeof(enumLiveStockCattleType)))
                    {
                        if (!cattleType.ContainsKey((int)itm))
                        {
                            cattleType.Add((int)itm, AppConstants.GetEnumDescription((Enum)itm).ToString());
                        }
                    }

                    // Works on a copy of the values, so "Mixed" stays in the dictionary for a
                    // later switch back to 0.
                    var listCattleType = cattleType.Select(a => a.Value).ToList();
                    // IndexOf returns -1 when "Mixed" is absent, and the list is then assigned
                    // unchanged.
                    if (listCattleType.IndexOf("Mixed") > -1)
                    {
                        listCattleType.RemoveAt(listCattleType.IndexOf("Mixed"));
                        CattleType = listCattleType;
                    }
                    else
                    {
                        CattleType = listCattleType;
                    }
                    // Chained assignment sets both flags to true, the same pair
                    // OnChangecattleTypClicked sets for non-zero SoldMilkIndex.
                    IsCattleFeildsVisible = IsCattleFeildsHide = true;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Shows an inline validation message and clears the busy flag. The form stays open so the
        /// entry can be corrected.
        /// </summary>
        private void LiveStockDisplayError(string msg)
        {
            ErrorlivestockVisible = true;
            ErrorlivestockMessage = msg;
            IsLoading = false;
        }

        /// <summary>
        /// Validates the cattle rows, builds the nested payload from every field and list, posts it
        /// as JSON, and goes to the main page when the server replies true.
        /// </summary>
        private async void SaveLiveStockPageClicked()
        {
            // The busy flag stops a second tap from starting another save while the first is still
            // awaiting the alert or the server call.
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    // An empty list stops the save with an alert before the per-type checks run.
                    if (lstcattleDetailDTOs.Count == 0)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Cattle Details", "Ok");
                        IsLoading = false;
                        return;
                    }
                    if (lstcattleDetailDTOs.Count > 0)
                    {
                        // Each flag records whether at least one row of that cattle type is
                        // present.
                        var isCrossbreed = lstcattleDetailDTOs.Where(i => i.CattleType == enumLiveStockCattleType.CrossBreed).Count() > 0;
                        var isBuffalo = lstcattleDetailDTOs.Where(i => i.CattleType == enumLiveStockCattleType.Buffalo).Count() > 0;
                        var isDesiCow = lstcattleDetailDTOs.Where(i => i.CattleType == enumLiveStockCattleType.DesiCow).Count() > 0;
                        var isMixed = lstcattleDetailDTOs.Where(i => i.CattleType == enumLiveStockCattleType.Mixed).Count() > 0;
                        // With SoldMilkIndex 0 all four types, Mixed included, must be present.
                        // Otherwise only CrossBreed, Buffalo and DesiCow are required. Each check
                        // stops at the first missing type and names it in the alert.
                        if (SoldMilkIndex == 0)
                        {
                            if (!isCrossbreed)
                            {
                                IsLoading = false;
                                await Application.Current.MainPage.DisplayAlert("Alert", "Please enter CrossBreed Details", "Ok");
                                return;
                            }
                            if (!isBuffalo)
                            {
                                IsLoading = false;
                                await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Buffalo Details", "Ok");
                                return;
                            }
                            if (!isDesiCow)
                            {
                                IsLoading = false;
                                await Application.Current.MainPage.DisplayAlert("Alert", "Please enter DesiCow Details", "Ok");
                                return;
                            }
                            if (!isMixed)
                            {
                                IsLoading = false;
                                await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Mixed Details", "Ok");
                                return;
                            }
                        }
                        else
                        {
                            if (!isCrossbreed)
                            {
                                IsLoading = false;
                                await Application.Current.MainPage.DisplayAlert("Alert", "Please enter CrossBreed Details", "Ok");
                                return;
                            }
                            if (!isBuffalo)
                            {
                                IsLoading = false;
                                await Application.Current.MainPage.DisplayAlert("Alert", "Please enter Buffalo Details", "Ok");
                                return;
                            }
                            if (!isDesiCow)
                            {
                                IsLoading = false;
                                await Application.Current.MainPage.DisplayAlert("Alert", "Please enter DesiCow Details", "Ok");
                                return;
                            }
                        }
                    }
                    // The payload nests the asset record, the three row lists and the cattle stock
                    // record. The lists are inserted as the live collections, not copies. Empty
                    // numeric text is sent as 0.
                    var objLeadDetailCAM = new LeadDetailCAMVMDTO
                    {
                        LeadDetailId = EntityId,
                        TaskDataId = TaskDataId,
                        objLeadDetailCAMDataDTO = new LeadDetailCAMDataDTO
                        {
                            objCAMLiveStockDTO = new CAMLiveStockDTO
                            {
                                objLiveStockAssetDetailDTOs = new LiveStockAssetDetailDTO
                                {
                                    AgricultureLand = !string.IsNullOrEmpty(this.AgricultureLand) ? Convert.ToInt32(AgricultureLand) : 0,
                                    House = !string.IsNullOrEmpty(this.House) ? Convert.ToInt32(House) : 0,
                                    vehicle = !string.IsNullOrEmpty(this.Vehicle) ? Convert.ToInt32(Vehicle) : 0,
                                    Cash = !string.IsNullOrEmpty(this.AssetCash) ? Convert.ToInt32(AssetCash) : 0,
                                    Others = !string.IsNullOrEmpty(this.AssetOther) ? Convert.ToInt32(AssetOther) : 0
                                },
                                objLiveStockAdditionalIncomeDTOs = lstLiveStockAdditionalIncomeDTO,
                                lstExpenseAssessmentDTOs = lstExpenseAssessmentDTO,
                                objCattleStockDTO = new CattleStockDTO
                                {
                                    IsMilkSold = (enumIsDesiCowCalculated)SoldMilkIndex + 1,
                                    TotalCattleMaintenance = !string.IsNullOrEmpty(this.MonthlyCstOfMaintain) ? Convert.ToInt32(MonthlyCstOfMaintain) : 0,
                                    MonthlyHouseholdExpense = !string.IsNullOrEmpty(this.MonthlyHouseholdExpense) ? Convert.ToInt32(MonthlyHouseholdExpense) : 0,
                                    lstCattleDetailDTOs = lstcattleDetailDTOs
                                }
                            }
                        }
                    };
                    // Saving details are built separately into four typed rows from the saving
                    // text fields.
                    objLeadDetailCAM.objLeadDetailCAMDataDTO.objCAMLiveStockDTO.objLiveStockSavingDetailDTOs = GetSavingDetailsServiceDTO(objLeadDetailCAM);

                    #region Save Segment
                    // The whole payload is serialized with Json.NET and posted. A null reply shows
                    // nothing, and the busy flag is cleared at the end of the method.
                    var strContent = await CRMCalls.SaveServiceSegmentData(JsonConvert.SerializeObject(objLeadDetailCAM));
                    if (strContent != null)
                    {
                        IsLoading = false;
                        // bool.Parse accepts "true" or "false" in any letter case. Any other reply
                        // throws FormatException, which the catch turns into the generic error
                        // alert.
                        var result = bool.Parse(strContent);
                        if (result)
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("Information", "Cattle details has been saved", "ok");
                            // Navigation runs only after the user dismisses the confirmation
                            // alert.
                            await _navigationService.NavigateAsync("MainPage");
                        }
                        else
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("Alert", "Oops!Something went wrong.Please try again later.", "ok");
                        }
                    }
                    #endregion
                }
                catch (System.Exception ex)
                {
                    // Any failure in conversion, serialization or the service call ends here with
                    // a generic alert.
                    IsLoading = false;
                    await Application.Current.MainPage.DisplayAlert("Alert", "Oops!Something went wrong.Please try again later.", "ok");
                }
            }
            // Clears the busy flag on every exit that reaches the end of the method, including a
            // null server reply.
            IsLoading = false;
        }

        /// <summary>
        /// Closes the liability overlay without saving and clears the liability inputs.
        /// </summary>
        private  void BackFrmLiabilitiepageClicked()
        {
            ViewLiabilitiePage = false;
            IsCattleDetailspageVisible = false;
            TypeOfLoanIndex = -1;
            LibLoanAmt = null;
            LibTenure = null;
            LibNoofEMILeft = null;
            LibOutStdAmt = null;
            LibEMI = null;
        }

        /// <summary>
        /// Loads a liability row into the form for editing and switches the overlay to update mode.
        /// </summary>
        private void LiveStockLiabilitieActionClicked(ExpenseAssessmentDTO objExpenseAssessmentDTO)
        {
            // The row's GUID is kept so UpdateLiabilitiePageClicked can find the same row again.
            ExpenseAssessmentUniqueId = objExpenseAssessmentDTO.UniqueExpenseId;
            // Reverse of the save mapping: stored enum value 3 selects picker index 2.
            TypeOfLoanIndex = (int)objExpenseAssessmentDTO.LoanType - 1;
            LibLoanAmt = objExpenseAssessmentDTO.ExpenseAssessmentTypesDTOs.LoanAmount.ToString();
            LibTenure = objExpenseAssessmentDTO.ExpenseAssessmentTypesDTOs.Tenure.ToString();
            LibNoofEMILeft = objExpenseAssessmentDTO.ExpenseAssessmentTypesDTOs.NoOfLeftEMI.ToString();
            LibOutStdAmt = objExpenseAssessmentDTO.ExpenseAssessmentTypesDTOs.OutstandingAmount.ToString();
            LibEMI = objExpenseAssessmentDTO.ExpenseAssessmentTypesDTOs.EMI.ToString();
            ViewLiabilitiePage = true;
            IsSavebtnVisible = false;
            IsUpdate = true;
            IsCattleDetailspageVisible = true;
            // Dims the page behind the overlay, as the Show commands do.
            CattleDetailsBgColor = new Color(0, 0, 0, 0.5);
            // Empty text is turned into null so the fields read as "not entered", matching the
            // state the Show command leaves them in.
            LibLoanAmt = !string.IsNullOrEmpty(LibLoanAmt) ? LibLoanAmt : null;
            LibTenure = !string.IsNullOrEmpty(LibTenure) ? LibTenure : null;
            LibNoofEMILeft = !string.IsNullOrEmpty(LibNoofEMILeft) ? LibNoofEMILeft : null;
            LibOutStdAmt = !string.IsNullOrEmpty(LibOutStdAmt) ? LibOutStdAmt : null;
            LibEMI = !string.IsNullOrEmpty(LibEMI) ? LibEMI : null;
        }

        /// <summary>
        /// Opens an empty liability form in add mode.
        /// </summary>
        private void ShowLiabilitiesClicked()
        {
            CattleDetailsBgColor = new Color(0, 0, 0, 0.5);
            IsUpdate = false;
            IsSavebtnVisible = true;
            ViewLiabilitiePage = true;
            IsCattleDetailspageVisible = true;
            LibLoanAmt = null;
            LibTenure = null;
            LibNoofEMILeft = null;
            LibOutStdAmt = null;           
            LibEMI = null ;
        }

        /// <summary>
        /// Builds a new liability row from the form, appends it and closes the form. Nothing here
        /// checks for a selected loan type, so index -1 is stored as enum value 0.
        /// </summary>
        private void SaveLiabilitiePageClicked()
        {
            try
            {
                ExpenseAssessmentDTO ObjExpenseAssessmentDTO = new ExpenseAssessmentDTO();
                // A fresh GUID gives the row an identity for later edit and update lookups.
                ObjExpenseAssessmentDTO.UniqueExpenseId = System.Guid.NewGuid();
                ObjExpenseAssessmentDTO.LoanType = (enumLoanTypes)TypeOfLoanIndex + 1;
                ObjExpenseAssessmentDTO.ExpenseAssessmentTypesDTOs = new ExpenseAssessmentTypesDTO
                {
                    LoanAmount = !string.IsNullOrEmpty(this.LibLoanAmt) ? Convert.ToInt32(LibLoanAmt) : 0,
                    Tenure = !string.IsNullOrEmpty(this.LibTenure) ? Convert.ToInt32(LibTenure) : 0,
                    NoOfLeftEMI = !string.IsNullOrEmpty(this.LibNoofEMILeft) ? Convert.ToInt32(LibNoofEMILeft) : 0,
                    OutstandingAmount = !string.IsNullOrEmpty(this.LibOutStdAmt) ? Convert.ToInt32(LibOutStdAmt) : 0,
                    EMI = !string.IsNullOrEmpty(this.LibEMI) ? Convert.ToInt32(LibEMI) : 0
                };
                // Appending raises a collection change, so the bound list shows the new row at
                // once.
                lstExpenseAssessmentDTO.Add(ObjExpenseAssessmentDTO);
                // Hides Save and resets the inputs, leaving the form ready for the next Show.
                IsSavebtnVisible = false;
                ViewLiabilitiePage = false;
                IsCattleDetailspageVisible = false;
                TypeOfLoanIndex = -1;
                ErrorlivestockVisible = false;
                LibLoanAmt = null;
                LibTenure = null;
                LibNoofEMILeft = null;
                LibOutStdAmt = null;
                LibEMI = null;
            }
            catch (System.Exception ex)
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Same effect as BackFrmLiabilitiepageClicked. It closes the liability form and clears its
        /// inputs.
        /// </summary>
        private void BackLiabilitiePageClicked()
        {
            ViewLiabilitiePage = false;
            IsCattleDetailspageVisible = false;
            TypeOfLoanIndex = -1;
            LibLoanAmt = null;
            LibTenure = null;
            LibNoofEMILeft = null;
            LibOutStdAmt = null;
            LibEMI = null;
        }


        /// <summary>
        /// Loads an additional-income row into the form for editing and switches it to update mode.
        /// </summary>
        private void LiveStockAddIncActionClicked(LiveStockAdditionalIncomeDTO objLiveStockAdditionalIncomeDTO)
        {
            AdditionIncomeUniqueId = objLiveStockAdditionalIncomeDTO.UniqueAdditionalIncomeId;
            // Each stored enum value minus one gives the picker position. Value 1 selects index 0.
            AddIncTypeIndex = (int)objLiveStockAdditionalIncomeDTO.TypesOfIncome - 1;
            RelOfEmpTypeIndex = (int)objLiveStockAdditionalIncomeDTO.EmployeeRelation - 1;
            ProofIncTypeIndex = (int)objLiveStockAdditionalIncomeDTO.ProofOfIncome - 1;
            AddincAmt = objLiveStockAdditionalIncomeDTO.MonthlyAmount.ToString();
            ViewAddIncPage = true;
            IsSavebtnVisible = false;
            IsUpdate = true;
            IsCattleDetailspageVisible = true;
            // Empty text becomes null, matching the cleared state the add path starts from.
            AddincAmt = !string.IsNullOrEmpty(AddincAmt) ? AddincAmt : null;
        }

        /// <summary>
        /// Opens an empty additional-income form in add mode. All three pickers start with no
        /// selection.
        /// </summary>
        private void ShowAddIncClicked()
        {
            CattleDetailsBgColor = new Color(0, 0, 0, 0.5);
            IsSavebtnVisible = true;
            IsUpdate = false;
            ViewAddIncPage = true;
            IsCattleDetailspageVisible = true;
            AddIncTypeIndex = -1;
            RelOfEmpTypeIndex = -1;
            ProofIncTypeIndex = -1;
            AddincAmt = null;
        }

        /// <summary>
        /// Creates an additional-income row from the form, appends it and resets the form. There
        /// are no required-field checks, so an unselected picker (-1) is stored as enum value 0.
        /// </summary>
        private void SaveAddIncClicked()
        {
            try
            {
                LiveStockAdditionalIncomeDTO objAddLiveStockDetailDTO = new LiveStockAdditionalIncomeDTO();
                // A new GUID per row is what UpdateAddIncClicked later matches on.
                objAddLiveStockDetailDTO.UniqueAdditionalIncomeId = System.Guid.NewGuid();
                objAddLiveStockDetailDTO.TypesOfIncome = (enumTypesOfIncome)AddIncTypeIndex + 1;
                objAddLiveStockDetailDTO.EmployeeRelation = (enumRelations)RelOfEmpTypeIndex + 1;
                objAddLiveStockDetailDTO.ProofOfIncome = (enumProofOfIncome)ProofIncTypeIndex + 1;
                // Null or empty becomes 0. Non-numeric text throws into the catch, which leaves
                // the form open.
                objAddLiveStockDetailDTO.MonthlyAmount = !string.IsNullOrEmpty(this.AddincAmt) ? Convert.ToInt32(AddincAmt) : 0;
                lstLiveStockAdditionalIncomeDTO.Add(objAddLiveStockDetailDTO);
                IsSavebtnVisible = false;
                ViewAddIncPage = false;
                ErrorlivestockVisible = false;
                IsCattleDetailspageVisible = false;
                AddIncTypeIndex = -1;
                RelOfEmpTypeIndex = -1;
                ProofIncTypeIndex = -1;
                AddincAmt = null;
            }
            catch (System.Exception ex)
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Closes the additional-income form without saving and clears its inputs.
        /// </summary>
        private void BackFrmAddIncClicked()
        {
            ViewAddIncPage = false;
            IsCattleDetailspageVisible = false;
            AddIncTypeIndex = -1;
            RelOfEmpTypeIndex = -1;
            ProofIncTypeIndex = -1;
            AddincAmt = null;
        }

        /// <summary>
        /// Closes the cattle form without saving and clears its inputs.
        /// </summary>
        private  void BackFrmCattleDetailsClicked()
        {
            ViewCattleDetailspage = false;
            IsCattleDetailspageVisible = false;
            CattleTypeIndex = -1;
            LactatingCount = null;
            DryCount = null;
            Cost = null;
            MilkProdPerDay = null;
            MilkUsedInLit = null;
            PriceOfMilk = null;
        }

        /// <summary>
        /// Loads a cattle row into the form for editing and switches it to update mode.
        /// </summary>
        private void IncomeAssessementActionClicked(CattleDetailDTO objCattleDetail)
        {
            CattleDetailsUniqueId = objCattleDetail.CattleDetailUniqueID;
            // Stored type value 4 selects picker index 3, which brings up the total-production
            // inputs.
            CattleTypeIndex = (int)objCattleDetail.CattleType - 1;
            LactatingCount = objCattleDetail.LactatingCount.ToString();
            DryCount = objCattleDetail.DryCount.ToString();
            Cost = objCattleDetail.Cost.ToString();
            MilkProdPerDay = objCattleDetail.MilkProduction.ToString();
            MilkUsedInLit = objCattleDetail.HouseholdConsumption.ToString();
            PriceOfMilk = objCattleDetail.PricePerLitre.ToString();
            TotalProductionMixed = objCattleDetail.TotalProductionMixed.ToString();
            IsSavebtnVisible = false;
            IsUpdate = true;
            ViewCattleDetailspage = true;
            IsCattleDetailspageVisible = true;
            // Empty text becomes null, so these fields match what the add path's null checks treat
            // as "not entered".
            LactatingCount = !string.IsNullOrEmpty(LactatingCount) ? LactatingCount : null;
            DryCount = !string.IsNullOrEmpty(DryCount) ? DryCount : null;
            Cost = !string.IsNullOrEmpty(Cost) ? Cost : null;
            MilkProdPerDay = !string.IsNullOrEmpty(MilkProdPerDay) ? MilkProdPerDay : null;
            MilkUsedInLit = !string.IsNullOrEmpty(MilkUsedInLit) ? MilkUsedInLit : null;
            PriceOfMilk = !string.IsNullOrEmpty(PriceOfMilk) ? PriceOfMilk : null;
            TotalProductionMixed = !string.IsNullOrEmpty(TotalProductionMixed) ? TotalProductionMixed : null;
        }

        /// <summary>
        /// Validates the cattle form, builds a new row, refuses a second row of the same cattle
        /// type, and then resets the form in every case.
        /// </summary>
        private async void SaveCattleDetailsClicked()
        {
            try
            {                
                // No selection: the inline error is shown and the form stays open.
                if (CattleTypeIndex == -1)
                {
                    LiveStockDisplayError("Please select Cattle Type.");
                    return;
                }
                // For index 3 only the daily total, the price and the household milk are required.
                // The checks run in that order and stop at the first one missing.
                if (CattleTypeIndex == 3)
                {
                    // Tests only for null. Empty text passes and is later converted to 0.
                    if (TotalProductionMixed == null)
                    {
                        LiveStockDisplayError("Please enter Total Production in Litre(Per Day).");
                        return;
                    }
                    if (PriceOfMilk == null)
                    {
                        LiveStockDisplayError("Please enter Price Per Litre");
                        return;
                    }
                    if (MilkUsedInLit == null)
                    {
                        LiveStockDisplayError("Please enter Milk in Litre used for Household Consumption (Per Day).");
                        return;
                    }
                }
                // Every other type needs the lactating count, dry count, cost and daily
                // production, checked in that order.
                if (CattleTypeIndex != 3)
                {
                    if (LactatingCount == null)
                    {
                        LiveStockDisplayError("Please enter Lactating Count");
                        return;
                    }
                    if (DryCount == null)
                    {
                        LiveStockDisplayError("Please enter Dry Count");
                        return;
                    }
                    if (Cost == null)
                    {
                        LiveStockDisplayError("Please enter Cost Per Cattle");
                        return;
                    }
                    if (MilkProdPerDay == null)
                    {
                        LiveStockDisplayError("Please enter Milk Prododuction Per Day.");
                        return;
                    }
                }
                // Null or empty inputs are stored as 0. Text that is not an integer throws into
                // the catch, which leaves the form open.
                CattleDetailDTO objCattleDetailDTOs = new CattleDetailDTO();
                // A new GUID identifies the row for later edit and delete lookups.
                objCattleDetailDTOs.CattleDetailUniqueID = System.Guid.NewGuid();
                objCattleDetailDTOs.CattleType = (enumLiveStockCattleType)CattleTypeIndex + 1;
                objCattleDetailDTOs.LactatingCount = !string.IsNullOrEmpty(this.LactatingCount) ? Convert.ToInt32(LactatingCount) : 0;
                objCattleDetailDTOs.DryCount = !string.IsNullOrEmpty(this.DryCount) ? Convert.ToInt32(DryCount) : 0;
                objCattleDetailDTOs.Cost = !string.IsNullOrEmpty(this.Cost) ? Convert.ToInt32(Cost) : 0;
                objCattleDetailDTOs.MilkProduction = !string.IsNullOrEmpty(this.MilkProdPerDay) ? Convert.ToInt32(MilkProdPerDay) : 0;
                objCattleDetailDTOs.HouseholdConsumption = !string.IsNullOrEmpty(this.MilkUsedInLit) ? Convert.ToInt32(MilkUsedInLit) : 0;
                objCattleDetailDTOs.PricePerLitre = !string.IsNullOrEmpty(this.PriceOfMilk) ? Convert.ToInt32(PriceOfMilk) : 0;
                objCattleDetailDTOs.TotalProductionMixed = !string.IsNullOrEmpty(this.TotalProductionMixed) ? Convert.ToInt32(TotalProductionMixed) : 0;
                
                // Only one of the four checks can match, since the new row has one type. If a row
                // of that type already exists, an alert is shown and the new row is not added.
                bool isDupl = false;
                // Example: with a Buffalo row already in the list, adding another Buffalo sets
                // isDupl, shows the alert and skips the Add below.
                if (objCattleDetailDTOs.CattleType == enumLiveStockCattleType.Mixed)
                {
                    isDupl = lstcattleDetailDTOs.Where(i => i.CattleType == enumLiveStockCattleType.Mixed).Count() > 0;
                    if (isDupl)
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("Alert", "You can't add more than one Mixed.", "ok");
                        ViewCattleDetailspage = false;
                    }
                }
                if (objCattleDetailDTOs.CattleType == enumLiveStockCattleType.CrossBreed)
                {
                    isDupl = lstcattleDetailDTOs.Where(i => i.CattleType == enumLiveStockCattleType.CrossBreed).Count() > 0;
                    if (isDupl)
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("Alert", "You can't add more than one Crossbreed.", "ok");
                        ViewCattleDetailspage = false;
                    }
                }
                if (objCattleDetailDTOs.CattleType == enumLiveStockCattleType.Buffalo)
                {
                    isDupl = lstcattleDetailDTOs.Where(i => i.CattleType == enumLiveStockCattleType.Buffalo).Count() > 0;
                    if (isDupl)
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("Alert", "You can't add more than one Buffalo.", "ok");
                        ViewCattleDetailspage = false;
                    }
                }
                if (objCattleDetailDTOs.CattleType == enumLiveStockCattleType.DesiCow)
                {
                    isDupl = lstcattleDetailDTOs.Where(i => i.CattleType == enumLiveStockCattleType.DesiCow).Count() > 0;
                    if (isDupl)
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("Alert", "You can't add more than one DesiCow.", "ok");
                        ViewCattleDetailspage = false;
                    }
                }

                // The row is added only when no row of its type exists, so the list never holds
                // two rows of the same type through this path.
                if (!isDupl)
                {
                    lstcattleDetailDTOs.Add(objCattleDetailDTOs);
                }
                
                // Runs whether or not the row was added, so the form closes and clears in both
                // cases.
                IsSavebtnVisible = false;
                ViewCattleDetailspage = false;
                ErrorlivestockVisible = false;
                IsCattleDetailspageVisible = false;
                CattleTypeIndex = -1;
                LactatingCount = null;
                DryCount = null;
                Cost = null;
                MilkProdPerDay = null;
                MilkUsedInLit = null;
                PriceOfMilk = null;
                TotalProductionMixed = null;
            }
            catch (System.Exception ex)
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Opens an empty cattle form in add mode, unless a save is in progress.
        /// </summary>
        private void ShowCattleTypeClicked()
        {
            // While IsLoading is true the button does nothing, so a new form cannot open during
            // the final save.
            if (!IsLoading)
            {
                CattleDetailsBgColor = new Color(0, 0, 0, 0.5);
                IsUpdate = false;
                IsSavebtnVisible = true;
                ViewCattleDetailspage = true;
                IsCattleDetailspageVisible = true;
                ErrorlivestockVisible = false;
                CattleTypeIndex = -1;
                LactatingCount = null;
                DryCount = null;
                Cost = null;
                MilkProdPerDay = null;
                MilkUsedInLit = null;
                PriceOfMilk = null;
            }
        }

        #endregion

        /// <summary>
        /// Reads the IDs for the save payload and, when "camdata" is present, fills every field and
        /// list from the saved assessment.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            // Any parameter present means "TaskModel" and "EntityId" are both expected and cast
            // straight to int.
            if (parameters.Count > 0)
            {
                TaskDataId = (int)parameters["TaskModel"];
                EntityId = (int)parameters["EntityId"];
                // Without "camdata" the page starts empty, with the lists and defaults set in the
                // constructor.
                if (parameters.ContainsKey("camdata"))
                {
                    objLeadDetailCAMVMDTO = parameters["camdata"] as LeadDetailCAMVMDTO;
                    if (objLeadDetailCAMVMDTO != null)
                    {
                        // Every read below uses null-conditional access, so a missing level gives
                        // null instead of throwing.
                        if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO != null)
                        {
                            // The saved enum value minus one becomes the picker index. Value 1
                            // gives 0. If any level is null, the int? result is null and the
                            // current SoldMilkIndex is kept.
                            SoldMilkIndex = ((int?)objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objCattleStockDTO?.IsMilkSold - 1) ?? SoldMilkIndex;
                            // A missing value becomes string.Empty and a present one becomes its
                            // decimal text, so the field shows either blank or the number.
                            MonthlyCstOfMaintain = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objCattleStockDTO?.TotalCattleMaintenance != null ? objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objCattleStockDTO?.TotalCattleMaintenance.ToString() : string.Empty;
                            MonthlyHouseholdExpense = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objCattleStockDTO?.MonthlyHouseholdExpense != null ? objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objCattleStockDTO?.MonthlyHouseholdExpense.ToString() : string.Empty;
                            // The saved collections replace the lists, or new empty ones are used,
                            // so the rest of the page never works with a null list.
                            this.lstcattleDetailDTOs = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objCattleStockDTO?.lstCattleDetailDTOs ?? new ObservableCollection<CattleDetailDTO>();
                            this.lstLiveStockAdditionalIncomeDTO = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockAdditionalIncomeDTOs ?? new ObservableCollection<LiveStockAdditionalIncomeDTO>();
                            this.lstExpenseAssessmentDTO = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.lstExpenseAssessmentDTOs ?? new ObservableCollection<ExpenseAssessmentDTO>();
                            // Saving rows are matched by type. SingleOrDefault expects at most one
                            // row per type and throws if a type appears twice.
                            if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockSavingDetailDTOs != null)
                            {
                                // A missing row of a type leaves its field as string.Empty, which
                                // GetSavingDetailsServiceDTO later sends as 0.
                                fdAmount = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockSavingDetailDTOs?.SingleOrDefault(i => i.SavingDetail == enumSavingDetailTypes.FD) != null ? objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockSavingDetailDTOs?.SingleOrDefault(i => i.SavingDetail == enumSavingDetailTypes.FD)?.Amount.ToString() : string.Empty;
                                rdAmount = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockSavingDetailDTOs?.SingleOrDefault(i => i.SavingDetail == enumSavingDetailTypes.RD) != null ? objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockSavingDetailDTOs?.SingleOrDefault(i => i.SavingDetail == enumSavingDetailTypes.RD)?.Amount.ToString() : string.Empty;
                                rdEMI = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockSavingDetailDTOs?.SingleOrDefault(i => i.SavingDetail == enumSavingDetailTypes.RD) != null ? objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockSavingDetailDTOs?.SingleOrDefault(i => i.SavingDetail == enumSavingDetailTypes.RD)?.EMI.ToString() : string.Empty;
                                InsuranceAmount = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockSavingDetailDTOs?.SingleOrDefault(i => i.SavingDetail == enumSavingDetailTypes.Insurance) != null ? objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockSavingDetailDTOs?.SingleOrDefault(i => i.SavingDetail == enumSavingDetailTypes.Insurance)?.Amount.ToString() : string.Empty;
                                InsuranceEMI = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockSavingDetailDTOs?.SingleOrDefault(i => i.SavingDetail == enumSavingDetailTypes.Insurance) != null ? objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockSavingDetailDTOs?.SingleOrDefault(i => i.SavingDetail == enumSavingDetailTypes.Insurance)?.EMI.ToString() : string.Empty;
                                AnyotherAmount = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockSavingDetailDTOs?.SingleOrDefault(i => i.SavingDetail == enumSavingDetailTypes.Anyother) != null ? objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockSavingDetailDTOs?.SingleOrDefault(i => i.SavingDetail == enumSavingDetailTypes.Anyother)?.Amount.ToString() : string.Empty;
                                AnyotherEMI = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockSavingDetailDTOs?.SingleOrDefault(i => i.SavingDetail == enumSavingDetailTypes.Anyother) != null ? objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockSavingDetailDTOs?.SingleOrDefault(i => i.SavingDetail == enumSavingDetailTypes.Anyother)?.EMI.ToString() : string.Empty;
                            }
                            // The asset figures are copied into their text fields only when the
                            // saved asset record exists.
                            if (objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockAssetDetailDTOs != null)
                            {
                                AgricultureLand = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockAssetDetailDTOs?.AgricultureLand != null ? objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockAssetDetailDTOs?.AgricultureLand.ToString() : string.Empty;
                                House = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockAssetDetailDTOs?.House != null ? objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockAssetDetailDTOs?.House.ToString() : string.Empty;
                                Vehicle = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockAssetDetailDTOs?.vehicle != null ? objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockAssetDetailDTOs?.vehicle.ToString() : string.Empty;
                                AssetCash = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockAssetDetailDTOs?.Cash != null ? objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockAssetDetailDTOs?.Cash.ToString() : string.Empty;
                                AssetOther = objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockAssetDetailDTOs?.Others != null ? objLeadDetailCAMVMDTO?.objLeadDetailCAM?.objLeadDetailCAMDataDTO?.objCAMLiveStockDTO?.objLiveStockAssetDetailDTOs?.Others.ToString() : string.Empty;
                            }
                            // Loaded rows get new GUIDs so the SingleOrDefault lookups in the
                            // Update handlers always find exactly one match.
                            if (lstExpenseAssessmentDTO.Count > 0)
                            {
                                foreach (var itms in lstExpenseAssessmentDTO)
                                {
                                    itms.UniqueExpenseId = Guid.NewGuid();
                                }
                            }
                            if (lstLiveStockAdditionalIncomeDTO.Count > 0)
                            {
                                foreach (var itms in lstLiveStockAdditionalIncomeDTO)
                                {
                                    itms.UniqueAdditionalIncomeId = Guid.NewGuid();
                                }
                            }
                            // Cattle rows likewise get fresh IDs for
                            // IncomeAssessementActionClicked and UpdateCattleDetailsClicked.
                            if (lstcattleDetailDTOs.Count > 0)
                            {
                                foreach (var itms in lstcattleDetailDTOs)
                                {
                                    itms.CattleDetailUniqueID = Guid.NewGuid();
                                }
                            }
                        }
                    }
                }
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        #region Segment Saving 
        /// <summary>
        /// Turns the saving text fields into four typed rows, in the order RD, FD, Insurance,
        /// Anyother, for the save payload.
        /// </summary>
        private List<LiveStockSavingDetailDTO> GetSavingDetailsServiceDTO(LeadDetailCAMVMDTO objLeadDetailCAMVMDTO)
        {
            List<LiveStockSavingDetailDTO> objLiveStockSavingDetailDTOs = new List<LiveStockSavingDetailDTO>
            {
                new LiveStockSavingDetailDTO
                {
                    // Null or empty text becomes 0. int.Parse throws FormatException on other
                    // non-numeric text, and the caller's catch turns that into an alert.
                    SavingDetail = enumSavingDetailTypes.RD,
                    EMI = !string.IsNullOrEmpty(rdEMI) ? int.Parse(rdEMI) : 0,
                    Amount = !string.IsNullOrEmpty(rdAmount) ?  int.Parse(rdAmount) : 0
                },
                new LiveStockSavingDetailDTO
                {
                    SavingDetail = enumSavingDetailTypes.FD,
                   Amount = !string.IsNullOrEmpty(fdAmount) ? int.Parse(fdAmount) : 0
                },
                new LiveStockSavingDetailDTO
                {
                    SavingDetail = enumSavingDetailTypes.Insurance,
                    Amount = !string.IsNullOrEmpty(InsuranceAmount) ? int.Parse(InsuranceAmount) : 0,
                    EMI = !string.IsNullOrEmpty(InsuranceEMI) ? int.Parse(InsuranceEMI) : 0
                },
                new LiveStockSavingDetailDTO
                {
                    SavingDetail = enumSavingDetailTypes.Anyother,
                    Amount = !string.IsNullOrEmpty(AnyotherAmount) ? int.Parse(AnyotherAmount) : 0,
                    EMI = !string.IsNullOrEmpty(AnyotherEMI) ? int.Parse(AnyotherEMI) : 0
                }
            };
            // The FD row sets only Amount, so its EMI keeps the DTO's default value.
            return objLiveStockSavingDetailDTOs;
        }
        #endregion
    }
}
