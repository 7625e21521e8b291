/*
 * Kirana segment view model: its command and bindable-property declarations. There is one ICommand
 * for each add, save, close, edit, update and delete action across business inventory, income
 * inventory, sales, purchases, seasonality and loan types. There are also string-backed properties
 * for expenses, cash, deposits, assets and loan or EMI amounts. Every property setter goes through
 * Prism's SetProperty, which raises PropertyChanged only when the new value differs, so XAML
 * bindings refresh only on real changes. Guid properties identify the sales, purchase or loan
 * entry being edited, and LoanTypeIndex holds the loan picker position.
 */
using CRMApp.Models.CRM;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace CRMApp.ViewModels
{
    public partial class KiranaSegmentPageViewModel : BindableBase
    {
        /// <summary>
        /// ICommand auto-properties start as null, so a control bound to one does nothing until the
        /// property has been assigned a Command.
        /// </summary>
        public ICommand AddBusinessInventory { get; set; }
        public ICommand CloseBusinessInventory { get; set; }
        public ICommand SaveBusinessInventory { get; set; }
        public ICommand SaveKiranaSegment { get; set; }
        public ICommand SalesTypeChangedCommand { get; set; }
        public ICommand AddIncomeInventory { get; set; }
        public ICommand CloseIncomeInventory { get; set; }
        public ICommand SaveIncomeInventory { get; set; }
        public ICommand AddSales { get; set; }
        public ICommand CloseSales { get; set; }
        public ICommand SaveSales { get; set; }
        public ICommand AddPurchases { get; set; }
        public ICommand ClosePurchase { get; set; }
        public ICommand SavePurchase { get; set; }
        public ICommand EditSeasonality { get; set; }
        public ICommand closeSeasonality { get; set; }
        public ICommand SaveSeasonality { get; set; }
        /// <summary>
        /// The Edit and Delete commands take the affected row as their parameter. Their Update and
        /// CloseUpdate partners finish or cancel an edit that is in progress.
        /// </summary>
        public ICommand EditBusinessInventoryData { get; set; }
        public ICommand UpdateBusinessInventory { get; set; }
        public ICommand DeleteBusinessInventoryData { get; set; }
        public ICommand CloseUpdateBusinessInventory { get; set; }
        public ICommand EditIncomeInventoryData { get; set; }
        public ICommand UpdateIncomeInventory { get; set; }
        public ICommand CloseUpdateIncomeInventory { get; set; }
        public ICommand DeleteIncomeInventoryData { get; set; }
        public ICommand EditSalesSegData { get; set; }
        public ICommand UpdateSales { get; set; }
        public ICommand CloseUpdateSales { get; set; }
        public ICommand DeleteSalesSegData { get; set; }
        public ICommand EditPurchaseSegData { get; set; }
        public ICommand UpdatePurchase { get; set; }
        public ICommand CloseUpdatePurchase { get; set; }
        public ICommand DeletePurchaseSegData { get; set; }
        public ICommand AddLoanTypes { get; set; }
        public ICommand CloseLoanTypeCommand { get; set; }
        public ICommand CloseUpdateLoanTypeCommand { get; set; }
        public ICommand SaveLoanTypeData { get; set; }
        public ICommand UpdateLoanTypeData { get; set; }
        public ICommand DeleteLoanTypeData { get; set; }
        public ICommand EditLoanTypeData { get; set; }
        /// <summary>
        /// Amounts are stored as text exactly as the user types them, so any numeric use needs
        /// parsing first. An empty or null string means the user entered nothing.
        /// </summary>
        public string khouseOtherExpenses { get { return _khouseOtherExpenses; } set { SetProperty(ref _khouseOtherExpenses, value); } }
        public string kcashinHand { get { return _kcashinHand; } set { SetProperty(ref _kcashinHand, value); } }
        public string kcashatBank { get { return _kcashatBank; } set { SetProperty(ref _kcashatBank, value); } }
        public string kdepositsOrInsurance { get { return _kdepositsOrInsurance; } set { SetProperty(ref _kdepositsOrInsurance, value); } }
        public string kchitfunddeposits { get { return _kchitfunddeposits; } set { SetProperty(ref _kchitfunddeposits, value); } }
        public string klandOrBuildingOrHouse { get { return _klandOrBuildingOrHouse; } set { SetProperty(ref _klandOrBuildingOrHouse, value); } }
        public string kmachinery { get { return _kmachinery; } set { SetProperty(ref _kmachinery, value); } }
        public string kfurnitureandFixtures { get { return _kfurnitureandFixtures; } set { SetProperty(ref _kfurnitureandFixtures, value); } }
        public string kvehicle { get { return _kvehicle; } set { SetProperty(ref _kvehicle, value); } }
        public string kassestOthers { get { return _kassestOthers; } set { SetProperty(ref _kassestOthers, value); } }
        /// <summary>
        /// Together these loan fields describe one loan-type entry being added or edited: amount,
        /// tenure, EMIs left, outstanding amount and EMI.
        /// </summary>
        public string kBusLoanAmount { get { return _kBusLoanAmount; } set { SetProperty(ref _kBusLoanAmount, value); } }
        public string kBusTenure { get { return _kBusTenure; } set { SetProperty(ref _kBusTenure, value); } }
        public string kBusEMILeft { get { return _kBusEMILeft; } set { SetProperty(ref _kBusEMILeft, value); } }
        public string kBusOutstandingAmount { get { return _kBusOutstandingAmount; } set { SetProperty(ref _kBusOutstandingAmount, value); } }
        public string kBusEMI { get { return _kBusEMI; } set { SetProperty(ref _kBusEMI, value); } }
        public string kchitEMI { get { return _kchitEMI; } set { SetProperty(ref _kchitEMI, value); } }
        public string kfdAmount { get { return _kfdAmount; } set { SetProperty(ref _kfdAmount, value); } }
        public string krdEMI { get { return _krdEMI; } set { SetProperty(ref _krdEMI, value); } }
        public string kInsuranceAmount { get { return _kInsuranceAmount; } set { SetProperty(ref _kInsuranceAmount, value); } }
        public string kInsuranceEMI { get { return _kInsuranceEMI; } set { SetProperty(ref _kInsuranceEMI, value); } }
        public string kAnyotherAmount { get { return _kAnyotherAmount; } set { SetProperty(ref _kAnyotherAmount, value); } }
        public string kAnyotherEMI { get { return _kAnyotherEMI; } set { SetProperty(ref _kAnyotherEMI, value); } }
        public string SalesBillAmt { get { return _SalesBillAmt; } set { SetProperty(ref _SalesBillAmt, value); } }
        /// <summary>
        /// Guids of the sales, purchase and loan entries currently open for editing. They let an
        /// update find the same list item again.
        /// </summary>
        public Guid SalesKiranaUniqueId { get { return _SalesKiranaUniqueId; } set { SetProperty(ref _SalesKiranaUniqueId, value); } }
        public Guid PurchaseKiranaUniqueId { get { return _PurchaseKiranaUniqueId; } set { SetProperty(ref _PurchaseKiranaUniqueId, value); } }
        public Guid UniqueLoanTypeId { get { return _UniqueLoanTypeId; } set { SetProperty(ref _UniqueLoanTypeId, value); } }
        /// <summary>
        /// Controls whether the loan-type popup is shown.
        /// </summary>
        public bool IsLoanTypesVisible { get { return _IsLoanTypesVisible; } set { SetProperty(ref _IsLoanTypesVisible, value); } }
        /// <summary>
        /// Picker position of the selected loan type. -1 means nothing is selected.
        /// </summary>
        public int LoanTypeIndex { get { return _LoanTypeIndex; } set { SetProperty(ref _LoanTypeIndex, value); } }
        /// <summary>
        /// Option texts for the loan-type picker. Replacing the list through this setter notifies
        /// bindings.
        /// </summary>
        public List<string> lstLoanType { get { return _lstLoanType; } set { SetProperty(ref _lstLoanType, value); } }
        /// <summary>
        /// The setters swap whole collections and notify the bindings. Changes to items inside the
        /// current collection are signalled by ObservableCollection itself.
        /// </summary>
        public ObservableCollection<SeasonilityDTO> lstSeasonilityDTOData { get { return _lstSeasonilityDTO; } set { SetProperty(ref _lstSeasonilityDTO, value); } }
        public ObservableCollection<BillsDTO> lstSalesBillsDTO { get { return _lstSalesBillsDTO; } set { SetProperty(ref _lstSalesBillsDTO, value); } }
        public ObservableCollection<BillsDTO> lstKPurchasesBillDTO { get { return _lstKPurchasesBillDTO; } set { SetProperty(ref _lstKPurchasesBillDTO, value); } }
        public ObservableCollection<KiranaFixedDTO> lstKiranaFixedDTO { get { return _lstKiranaFixedDTO; } set { SetProperty(ref _lstKiranaFixedDTO, value); } }
        /// <summary>
        /// Flag and year text for the sales data; both are bindable.
        /// </summary>
        public bool IsYearlysale { get { return _isYearlysale; } set { SetProperty(ref _isYearlysale, value); } }
        public string Year { get { return _year; } set { SetProperty(ref _year, value); } }
    }
}
