/*
 * Holds the state and actions behind the manufacturing screens: observable collections of raw,
 * semi-finished and finished material entries, products, seasonality rows, sales, purchase and
 * wage bills and fixed liabilities. Each collection is replaced through Prism's SetProperty, so
 * bound views refresh when a whole list is swapped. The constructor binds the commands to their
 * handlers and fills the date-unit and loan-type pick lists from enum descriptions. Products and
 * the raw-material product list are linked by name: EditProductPageData loads a product into the
 * bound inputs and UpdateProductPageData writes them back, and both edit and delete are refused
 * while an entry in lstRawMaterialDTO still carries that name. Failures are reported to App Center
 * Crashes.
 */
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Authentication;
using System.Net.Security;
using CRMApp.Models;
using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using CRMApp.UtilityComponents;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CRMApp.Models.CRM;
using CRMApp.Views.CRM;
using Xamarin.Essentials;
using Telerik.XamarinForms.Common.Model;
using Newtonsoft.Json;
using CRMApp.Views;

namespace CRMApp.ViewModels
{
    public partial class ManufacturingViewModel : BindableBase, INavigationAware
    {
        #region Private Variable
        /// <summary>
        /// Starts at -1, which is not a valid position in lstDate, until a selection is stored;
        /// _typeOfLoanIndex uses the same starting value for TypeOfLoan.
        /// </summary>
        private int _DateIndex = -1;
        private List<string> _lstDate = new List<string>();
        /// <summary>
        /// Set to the moment the view model is constructed, not to a date the user has picked.
        /// </summary>
        private DateTime _Date = DateTime.Now;
        private bool _IsEditProductVisible = true;
        private List<string> _typeOfLoan = new List<string>();
        int _typeOfLoanIndex = -1;
        /// <summary>
        /// Map each enum member's integer value to its description text; the constructor fills both
        /// dictionaries and copies their texts into lstDate and TypeOfLoan.
        /// </summary>
        Dictionary<int, string> Dates = new Dictionary<int, string>();
        Dictionary<int, string> typeOfLoan = new Dictionary<int, string>();
        /// <summary>
        /// Product names kept alongside the product list; UpdateProductPageData renames the
        /// matching entry here when a product's type changes.
        /// </summary>
        private ObservableCollection<string> _LstProdName = new ObservableCollection<string>();
        private ObservableCollection<ManufacturingProductDTO> _LstManufacturingProductDTO = new ObservableCollection<ManufacturingProductDTO>();


        private ObservableCollection<RawMaterialDataDTO> _lstRawMaterialDataDTO = new ObservableCollection<RawMaterialDataDTO>();
        /// <summary>
        /// Assigning a new collection goes through SetProperty so the view rebinds, while adds and
        /// removals on the existing collection are announced by ObservableCollection itself.
        /// </summary>
        public ObservableCollection<RawMaterialDataDTO> lstRawMaterialDataDTO
        {
            get { return _lstRawMaterialDataDTO; }
            set { SetProperty(ref _lstRawMaterialDataDTO, value); }
        }

        private ObservableCollection<SemiFinishedDataDTO> _lstSemiFinishedDataDTO = new ObservableCollection<SemiFinishedDataDTO>();
        public ObservableCollection<SemiFinishedDataDTO> lstSemiFinishedDataDTO
        {
            get { return _lstSemiFinishedDataDTO; }
            set { SetProperty(ref _lstSemiFinishedDataDTO, value); }
        }

        private ObservableCollection<FinishedDataDTO> _lstFinishedDataDTO = new ObservableCollection<FinishedDataDTO>();
        public ObservableCollection<FinishedDataDTO> lstFinishedDataDTO
        {
            get { return _lstFinishedDataDTO; }
            set { SetProperty(ref _lstFinishedDataDTO, value); }
        }
        public ObservableCollection<RawMaterialProdDTO> lstProductTypeDataDTO
        {
            get { return _lstProductTypeDataDTO; }
            set { SetProperty(ref _lstProductTypeDataDTO, value); }
        }
        private ObservableCollection<RawMaterialProdDTO> _lstProductTypeDataDTO = new ObservableCollection<RawMaterialProdDTO>();

