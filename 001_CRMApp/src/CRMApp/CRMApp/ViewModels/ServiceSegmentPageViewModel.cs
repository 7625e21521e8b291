/*
 * Holds the state and commands behind a service-segment assessment form that has three pop-up
 * sub-forms over the main form: inventory items, income-estimation items and loan
 * (fixed-obligation) entries. The constructor fills the picker option lists from enums and binds
 * every command to a private handler. The loan handlers share the Bus* entry fields, LoanTypeIndex
 * and UniqueLoanTypeId: EditLoanType copies an entry into them, UpdateLoanType writes them back to
 * the entry with that id, and SaveLoanType builds a new entry from them. Save, update and both
 * close handlers hide the pop-up, return the IsSave/IsUpdate pair to add mode and clear the entry
 * fields.
 */
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using Plugin.Media;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public partial class ServiceSegmentPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Text options for the form's pickers, filled in the constructor from the matching enums;
        /// a picker's selected position indexes into these lists.
        /// </summary>
        List<string> _lstBusinessType = new List<string>();
        List<string> _lstLoanType = new List<string>();
        List<string> _lstPayment = new List<string>();
        List<string> _lstTradingBus = new List<string>();
        List<string> _lstCyclinderSize = new List<string>();
        List<string> _lstDailyRegister = new List<string>();
        List<string> _lstDigitalPayments = new List<string>();
        List<string> _lstTieUpDelivery = new List<string>();
        /// <summary>
        /// Selected-index backing fields start at -1, which a Xamarin.Forms Picker treats as
        /// nothing selected.
        /// </summary>
        int _DailyRegisterIndex = -1;
        int _DeliveryIndex = -1;
        int _LoanTypeIndex = -1;
        int _CyclinderIndex = -1;
        int _BusinessIndex = -1;
        int _PaymentIndex = -1;
        int _DigitPaymentIndex = -1;
        int _BusTradingIndex = -1;
        List<string> _lstWeeklyOffDay = new List<string>();

        /// <summary>
        /// Index into _lstWeeklyOffDay, -1 while no day is chosen.
        /// </summary>
        int _WeeklyOffDay = -1;

        int _MaxCustVisit = -1;

        bool _IsServiceEnabled = true;
        List<string> _lstUnit = new List<string>();
        int _UnitIndex = -1;
        /// <summary>
        /// Observable collections, so adding, removing or replacing an item raises
        /// CollectionChanged and any list bound to them redraws without the whole collection being
        /// reassigned.
        /// </summary>
        ObservableCollection<AssessmentServiceDTO> _lstAssessmentServiceDTO = new ObservableCollection<AssessmentServiceDTO>();
        /// <summary>
        /// Starts in add mode (IsSave true); the edit handlers set it false alongside IsUpdate
        /// true, and every save, update and close handler sets it back to true.
        /// </summary>
        bool _IsSave = true;
        int _IncomeUnitIndex = -1;
        ObservableCollection<IncomeEstimationServiceDTO> _lstIncomeEstimationServiceDTO = new ObservableCollection<IncomeEstimationServiceDTO>();
        ObservableCollection<FixedObligationsServiceDTO> _lstFixedObligationsServiceDTO = new ObservableCollection<FixedObligationsServiceDTO>();

        public string ChitEMILeft
        {
            get
            {
                return _ChitEMILeft;
            }
            set
            {
                SetProperty(ref _ChitEMILeft, value);
            }
        }
        public string ChitOutstandingAmount
        {
            get
            {
                return _ChitOutstandingAmount;
            }
            set
            {
                SetProperty(ref _ChitOutstandingAmount, value);
            }
        }
        public string chitEMI
        {
            get
            {
                return _chitEMI;
            }
            set
            {
                SetProperty(ref _chitEMI, value);
            }
        }
        /// <summary>
        /// Id of the loan entry loaded by EditLoanType; UpdateLoanType uses it to find that same
        /// entry in lstFixedObligationsServiceDTO.
        /// </summary>
        public Guid UniqueLoanTypeId
        {
            get
            {
                return _UniqueLoanTypeId;
            }
            set
            {
                SetProperty(ref _UniqueLoanTypeId, value);
            }
        }
        public string fdAmount
        {
            get
            {
                return _fdAmount;
            }
            set
            {
                SetProperty(ref _fdAmount, value);
            }
        }
        public string rdEMI
        {
            get
            {
                return _rdEMI;
            }
            set
            {
                SetProperty(ref _rdEMI, value);
            }
        }
        public string rdAmount
        {
            get
            {
                return _rdAmount;
            }
            set
            {
                SetProperty(ref _rdAmount, value);
            }
        }
        public string InsuranceAmount
        {
            get
            {
                return _InsuranceAmount;
            }
            set
            {
                SetProperty(ref _InsuranceAmount, value);
            }
        }
        public string InsuranceEMI
        {
            get
            {
                return _InsuranceEMI;
            }
            set
            {
                SetProperty(ref _InsuranceEMI, value);
            }
        }
        public string AnyotherAmount
        {
            get
            {
                return _AnyotherAmount;
            }
            set
            {
                SetProperty(ref _AnyotherAmount, value);
            }
        }
        public string AnyotherEMI
        {
            get
            {
                return _AnyotherEMI;
            }
            set
            {
                SetProperty(ref _AnyotherEMI, value);
            }
        }
        /// <summary>
        /// Each command is given its handler in the constructor.
        /// </summary>
        public ICommand AddInventoryCalculation { get; set; }
        public ICommand AddIncomeEstimation { get; set; }
        public ICommand SaveServiceSegment { get; set; }
        public ICommand SaveInventory { get; set; }
        public ICommand SaveIncomeEstimation { get; set; }
        public ICommand CloseInventoryCommand { get; set; }
        public ICommand CloseIIncomeCommand { get; set; }
        public ICommand BusinessTypeChangedCommand { get; set; }
        public ICommand CaptureServiceUploadCommand { get; set; }
        public ICommand CancelServiceSelectedCommand { get; set; }
        public ICommand ServiceCameraSelectedCommand { get; set; }
        public ICommand ServiceGallerySelectedCommand { get; set; }
        /// <summary>
        /// Single PDFImages instance held for the service document capture flow.
        /// </summary>
        private PDFImages Servicedocs = new PDFImages();
        public bool ServiceCamAction
        {
            get
            {
                return _ServiceCamAction;
            }
            set
            {
                SetProperty(ref _ServiceCamAction, value);
            }
        }
        private List<PDFImages> _lstServiceImages = new List<PDFImages>();
        /// <summary>
        /// Prism's SetProperty raises PropertyChanged only when the new value differs from the old
        /// one, so adding to the existing list gives no notification; only assigning a different
        /// list does.
        /// </summary>
        public List<PDFImages> lstServiceImages
        {
            get
            {
                return _lstServiceImages;
            }
            set
            {
                SetProperty(ref _lstServiceImages, value);
            }
        }
        public List<UploadDocument> lstServiceUploadImages
        {
            get
            {
                return _lstServiceUploadImages;
            }
            set
            {
                SetProperty(ref _lstServiceUploadImages, value);
            }
        }

        public int ServiceImageLbl
        {
            get
            {
                return _ServiceImageLbl;
            }
            set
            {
                SetProperty(ref _ServiceImageLbl, value);
            }
        }

        /// <summary>
        /// Each dictionary maps an enum member's integer value to its description text; the picker
        /// lists are built from the values, so a list position can be matched back to a key.
        /// </summary>
        Dictionary<int, string> businessType = new Dictionary<int, string>();
        Dictionary<int, string> paymentType = new Dictionary<int, string>();
        Dictionary<int, string> tradingBusType = new Dictionary<int, string>();
        Dictionary<int, string> CyclinderSize = new Dictionary<int, string>();
        Dictionary<int, string> DailyRegister = new Dictionary<int, string>();
        Dictionary<int, string> DigitalPayment = new Dictionary<int, string>();
        Dictionary<int, string> TieUpDelivery = new Dictionary<int, string>();
        Dictionary<int, string> Unit = new Dictionary<int, string>();
        Dictionary<int, string> LoanType = new Dictionary<int, string>();
        Dictionary<int, string> CoApplicantBouncing = new Dictionary<int, string>();
        Dictionary<int, string> ApplicantBanking = new Dictionary<int, string>();
        Dictionary<int, string> CoApplicantBanking = new Dictionary<int, string>();
        Dictionary<int, string> weeklyOffDay = new Dictionary<int, string>();
        public ICommand EditServiceInventory { get; set; }
        public ICommand UpdateInventory { get; set; }
        public ICommand DeleteServiceInventory { get; set; }
        public ICommand EditServiceIncomeEstimation { get; set; }
        public ICommand UpdateIncomeEstimation { get; set; }
        public ICommand DeleteServiceIncomeEstimation { get; set; }
        public ICommand CloseUpdateIncomeCommand { get; set; }
        public ICommand CloseUpdateInventoryCommand { get; set; }
        public ICommand AddLoanTypes { get; set; }
        public ICommand CloseLoanTypeCommand { get; set; }
        public ICommand CloseUpdateLoanTypeCommand { get; set; }
        public ICommand SaveLoanTypeData { get; set; }
        public ICommand UpdateLoanTypeData { get; set; }
        public ICommand DeleteLoanTypeData { get; set; }
        public ICommand EditLoanTypeData { get; set; }
        #region constructor
        /// <summary>
        /// Wires every command to its handler, then builds each picker list from an enum so the
        /// lists are ready before the page binds to them.
        /// </summary>
        public ServiceSegmentPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Service";
            AddInventoryCalculation = new Command(AddInventory);
            AddIncomeEstimation = new Command(AddIncomeEst);
            SaveInventory = new Command(SaveInventoryCalculation);
            SaveIncomeEstimation = new Command(SaveIncomeEstimationData);
            SaveServiceSegment = new Command(SaveServiceSegmentData);
            CloseInventoryCommand = new Command(CloseInventoryPopUp);
            CloseIIncomeCommand = new Command(CloseIIncomePopUp);
            BusinessTypeChangedCommand = new Command(BusinessTypeCommand);
            CaptureServiceUploadCommand = new Command(CaptureServiceUpload);
            CancelServiceSelectedCommand = new Command(CancelServiceSelected);
            ServiceCameraSelectedCommand = new Command(ServiceCameraChoosen);
            ServiceGallerySelectedCommand = new Command(ServiceGalleryChoosen); 
            // Command<T> passes the bound command parameter, here the row the user tapped, to the
            // handler as a typed argument.
            EditServiceInventory = new Command<AssessmentServiceDTO>(EditServiceInventoryData);
            UpdateInventory = new Command(UpdateInventoryData);
            DeleteServiceInventory = new Command<AssessmentServiceDTO>(DeleteServiceInventoryData);
            EditServiceIncomeEstimation= new Command<IncomeEstimationServiceDTO>(EditServiceIncomeEstimationData);
            UpdateIncomeEstimation = new Command(UpdateIncomeEstimationData);
            DeleteServiceIncomeEstimation= new Command<IncomeEstimationServiceDTO>(DeleteServiceIncomeEstimationData);
            CloseUpdateIncomeCommand = new Command(CloseUpdateIncomePopUp);
            CloseUpdateInventoryCommand = new Command(CloseUpdateInventoryPopUp);
            AddLoanTypes = new Command(AddLoanTypesData);
            CloseLoanTypeCommand = new Command(CloseLoanTypeCommandData);
            CloseUpdateLoanTypeCommand = new Command(CloseUpdateLoanTypeCommandData);
            SaveLoanTypeData = new Command(SaveLoanType);
            UpdateLoanTypeData = new Command(UpdateLoanType);
            DeleteLoanTypeData = new Command<FixedObligationsServiceDTO>(DeleteLoanType);
            EditLoanTypeData = new Command<FixedObligationsServiceDTO>(EditLoanType);

            // Dictionary.Add throws on a repeated key, so two enum members sharing one integer
            // value would make the constructor throw here.
            foreach (enumTypeOfBusinesses res in System.Enum.GetValues(typeof(enumTypeOfBusinesses)))
            {
                businessType.Add((int)res, res.GetEnumDescription().ToString());
            }
            // The list keeps the order in which the dictionary yields its entries, and that list
            // position is what the picker reports as its selected index.
            lstBusinessType = businessType.Select(a => a.Value).ToList();

            foreach (enumEmployeePaid res in System.Enum.GetValues(typeof(enumEmployeePaid)))
            {
                paymentType.Add((int)res, res.GetEnumDescription().ToString());
            }
            lstPayment = paymentType.Select(a => a.Value).ToList();

            foreach (enumTradingBusiness res in System.Enum.GetValues(typeof(enumTradingBusiness)))
            {
                tradingBusType.Add((int)res, res.GetEnumDescription().ToString());
            }
            lstTradingBus = tradingBusType.Select(a => a.Value).ToList();

            foreach (enumSizeOfCylinder res in System.Enum.GetValues(typeof(enumSizeOfCylinder)))
            {
                CyclinderSize.Add((int)res, res.GetEnumDescription().ToString());
            }
            lstCyclinderSize = CyclinderSize.Select(a => a.Value).ToList();

            foreach (enumRegisterMaintenance res in System.Enum.GetValues(typeof(enumRegisterMaintenance)))
            {
                DailyRegister.Add((int)res, res.GetEnumDescription().ToString());
            }
            lstDailyRegister = DailyRegister.Select(a => a.Value).ToList();

            foreach (enumTradingBusiness res in System.Enum.GetValues(typeof(enumTradingBusiness)))
            {
                DigitalPayment.Add((int)res, res.GetEnumDescription().ToString());
            }
            lstDigitalPayments = DigitalPayment.Select(a => a.Value).ToList();

            foreach (enumTradingBusiness res in System.Enum.GetValues(typeof(enumTradingBusiness)))
            {
                TieUpDelivery.Add((int)res, res.GetEnumDescription().ToString());
            }
            lstTieUpDelivery = TieUpDelivery.Select(a => a.Value).ToList();

            foreach (enumUnitTypes res in System.Enum.GetValues(typeof(enumUnitTypes)))
            {
                Unit.Add((int)res, res.GetEnumDescription().ToString());
            }
            lstUnit = Unit.Select(a => a.Value).ToList();

            foreach (enumLoanTypes res in System.Enum.GetValues(typeof(enumLoanTypes)))
            {
                LoanType.Add((int)res, res.GetEnumDescription().ToString());
            }
            lstLoanType = LoanType.Select(a => a.Value).ToList();

            foreach (Days res in System.Enum.GetValues(typeof(Days)))
            {
                weeklyOffDay.Add((int)res, res.GetEnumDescription().ToString());
            }
            lstWeeklyOffDay = weeklyOffDay.Select(a => a.Value).ToList();
        }
        #endregion


        /// <summary>
        /// Loads the tapped loan entry into the shared entry fields and opens the loan pop-up in
        /// update mode. A null argument skips the loading but still opens the pop-up, showing
        /// whatever the fields already hold.
        /// </summary>
        private void EditLoanType(FixedObligationsServiceDTO objFixedObligationsServiceDTO)
        {
            try
            {
                if (objFixedObligationsServiceDTO != null)
                {
                    UniqueLoanTypeId = objFixedObligationsServiceDTO.UniqueLoanTypeId;
                    // The picker index is one less than the enum value; an entry with LoanType
                    // value 3 selects position 2, and UpdateLoanType adds the 1 back.
                    LoanTypeIndex = (int)objFixedObligationsServiceDTO.LoanType - 1;
                    // Numbers are shown as text because the entry fields are strings, and they are
                    // parsed again on update.
                    BusEMI = objFixedObligationsServiceDTO.FixedObligationTypesDTO.EMI.ToString();
                    BusLoanAmount = objFixedObligationsServiceDTO.FixedObligationTypesDTO.LoanAmount.ToString();
                    BusEMILeft = objFixedObligationsServiceDTO.FixedObligationTypesDTO.NoOfLeftEMI.ToString();
                    BusOutstandingAmount = objFixedObligationsServiceDTO.FixedObligationTypesDTO.OutstandingAmount.ToString();
                    BusTenure = objFixedObligationsServiceDTO.FixedObligationTypesDTO.Tenure.ToString();
                }
                // Show the loan pop-up over the main form and hide the inventory and income
                // pop-ups, so only one sub-form is visible.
                IsLoanTypesVisible = true;
                IsServiceSegment = true;
                IsIncomeEstimationVisible = false;
                IsInventoryVisible = false;
                IsSave = false;
                IsUpdate = true;
                // Semi-transparent black (alpha 0.5) backdrop that dims the form behind the
                // pop-up.
                ServiceSegmentBgColor = new Color(0, 0, 0, 0.5);

            }
            catch (Exception ex)
            {
                // Any exception ends here without a message; the loading indicator is switched off
                // and the pop-up state stays as far as it was set.
                IsLoading = false;

            }
        }

        /// <summary>
        /// Asks for confirmation, then removes the given loan entry from the bound collection;
        /// answering No leaves the list as it is.
        /// </summary>
        private async void DeleteLoanType(FixedObligationsServiceDTO objFixedObligationsServiceDTO)
        {
            try
            {
                var answer = await Application.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this Item?", "Yes", "No");
                if (answer)
                {
                    // IndexOf finds the entry by equality; for an entry not in the list it returns
                    // -1, RemoveAt then throws, and the empty catch swallows it.
                    int index = (lstFixedObligationsServiceDTO.IndexOf(objFixedObligationsServiceDTO));
                    lstFixedObligationsServiceDTO.RemoveAt(index);

                }

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Writes the entry fields back into the loan entry chosen by EditLoanType, then closes the
        /// pop-up and clears the fields. Any failure lands in the catch before the clean-up steps,
        /// so the pop-up stays open with the user's input.
        /// </summary>
        private void UpdateLoanType()
        {
            try
            {
                // SingleOrDefault returns null when no entry has this id and throws when more than
                // one does; ids come from Guid.NewGuid in SaveLoanType, so each entry has its own.
                var editFixedObligationsServiceDTO = lstFixedObligationsServiceDTO.SingleOrDefault(x => x.UniqueLoanTypeId == UniqueLoanTypeId);
                if (editFixedObligationsServiceDTO != null)
                {

                    // Reverses the edit mapping: picker index 2 becomes enum value 3.
                    editFixedObligationsServiceDTO.LoanType = (enumLoanTypes)(LoanTypeIndex + 1);
                    // An empty or null field is stored as 0; text that is not a whole number in
                    // Int32 range makes Convert.ToInt32 throw, which ends the update in the catch.
                    editFixedObligationsServiceDTO.FixedObligationTypesDTO.EMI = (!string.IsNullOrEmpty(BusEMI)) ? Convert.ToInt32(BusEMI) : 0;
                    editFixedObligationsServiceDTO.FixedObligationTypesDTO.LoanAmount = (!string.IsNullOrEmpty(BusLoanAmount)) ? Convert.ToInt32(BusLoanAmount) : 0;
                    editFixedObligationsServiceDTO.FixedObligationTypesDTO.NoOfLeftEMI = (!string.IsNullOrEmpty(BusEMILeft)) ? Convert.ToInt32(BusEMILeft) : 0;
                    editFixedObligationsServiceDTO.FixedObligationTypesDTO.OutstandingAmount = (!string.IsNullOrEmpty(BusOutstandingAmount)) ? Convert.ToInt32(BusOutstandingAmount) : 0;
                    editFixedObligationsServiceDTO.FixedObligationTypesDTO.Tenure = (!string.IsNullOrEmpty(BusTenure)) ? Convert.ToInt32(BusTenure) : 0;


                }

                // Reassigning the same object to its slot makes the ObservableCollection raise a
                // Replace notification, so bound views redraw the row whose fields were changed in
                // place. If no entry was found, IndexOf(null) gives -1 and the indexer throws into
                // the catch.
                var index = lstFixedObligationsServiceDTO.IndexOf(editFixedObligationsServiceDTO);
                lstFixedObligationsServiceDTO[index] = editFixedObligationsServiceDTO;
             
                // Return to the main form in add mode and clear the loan fields so the next add
                // starts empty.
                IsLoanTypesVisible = false;
                IsServiceSegment = false;
                IsIncomeEstimationVisible = false;
                IsInventoryVisible = false;
                IsSave = true;
                IsUpdate = false;
                LoanTypeIndex = -1;
                BusEMI = null;
                BusLoanAmount = null;
                BusEMILeft = null;
                BusOutstandingAmount = null;
                BusTenure = null;



            }
            catch (Exception ex)
            {
                IsLoading = false;

            }
        }

        /// <summary>
        /// Builds a new loan entry from the entry fields and appends it to the bound collection,
        /// then closes the pop-up and clears the fields. A parse failure jumps to the catch before
        /// the Add, so nothing partial is appended.
        /// </summary>
        private void SaveLoanType()
        {
            try
            {
                FixedObligationsServiceDTO objFixedObligationsServiceDTO = new FixedObligationsServiceDTO();
                // A fresh id lets EditLoanType and UpdateLoanType find this entry later even when
                // another entry has the same values.
                objFixedObligationsServiceDTO.UniqueLoanTypeId = System.Guid.NewGuid();
                // Picker index plus one gives the enum value; with nothing selected (-1) the
                // stored LoanType is 0.
                objFixedObligationsServiceDTO.LoanType = (enumLoanTypes)(LoanTypeIndex + 1);
                objFixedObligationsServiceDTO.FixedObligationTypesDTO = new FixedObligationTypesDTO();
                if (objFixedObligationsServiceDTO.FixedObligationTypesDTO != null)
                {

                    // Same parsing rule as UpdateLoanType: blank gives 0, non-numeric or
                    // out-of-range text throws.
                    objFixedObligationsServiceDTO.FixedObligationTypesDTO.EMI = (!string.IsNullOrEmpty(BusEMI)) ? Convert.ToInt32(BusEMI) : 0;
                    objFixedObligationsServiceDTO.FixedObligationTypesDTO.LoanAmount = (!string.IsNullOrEmpty(BusLoanAmount)) ? Convert.ToInt32(BusLoanAmount) : 0;
                    objFixedObligationsServiceDTO.FixedObligationTypesDTO.NoOfLeftEMI = (!string.IsNullOrEmpty(BusEMILeft)) ? Convert.ToInt32(BusEMILeft) : 0;
                    objFixedObligationsServiceDTO.FixedObligationTypesDTO.OutstandingAmount = (!string.IsNullOrEmpty(BusOutstandingAmount)) ? Convert.ToInt32(BusOutstandingAmount) : 0;
                    objFixedObligationsServiceDTO.FixedObligationTypesDTO.Tenure = (!string.IsNullOrEmpty(BusTenure)) ? Convert.ToInt32(BusTenure) : 0;


                }
                // Added only after every field parsed, so the list never holds a half-filled
                // entry.
                lstFixedObligationsServiceDTO.Add(objFixedObligationsServiceDTO);
                IsLoanTypesVisible = false;
                IsServiceSegment = false;
                IsIncomeEstimationVisible = false;
                IsInventoryVisible = false;
                IsSave = true;
                IsUpdate = false;
                LoanTypeIndex = -1;
                BusEMI = null;
                BusLoanAmount = null;
                BusEMILeft = null;
                BusOutstandingAmount = null;
                BusTenure = null;
            }
            catch (Exception ex)
            {
                IsLoading = false;

            }
        }

        /// <summary>
        /// Closes the loan pop-up from update mode without writing anything back; the edited entry
        /// stays as it was because the fields were copies.
        /// </summary>
        private void CloseUpdateLoanTypeCommandData()
        {
            IsLoanTypesVisible = false;
            IsServiceSegment = false;
            IsIncomeEstimationVisible = false;
            IsInventoryVisible = false;
            IsSave = true;
            IsUpdate = false;
            LoanTypeIndex = -1;
            BusEMI = null;
            BusLoanAmount = null;
            BusEMILeft = null;
            BusOutstandingAmount = null;
            BusTenure = null;

        }

        /// <summary>
        /// Cancels adding a loan: hides the pop-up, returns to add mode and clears the loan fields.
        /// </summary>
        private void CloseLoanTypeCommandData()
        {
            IsLoanTypesVisible = false;
            IsServiceSegment = false;
            IsIncomeEstimationVisible = false;
            IsInventoryVisible = false;
            IsSave = true;
            IsUpdate = false;
            LoanTypeIndex = -1;
            BusEMI = null;
            BusLoanAmount = null;
            BusEMILeft = null;
            BusOutstandingAmount = null;
            BusTenure = null;
        }

        /// <summary>
        /// Opens the loan pop-up in add mode. The fields are not cleared here; they are empty
        /// because every save, update and close handler clears them.
        /// </summary>
        private void AddLoanTypesData()
        {
            IsLoanTypesVisible = true;
            IsServiceSegment = true;
            IsIncomeEstimationVisible = false;
            IsInventoryVisible = false;
            IsSave = true;
            IsUpdate = false;
            ServiceSegmentBgColor = new Color(0, 0, 0, 0.5);
        }

        /// <summary>
        /// Leaves inventory editing without saving: hides the pop-ups and the error message, clears
        /// the inventory fields and unit picker, and returns to add mode.
        /// </summary>
        private void CloseUpdateInventoryPopUp()
        {
            IsInventoryVisible = false;
            ErrorServiceVisible = false;
            IsServiceSegment =  false;
            IsIncomeEstimationVisible = false;
            // The item name is cleared to an empty string while the numeric fields are set to
            // null.
            ItemValue = string.Empty;
            QuantityValue = null;
            PurchasePriseValue = null;
            UnitIndex = -1;
            IsSave = true;
            IsUpdate = false;
        }

        /// <summary>
        /// Leaves income-estimation editing without saving: hides the pop-ups and the error
        /// message, clears every income field including the unit picker, and returns to add mode.
        /// </summary>
        private void CloseUpdateIncomePopUp()
        {
            IsInventoryVisible = false;
            ErrorServiceVisible = false;
            IsServiceSegment = false;
            IsIncomeEstimationVisible = false;
            ItemsName = string.Empty;
            IncomeUnitIndex = -1;
            UnitSalePrice = null;
            RawMaterialCost = null;
            DirectLabourCost = null;
            OtherDirectCost = null;
            NoOfUnitPerDay = null;
            IsSave = true;
            IsUpdate = false;
        }
        /// <summary>
        /// Asks for confirmation, then removes the given income-estimation row from its bound
        /// collection; answering No leaves the list unchanged.
        /// </summary>
        private async void DeleteServiceIncomeEstimationData(IncomeEstimationServiceDTO objIncomeEstimationServiceDTO)
        {
            try
            {
                var answer = await Application.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this Item?", "Yes", "No");
                if (answer)
                {
                    // A row not in the collection gives index -1, RemoveAt throws, and the empty
                    // catch swallows it, so the list stays unchanged.
                    var index= (lstIncomeEstimationServiceDTO.IndexOf(objIncomeEstimationServiceDTO));
                    lstIncomeEstimationServiceDTO.RemoveAt(index);
                       
                }

            }
            catch (Exception ex)
            {

            }
        }
    }
}
