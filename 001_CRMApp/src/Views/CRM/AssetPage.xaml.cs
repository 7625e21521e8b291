using System;
using System.Collections.Generic;
using CRMApp.Exceptions;
using CRMApp.ViewModels.CRM;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Input.AutoComplete;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Linq;
using CRMApp.UtilityComponents;
using CRMApp.Models;

namespace CRMApp.Views.CRM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssetPage : ContentPage
    {
        public static AssetPageViewModel assetPageViewModel;
        public AssetPage()
        {
            InitializeComponent();
            assetPageViewModel = this.BindingContext as AssetPageViewModel;
            if (AppConstants.loginModel.RegNoRequired)
                strAutoComplete.Watermark += "*";
        }


        private async void RegistrationNumberSelected(object sender, SuggestionItemSelectedEventArgs e)
        {
            try
            {
                AssetInputModel data = AssetPage.assetPageViewModel.assetInputModel;
                assetPageViewModel.PolicyListData = new List<Models.PolicyListing>();
                data.HidVehicleId = (e.DataItem as AssetSearchResponseModel).VehicleId;
                data.RegistrationNumber = (e.DataItem as AssetSearchResponseModel).RegistrationNumber;

                if (data == null || !CRMApp.UtilityComponents.AppConstants.isConnected)
                {
                    ShowNoInternetError(data == null);
                    return;
                }

                Assets asset = await Assets.GetAssetDetails((e.DataItem as AssetSearchResponseModel).VehicleId);

                if (asset == null)
                {
                    lblError.Text = "Failed to get asset details";
                    return;
                }

                if (asset.PolicyDetails != null)
                {
                    data.HidPolicyId = asset.PolicyDetails.HidPolicyId;
                    data.PolicyNo = asset.PolicyDetails.PolicyNo;
                    data.ChassisNumber = asset.PolicyDetails.ChassisNumber;
                    data.PUW = asset.PolicyDetails.PUW;
                    data.TW = asset.PolicyDetails.TW;
                    data.ProductName = asset.PolicyDetails.ProductName;
                    data.NCBPercentage = asset.PolicyDetails.NCBPercentage;
                    data.PARelationship = asset.PolicyDetails.PARelationship;
                    data.PAName = asset.PolicyDetails.PAName;
                    data.PolicyExpiryDate = asset.PolicyDetails.PolicyExpiryDate;
                    data.PolicyStartDate = asset.PolicyDetails.PolicyStartDate;
                    data.PolicyIssueDate = asset.PolicyDetails.PolicyIssueDate;
                }

                if (asset.LstVehicleType != null)
                {
                    data.VehicleTypeState.ListItemsSource = asset.LstVehicleType;
                    data.VehicleTypeState.SelectedItem = asset.LstVehicleType.Select((x, index) => index).FirstOrDefault(x => asset.LstVehicleType[x].VehicleTypeId == data.VehicleTypeId);
                }

                if (asset.LstVehicleMake != null)
                {
                    data.VehicleMakeState.ListItemsSource = asset.LstVehicleMake;
                    data.VehicleMakeState.SelectedItem = asset.LstVehicleMake.Select((x, idx) => idx).FirstOrDefault(x => asset.LstVehicleMake[x].VehicleMakeId == data.VehicleMakeId);
                }

                if (asset.LstVehicleClass != null)
                {
                    data.VehicleClassState.ListItemsSource = asset.LstVehicleClass;
                    data.VehicleClassState.SelectedItem = asset.LstVehicleClass.Select((x, idx) => idx).FirstOrDefault(x => asset.LstVehicleClass[x].VehicleClassId == data.VehicleClassId);
                }

                if (asset.LstVehicleClassVariant != null)
                {
                    data.VehicleClassVariantState.ListItemsSource = asset.LstVehicleClassVariant;
                    data.VehicleClassVariantState.SelectedItem = asset.LstVehicleClassVariant.Select((x, idx) => idx).FirstOrDefault(x => asset.LstVehicleClassVariant[x].VehicleClassVariantId == data.VehicleClassVariantId);
                }

                if (asset.VehicleDetails != null)
                {
                    data.HidVehicleType = asset.VehicleDetails.HidVehicleType;
                    data.HidVehicleMake = asset.VehicleDetails.HidVehicleMake;
                    data.HidVehicleClass = asset.VehicleDetails.HidVehicleClass;
                    data.HidVehicleClassVariant = asset.VehicleDetails.HidVehicleClassVariant;
                    data.VehicleDetailsFetched = true;
                }
                
                if(asset.PolicyDetails == null)
                {
                    await Assets.GetPolicyDetails(data);
                }
            }
            catch (Exception ex)
            {
                ErrorHandling errorHandling = new ErrorHandling(CRMForm: "Asset Details",
                    AdditionalInformation:"Registration No getting selected",Exception:ex);
                errorHandling.sendErrorMail();
            }
        }

        private void ShowNoInternetError(bool hasNoData)
        {
            if (hasNoData)
            {
                lblError.Text = "Error setting selected suggestion";
            }

            if (!CRMApp.UtilityComponents.AppConstants.isConnected)
            {
                lblError.Text = "No Internet";
            }
        }

        private void strAutoComplete_TextChanged(object sender, TextChangedEventArgs e)
        {
            AssetPage.assetPageViewModel = this.BindingContext as AssetPageViewModel;
           
            if (!String.IsNullOrEmpty((sender as RadAutoCompleteView).Text) && (sender as RadAutoCompleteView).Text.Length >= 4)
            {
                AssetPage.assetPageViewModel.GetVehicleDtls((sender as RadAutoCompleteView).Text);
            }
            AssetPage.assetPageViewModel.RegistrationNumber = e.NewTextValue ?? "";
        }

        protected override void OnDisappearing()
        {
            try
            {
                this.strAutoComplete.TextChanged -= strAutoComplete_TextChanged;
                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                AppConstants.IsloginSuccess = false;
                ErrorHandling errorHandling = new ErrorHandling(CRMForm: "AssetPage", AdditionalInformation: "Fails to  Disappear",Exception: ex);
                errorHandling.sendErrorMail();
            }
        }
    }
}