        private ObservableCollection<MSeasonilityDTO> _lstSeasonilityDTO = new ObservableCollection<MSeasonilityDTO>();
        /// <summary>
        /// Seeds the list lazily on read: when it is empty, one Peak, one Low and one Normal entry
        /// are added, each with its own new Guid. An empty collection assigned through the setter
        /// is therefore refilled with the same three rows the next time it is read.
        /// </summary>
        public ObservableCollection<MSeasonilityDTO> lstSeasonilityDTOData
        {
            get
            {
                if (_lstSeasonilityDTO.Count == 0)
                {
                    _lstSeasonilityDTO.Add(new MSeasonilityDTO { SeasonilityType = enuSeasonility.Peak, UniqueId = Guid.NewGuid()});
                    _lstSeasonilityDTO.Add(new MSeasonilityDTO { SeasonilityType = enuSeasonility.Low, UniqueId = Guid.NewGuid() });
                    _lstSeasonilityDTO.Add(new MSeasonilityDTO { SeasonilityType = enuSeasonility.Normal, UniqueId = Guid.NewGuid() });
                }
                return _lstSeasonilityDTO;
            }
            set { SetProperty(ref _lstSeasonilityDTO, value); }
        }
        /// <summary>
        /// Sales, purchase and wage bills share the MBillsDTO type and are told apart only by the
        /// collection that holds them.
        /// </summary>
        private ObservableCollection<MBillsDTO> _lstSalesBillsDTO = new ObservableCollection<MBillsDTO>();
        public ObservableCollection<MBillsDTO> lstSalesBillsDTO
        {
            get
            {
                return _lstSalesBillsDTO;
            }
            set
            {
                SetProperty(ref _lstSalesBillsDTO, value);
            }
        }
        private ObservableCollection<MBillsDTO> _lstMPurchasesBillDTO = new ObservableCollection<MBillsDTO>();
        public ObservableCollection<MBillsDTO> lstMPurchasesBillDTO
        {
            get
            {
                return _lstMPurchasesBillDTO;
            }
            set
            {
                SetProperty(ref _lstMPurchasesBillDTO, value);
            }
        }

        private ObservableCollection<MBillsDTO> _lstMwageDTO = new ObservableCollection<MBillsDTO>();
        public ObservableCollection<MBillsDTO> lstMwageDTO
        {
            get
            {
                return _lstMwageDTO;
            }
            set
            {
                SetProperty(ref _lstMwageDTO, value);
            }
        }
        private ObservableCollection<RawMaterialProdDTO> _lstRawMaterialDTO = new ObservableCollection<RawMaterialProdDTO>();
        public ObservableCollection<RawMaterialProdDTO> lstRawMaterialDTO
        {
            get
            {
                return _lstRawMaterialDTO;
            }
            set
            {
                SetProperty(ref _lstRawMaterialDTO, value);
            }
        }

