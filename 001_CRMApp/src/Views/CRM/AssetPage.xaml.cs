/*
 * Code-behind for a page where typing a registration number looks up vehicles through the view
 * model, and picking a suggestion copies that asset's details into the view model. The page's
 * binding-context view model is kept in a static field that the handlers read and that the text
 * handler reassigns on every change. The text handler is attached each time the page appears and
 * detached when it disappears, so lookups run only while the page is shown.
 */
using System;
using System.Collections.Generic;
using CRMApp.ViewModels.CRM;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Input.AutoComplete;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Linq;
using CRMApp.UtilityComponents;
using CRMApp.Models;
using Microsoft.AppCenter.Crashes;

namespace CRMApp.Views.CRM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssetPage : ContentPage
    {
        /// <summary>
        /// Static, so it holds whichever page instance last set it, not necessarily this one.
        /// </summary>
        public static AssetPageViewModel assetPageViewModel;
        public AssetPage()
        {
            InitializeComponent();
            assetPageViewModel = this.BindingContext as AssetPageViewModel;
            // Adds an asterisk to the placeholder to mark the field as required when login
            // settings demand a registration number.
            if (AppConstants.loginModel.RegNoRequired)
                strAutoComplete.Watermark += "*";
        }


        /// <summary>
        /// Stops early with an error label if the view model's input model is null, there is no
        /// connection, or the selected item is not an asset; otherwise copies its fields across.
        /// </summary>
        private async void RegistrationNumberSelected(object sender, SuggestionItemSelectedEventArgs e)
        {
            try
            {
                AssetInputModel data = AssetPage.assetPageViewModel.assetInputModel;
                AssetInputModel asset = e.DataItem as AssetInputModel;
                if (data == null || !CheckInternet.DoIHaveInternet())
                {
                    ShowNoInternetError(data == null);
                    return;
                }

                if (asset == null)
                {
                    lblError.Text = "Failed to get asset details";
                    return;
                }
                data.VehicleId = asset.VehicleId;
                assetPageViewModel.RegistrationNumber = asset.RegistrationNo;
                assetPageViewModel.OwnerName = asset.OwnerName;
                assetPageViewModel.ManufacturingYear = asset.MfgYear.ToString();
                assetPageViewModel.RegistrationDate = asset.DateOfReg;
                assetPageViewModel.InvoiceAmount = asset.InvoiceAmount.ToString();
                // FindIndex gives -1 when no entry matches, and the null-coalescing covers a
                // missing list, so either case yields -1.
                assetPageViewModel.VehicleTypeIndex = data.lstVehicleTypes?.FindIndex(x => x.VehicleTypeId == asset.VehicleTypeId) ?? -1;
                assetPageViewModel.VehicleMakeIndex = data.lstVehicleMakes?.FindIndex(x => x.VehicleMakeId == asset.VehicleMakeId) ?? -1;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Asset Details", "Registration No getting selected" } });
            }
        }

        /// <summary>
        /// The connectivity check runs second, so "No Internet" overwrites the data error when both
        /// apply.
        /// </summary>
        private void ShowNoInternetError(bool hasNoData)
        {
            if (hasNoData)
            {
                lblError.Text = "Error setting selected suggestion";
            }

            if (!CheckInternet.DoIHaveInternet())
            {
                lblError.Text = "No Internet";
            }
        }

        private void strAutoComplete_TextChanged(object sender, TextChangedEventArgs e)
        {
            AssetPage.assetPageViewModel = this.BindingContext as AssetPageViewModel;
           
            // Lookups need at least four characters: "AB12" triggers one, "AB1" does not.
            if (!String.IsNullOrEmpty((sender as RadAutoCompleteView).Text) && (sender as RadAutoCompleteView).Text.Length >= 4)
            {
                AssetPage.assetPageViewModel.GetVehicleDtls((sender as RadAutoCompleteView).Text);
            }
            // Runs for every change, lookup or not; null text is stored as an empty string.
            AssetPage.assetPageViewModel.RegistrationNumber = e.NewTextValue ?? "";
        }

        protected override void OnAppearing()
        {
            try
            {
                // Removing before adding keeps exactly one subscription when the page reappears.
                this.strAutoComplete.TextChanged -= strAutoComplete_TextChanged;
                this.strAutoComplete.TextChanged += strAutoComplete_TextChanged;
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "AssetPage", "Fails to  Appear" } });
            }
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
                Crashes.TrackError(ex, new Dictionary<string, string> { { "AssetPage", "Fails to  Disappear" } });
            }
        }
    }
}
