/*
 * Shows a lead's stored asset details read-only, choosing which sections to display from the lead
 * passed in during navigation. OnNavigatingTo reads LeadDetails and, based on the product type,
 * exposes either the vehicle or the ObjPLAssetDetail data, along with the matching borrower and
 * address. Boolean flags tell the view which groups to show. A separate IsView entry path loads no
 * data. Logout asks for confirmation and returns to the login page.
 */
using CRMApp.ServiceCalls;
using CRMApp.Models;
using CRMApp.Models.CRM;
using Newtonsoft.Json;
using Prism.Navigation;
using System;
using System.Linq;
using Xamarin.Forms;

namespace CRMApp.ViewModels.CRM
{
    public class AssetViewPageViewModel : Prism.Mvvm.BindableBase, INavigationAware
    {
        INavigationService _navigationService;
        int LeadId;
        #region public get set
        public string Title
        {
            get { return _title; }
            set
            {
                SetProperty(ref _title, value);
            }
        }
        /// <summary>
        /// The four Stk flags start false; OnNavigatingTo sets only the ones for the sections that
        /// apply to this lead.
        /// </summary>
        public bool VehicleStk
        {
            get { return _vehicleStk; }
            set
            {
                SetProperty(ref _vehicleStk, value);
            }
        }
        public bool BasicDetailsStk
        {
            get { return _basicDetailsStk; }
            set
            {
                SetProperty(ref _basicDetailsStk, value);
            }
        }
        public bool OrganizationStk
        {
            get { return _organizationStk; }
            set
            {
                SetProperty(ref _organizationStk, value);
            }
        }
        public bool SalariedStk
        {
            get { return _salariedStk; }
            set
            {
                SetProperty(ref _salariedStk, value);
            }
        }
        public ObjLeadVehicleForApp Vehicle
        {
            get { return _objVehicle; }
            set
            {
                SetProperty(ref _objVehicle, value);
            }
        }
        public ObjPLAssetDetail ObjPLAssetDetail
        {
            get { return _objPLAssetDetail; }
            set
            {
                SetProperty(ref _objPLAssetDetail, value);
            }
        }
        public PLSalaryBorrower PLSalaryBorrower
        {
            get { return _pLSalaryBorrower; }
            set
            {
                SetProperty(ref _pLSalaryBorrower, value);
            }
        }
        public PLOrganizationBorrower PLOrganizationBorrower
        {
            get { return _pLOrganizationBorrower; }
            set
            {
                SetProperty(ref _pLOrganizationBorrower, value);
            }
        }
        public Address ObjAddress
        {
            get { return _objAddress; }
            set
            {
                SetProperty(ref _objAddress, value);
            }
        }
        public string InsuranceCompany
        {
            get { return _InsuranceCompany; }
            set
            {
                SetProperty(ref _InsuranceCompany, value);
            }
        }
        /// <summary>
        /// Set only through the IsView navigation path, and only on iOS.
        /// </summary>
        public bool IsView
        {
            get { return _IsView; }
            set
            {
                SetProperty(ref _IsView, value);
            }
        }
        #endregion
        #region intialization
        string _title;
        bool _vehicleStk, _basicDetailsStk, _organizationStk, _salariedStk;
        ObjLeadVehicleForApp _objVehicle;
        ObjPLAssetDetail _objPLAssetDetail;
        PLSalaryBorrower _pLSalaryBorrower;
        PLOrganizationBorrower _pLOrganizationBorrower;
        Address _objAddress;
        string _InsuranceCompany;
        bool _IsView;
        #endregion

        #region Events
        public System.Windows.Input.ICommand TapLogoutCommand { get; set; }
        #endregion
        public AssetViewPageViewModel(INavigationService navigationService)
        {
            Title = "Asset Details";
            _navigationService = navigationService;
            TapLogoutCommand = new Command(LogOut);
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Either handles the IsView path or fills the bound properties from the LeadDetails
        /// parameter, which must be a LeadDetailsRootObject with objLeadDetailForAPP set.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Keys.Contains("IsView"))
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    IsView = true;
                }
            }
            else
            {
                LeadDetailsRootObject LeadDetails = parameters["LeadDetails"] as LeadDetailsRootObject;
                // ProductTypeId 1 shows only the vehicle section; any other value shows the basic
                // section plus exactly one borrower section.
                if (LeadDetails.objLeadDetailForAPP.ProductTypeId == 1)
                {
                    VehicleStk = true;
                    Vehicle = LeadDetails.objLeadVehicleForApp;
                }
                else
                {
                    ObjPLAssetDetail = LeadDetails.objPLAssetDetail;
                    BasicDetailsStk = true;
                    // A salaried borrower takes precedence. Otherwise the organization section is
                    // shown, and if PLOrganizationBorrower is null, the null-conditional chain
                    // leaves ObjAddress null.
                    if (LeadDetails.objPLAssetDetail?.PLSalaryBorrower != null)
                    {
                        SalariedStk = true;
                        PLSalaryBorrower = LeadDetails.objPLAssetDetail?.PLSalaryBorrower;
                        ObjAddress = LeadDetails.objPLAssetDetail?.PLSalaryBorrower?.objAddress; 
                    }
                    else
                    {
                        OrganizationStk = true;
                        PLOrganizationBorrower = LeadDetails.objPLAssetDetail?.PLOrganizationBorrower;
                        ObjAddress = LeadDetails.objPLAssetDetail?.PLOrganizationBorrower?.objAddress;
                        // Falls back to an empty string when no insurance company is attached, so
                        // the view shows blank text.
                        InsuranceCompany = LeadDetails?.objPLAssetDetail?.objInsuranceCompany == null ? "" : LeadDetails?.objPLAssetDetail?.objInsuranceCompany.InsuranceCompanyName;
                    }

                }
            }
        }

        /// <summary>
        /// Unlike the entry page, this logout has no busy guard. The absolute URI makes Prism reset
        /// the stack to the login page.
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