        private ObservableCollection<ManufacturingFixedDTO> _lstManufacturingFixedDTO = new ObservableCollection<ManufacturingFixedDTO>();
        public ObservableCollection<ManufacturingFixedDTO> lstManufacturingFixedDTO
        {
            get
            {
                return _lstManufacturingFixedDTO;
            }
            set
            {
                SetProperty(ref _lstManufacturingFixedDTO, value);
            }
        }
        /// <summary>
        /// Bound from the views; handlers built with Command&lt;T&gt; receive the tapped item as
        /// the command parameter, the others take no argument.
        /// </summary>
        public ICommand ShowRowMaterails { get; set; }
        public ICommand BackfrmRowMaterails { get; set; }
        public ICommand SaveRowMaterails { get; set; }
        public ICommand ShowSemiMaterails { get; set; }
        public ICommand BackfrmSemiMaterails { get; set; }
        public ICommand SaveSemiMaterails { get; set; }
        public ICommand ShowFinishedMaterails { get; set; }
        public ICommand BackfrmFinishedMaterails { get; set; }
        public ICommand SaveFinishedMaterails { get; set; }
        public ICommand AddProdType { get; set; }
        public ICommand CreateProduct { get; set; }
        public ICommand BackFrmProduct { get; set; }
        public ICommand SaveProductCreate { get; set; }
        public ICommand SaveManufacturingpage { get; set; }
        public ICommand BackFrmSeasonality { get; set; }
        public ICommand SaveSeasonality{ get; set; }
        public ICommand SeasonalityAction{ get; set; }
        public ICommand ShowSalesDetailsPage { get; set; }
        public ICommand SaveSalesPage { get; set; }
        public ICommand EditSalesPage { get; set; }
        public ICommand BackFrmSalepage { get; set; }
        public ICommand ShowPurchasesPage { get; set; }
        public ICommand SavePurchasesPage { get; set; }
        public ICommand BackFrmPurchase { get; set; }
        public ICommand SaveWagesPage { get; set; }
        public ICommand BackFrmWagesPage { get; set; }
        public ICommand showWagesPage { get; set; }
        public ICommand showProductNamePage { get; set; }
        public ICommand BackFrmProductNamePage { get; set; }
        public ICommand SaveProductNamePage { get; set; }
        public ICommand AddTypeofLoanPage { get; set; }
        public ICommand BackFrmTypeofLoanPage { get; set; }
        public ICommand SaveTypeofLoanPage { get; set; }
        public ICommand ManuFacturingLiabilitieAction { get; set; }  
        public ICommand UpdateLiabilitiePage { get; set; }
        public ICommand DeleteLiveStockLiabilitieAction { get; set; }
        public ICommand DeleteSales { get; set; }
        public ICommand UpdateSalesPage { get; set; }
        public ICommand EditPurchase { get; set; }
        public ICommand DeletePurchase { get; set; }
        public ICommand UpdatePurchase { get; set; }
        public ICommand EditWages { get; set; }
        public ICommand UpdateWages { get; set; }
        public ICommand DeleteWages { get; set; }
        public ICommand EditFinishedPage { get; set; }
        public ICommand UpdateFinishedMaterails { get; set; }
        public ICommand DeleteFinishedProduct { get; set; }
        public ICommand EditSemiFinishedPage { get; set; }
        public ICommand UpdateSemiFinishedMaterails { get; set; }
        public ICommand DeleteSemiFinishedProduct { get; set; }
        public ICommand UpdateRawMaterails { get; set; }
        public ICommand EditRawMaterails { get; set; }
        public ICommand DeleteRawMaterails { get; set; }
        public ICommand EditSeasonality { get; set; }
        public ICommand EditProductPage { get; set; }
        public ICommand UpdateProductPage { get; set; }
        public ICommand EditProductNamePage { get; set; }
        public ICommand DeleteProductPage { get; set; }
        public ICommand DeleteRawMaterialProd { get; set; }


        #endregion

        #region "Constructor"
        /// <summary>
        /// Stores the Prism navigation service, wires the command handlers and builds the two pick
        /// lists from enum metadata.
        /// </summary>
        public ManufacturingViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            ShowRowMaterails = new Command(ShowRawMaterailsClicked);
            BackfrmRowMaterails = new Command(BackfrmRawMaterailsClicked);
            SaveRowMaterails = new Command(SaveRawMaterailsClicked);
            ShowSemiMaterails = new Command(ShowSemiMaterailsClicked);
            BackfrmSemiMaterails = new Command(BackfrmSemiMaterailsClicked);
            SaveSemiMaterails = new Command(SaveSemiMaterailsClicked);
            ShowFinishedMaterails = new Command(ShowFinishedMaterailsClicked);
            BackfrmFinishedMaterails = new Command(BackfrmFinishedMaterailsClicked);
            SaveFinishedMaterails = new Command(SaveFinishedMaterailsClicked);
            CreateProduct = new Command(CreateProductClicked);
            BackFrmProduct = new Command(BackFrmProductClicked);
            SaveProductCreate = new Command(SaveProductCreateClicked);
            SaveManufacturingpage = new Command(SaveManufacturpageClicked);
            BackFrmSeasonality = new Command(BackFrmSeasonalityClicked);
            SaveSeasonality =new Command(SaveSeasonalityclicked); 
            SeasonalityAction = new Command<MSeasonilityDTO>(SeasonalityActionClicked);
            ShowSalesDetailsPage = new Command(ShowSalesDetailsPageClicked);
            SaveSalesPage = new Command(SaveSalesPageclicked);
            BackFrmSalepage = new Command(BackFrmSalepageClicked);
            ShowPurchasesPage = new Command(ShowPurchasesPageClicked);
            SavePurchasesPage = new Command(SavePurchasesPageClicked);
            BackFrmPurchase = new Command(BackFrmPurchaseClicked);
            SaveWagesPage = new Command(SaveWagesPageClicked);
            BackFrmWagesPage = new Command(BackFrmWagesPageclicked);
            showWagesPage = new Command(showWagesPageClicked);
            showProductNamePage = new Command(showProductNamePageClicked);
            BackFrmProductNamePage = new Command(BackFrmProductNamePageClicked);
            SaveProductNamePage = new Command(SaveProductNamePageClicked);
            AddTypeofLoanPage = new Command(AddTypeofLoanPageClicked);
            BackFrmTypeofLoanPage = new Command(BackFrmTypeofLoanPageClicked);
            SaveTypeofLoanPage = new Command(SaveTypeofLoanPageClicked);
            UpdatePurchase = new Command(UpdatePurchaseClicked);
            UpdateWages = new Command(UpdateWagesClicked);
            UpdateSalesPage = new Command(UpdateSalesPageDate);
            EditFinishedPage = new Command<FinishedDataDTO>(EditFinishedPageDate);
            EditSalesPage = new Command<MBillsDTO>(EditSalesPageClicked);
            EditPurchase = new Command<MBillsDTO>(EditPurchaseDate);
            EditWages = new Command<MBillsDTO>(EditWagesData);
            EditSeasonality = new Command<MSeasonilityDTO>(EditSeasonalityData);
            EditSemiFinishedPage = new Command<SemiFinishedDataDTO>(EditSemiFinishedPageData);
            EditRawMaterails = new Command<RawMaterialDataDTO>(EditRawMaterailsData);
            EditProductNamePage = new Command<RawMaterialProdDTO>(EditProductNamePageData);
            UpdateFinishedMaterails = new Command(UpdateFinishedMaterailData);
            UpdateRawMaterails = new Command(UpdateRawMaterailsData);
            UpdateLiabilitiePage = new Command(UpdateLiabilitiePageClicked);
            UpdateSemiFinishedMaterails = new Command(UpdateSemiFinishedMaterailData);
            UpdateProductPage = new Command(UpdateProductPageData);
            EditProductPage = new Command<ManufacturingProductDTO>(EditProductPageData);
            // Liability actions, deletes and edits receive the row they act on, so the handler can
            // locate that exact object in its collection.
            ManuFacturingLiabilitieAction = new Command<ManufacturingFixedDTO>(ManuFacturingLiabilitieActionClicked);
            DeleteFinishedProduct = new Command<FinishedDataDTO>(DeleteFinishedProductData);
            DeleteLiveStockLiabilitieAction = new Command<ManufacturingFixedDTO>(DeleteLiveStockLiabilitieActionClicked);
            DeleteSales = new Command<MBillsDTO>(DeleteSalesClicked);
            DeleteRawMaterialProd = new Command<RawMaterialProdDTO>(DeleteRawMaterialProductData);
            DeletePurchase = new Command<MBillsDTO>(DeletePurchaseDate);
            DeleteWages = new Command<MBillsDTO>(DeleteWagesData);
            DeleteSemiFinishedProduct = new Command<SemiFinishedDataDTO>(DeleteSemiFinishedProductData);
            DeleteRawMaterails = new Command<RawMaterialDataDTO>(DeleteRawMaterailsData);
            DeleteProductPage= new Command<ManufacturingProductDTO>(DeleteProductPageData);

            // Enum.GetValues yields each member once; the int cast gives the dictionary key and
            // GetEnumDescription the shown text. Dictionary.Add throws if two members share one
            // integer value.
            foreach (var value in Enum.GetValues(typeof(DayOrMonth)))
            {
                Dates.Add((int)value, AppConstants.GetEnumDescription((Enum)value).ToString());
            }
            // lstDate carries only the description texts; the integer keys remain in Dates.
            lstDate = Dates.Select(a => a.Value).ToList();

            foreach (var value in Enum.GetValues(typeof(enumLoanTypes)))
            {
                typeOfLoan.Add((int)value, AppConstants.GetEnumDescription((Enum)value).ToString());
            }
            // Built the same way as lstDate, from enumLoanTypes.
            TypeOfLoan = typeOfLoan.Select(a => a.Value).ToList();
        }

        /// <summary>
        /// Asks for confirmation and, on Yes, removes the item by its position in
        /// lstRawMaterialDTO; the removal raises CollectionChanged so the bound list drops the row.
        /// </summary>
        private async void DeleteRawMaterialProductData(RawMaterialProdDTO objRawMaterialProdDTO)
        {
            var answer = await App.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this item?", "Yes", "No");
            if (answer)
            {
                var productIndex = lstRawMaterialDTO.IndexOf(objRawMaterialProdDTO);
                lstRawMaterialDTO.RemoveAt(productIndex);
            }
        }

        /// <summary>
        /// Refuses deletion while any raw-material product entry names this product, comparing
        /// ProductType with ProdName by exact, case-sensitive equality. For example, product "Soap"
        /// with one entry whose ProdName is "Soap" gives a count of 1, so only the alert is shown
        /// and nothing is removed.
        /// </summary>
        private async void DeleteProductPageData(ManufacturingProductDTO objManufacturingProductDTO)
        {
            string ProductName = objManufacturingProductDTO.ProductType;
            var CheckProduct = lstRawMaterialDTO.Where(i => i.ProdName == ProductName).Count();
            if (CheckProduct > 0)
            {
                await App.Current.MainPage.DisplayAlert("Alert", "Please First Delete Product from ProductName list", "Ok");
                return;
            }
            // The confirmation is asked only after the reference check passes; answering No leaves
            // the list unchanged.
            var answer = await App.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to delete this item?", "Yes", "No");
            if (answer)
            {
                var productIndex = LstManufacturingProductDTO.IndexOf(objManufacturingProductDTO);
                LstManufacturingProductDTO.RemoveAt(productIndex);
            }
        }

        private void EditProductNamePageData(RawMaterialProdDTO objRawMaterialProdDTO)
        {
        }

        /// <summary>
        /// Writes the bound inputs back to the product chosen in EditProductPageData, found by
        /// ManufacturingProductId, and renames its entry in LstProdName from the old ProductType to
        /// the new ProductName. Any exception, including input that does not parse, ends in the
        /// catch block with the invalid-details alert.
        /// </summary>
        private async void UpdateProductPageData()
        {
            try
            {
                string particular = string.Empty;
                // SingleOrDefault gives null when no product has this id and throws when more than
                // one does; the throw is caught below.
                var currentProduct = LstManufacturingProductDTO.SingleOrDefault(i => i.ManufacturingProductId == ManufacturingProductId);
                if (currentProduct != null)
                {
                    // particular keeps the name before the change; it is needed later to find the
                    // old entry in LstProdName and to run the reference check.
                    particular = currentProduct.ProductType;
                    var Id = currentProduct.ManufacturingProductId;
                    // Null or empty input counts as zero; "12" becomes 12, while "abc" or "1.5"
                    // makes Convert.ToInt32 throw a FormatException, handled by the catch block.
                    var prodQunt = !String.IsNullOrEmpty(ProdQuantity) ? Convert.ToInt32(ProdQuantity) : 0;
                    // Convert.ToDecimal parses with the current culture, so "2.50" gives 2.50 only
                    // where the point is the decimal separator.
                    var salePrice = !String.IsNullOrEmpty(SalePricePerUnt) ? Convert.ToDecimal(SalePricePerUnt) : 0;
                    currentProduct.ProductType = ProductName;
                    currentProduct.ProdQunt = prodQunt;
                    currentProduct.SalePricePerUnt = salePrice;
                }
                // When no product matched, IndexOf(null) returns -1 and the indexer assignment
                // throws ArgumentOutOfRangeException, which the catch turns into the alert.
                // Assigning the object back at its own index raises a Replace notification so the
                // row is redrawn.
                var producttIndex = LstManufacturingProductDTO.IndexOf(currentProduct);
                LstManufacturingProductDTO[producttIndex] = currentProduct;
                // If the old name is not in LstProdName, IndexOf returns -1 and the assignment
                // throws into the catch block. For example, renaming "Soap" to "Bar Soap" replaces
                // the "Soap" entry in place, keeping its position.
                var currentRaw = LstProdName.IndexOf(particular);
                LstProdName[currentRaw] = ProductName;
                IsBusinessInventorypageVisible = false;

                // This check runs after the product and LstProdName have already been changed, so
                // when the alert appears the new values stay while the flags and inputs below are
                // left untouched.
                var CheckProduct = lstRawMaterialDTO.Where(i => i.ProdName == particular).Count();
                if (CheckProduct > 0)
                {
                    await App.Current.MainPage.DisplayAlert("Alert", "Please First Delete Product from Product Details list", "Ok");
                    return;
                }

                // Closes the material pages and puts the buttons into edit/update mode, then
                // clears the inputs so the form starts empty on its next use.
                ViewRowMaterialpage = false;
                ViewFinishedpage = false;
                ViewSemiFinishedpage = false;
                IsAdd = false;
                IsEdit = true;
                IsSave = false;
                IsUpdate = true;
                ProductName = null;
                ProdQuantity = null;
                SalePricePerUnt = null;
            }
            catch (Exception ex)
            {
                // Tags the App Center error report with the class and method name so it can be
                // traced to this handler.
                Dictionary<string, string> properties = new Dictionary<string, string> {
                    { "ManufacturingViewModel", "UpdateProductPageData" }
                };
                Crashes.TrackError(ex, properties);
                // IsLoading is cleared so a failed update does not leave the loading state set.
                IsLoading = false;
                await App.Current.MainPage.DisplayAlert("Alert", "Please enter valid product details", "Ok");
            }
        }

        /// <summary>
        /// Loads the chosen product into the bound inputs and stores its id for
        /// UpdateProductPageData to look up. Quantity and price are shown through ToString, so 5
        /// and 12.50m appear as "5" and "12.50", with a culture-dependent separator.
        /// </summary>
        private async void EditProductPageData(ManufacturingProductDTO objManufacturingProductDTO)
        {
            try
            {
                if (objManufacturingProductDTO != null)
                {
                    ManufacturingProductId = objManufacturingProductDTO.ManufacturingProductId;
                    ProductName = objManufacturingProductDTO.ProductType;
                    var ProdQty = objManufacturingProductDTO.ProdQunt;
                    ProdQuantity = objManufacturingProductDTO.ProdQunt.ToString();
                    var currentsalePrice = objManufacturingProductDTO.SalePricePerUnt;
                    SalePricePerUnt = objManufacturingProductDTO.SalePricePerUnt.ToString();
                }

                // With a null argument nothing is loaded and this check uses whatever ProductName
                // already held. When any raw-material entry names the product, the inputs are
                // already filled but the edit page is not opened.
                var CheckProduct = lstRawMaterialDTO.Where(i => i.ProdName == ProductName).Count();
                if (CheckProduct > 0)
                {
                    await App.Current.MainPage.DisplayAlert("Alert", "Please First Delete Product from Product Details list", "Ok");
                    return;
                }

                // Opens the product form in update mode: Add and Save hidden, Edit and Update
                // shown.
                IsBusinessInventorypageVisible = true;
                ViewProductCreatePage = true;
                ViewFinishedpage = false;
                IsAdd = false;
                IsEdit = true;
                IsSave = false;
                IsUpdate = true;
            }
            catch (Exception ex)
            {
                Dictionary<string, string> properties = new Dictionary<string, string> {
                    { "ManufacturingViewModel", "EditProductPageData" }
                };
                // Unlike UpdateProductPageData, the failure is only reported and no alert is
                // shown.
                Crashes.TrackError(ex, properties);
                IsLoading = false;
            }
        }
        #endregion
    }
}
