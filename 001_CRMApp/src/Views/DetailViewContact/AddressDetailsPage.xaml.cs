/*
 * Wires the address details page to messages from its view model. When the view model sends its
 * address-field data, the page parses the first country's JSON into a list, passes it back to the
 * view model and builds country-specific address controls, hiding the default block. State, town
 * and area messages copy the view model's shared pickerResult into the matching picker, so that
 * value must be set before each message is sent.
 */
using CRMApp.CustomControls;
using CRMApp.ViewModels;
using CRMApp.Models.CRM;
using Xamarin.Forms;
using System.Collections.Generic;
using System;
using System.Linq;
using Newtonsoft.Json;

namespace CRMApp.Views.DetailViewContact
{
    public partial class AddressDetailsPage : ContentPage
	{
        /// <summary>
        /// Taken from BindingContext after InitializeComponent; every message handler reads and
        /// writes through it.
        /// </summary>
        AddressDetailsPageViewModel objContactViewModel;
        Grid gd;
        public List<CountryAddress> objCountryAddrUDF = new List<CountryAddress>();
        public List<CountryAddressJsonData> lstAddrCountryResult = new List<CountryAddressJsonData>();
        /// <summary>
        /// The pickers exist from construction, so the State, Town and Area handlers can set an
        /// index whenever a message arrives.
        /// </summary>
        BorderPicker Countrypicker = new BorderPicker();
        BorderPicker Statepicker = new BorderPicker();
        BorderPicker townpicker = new BorderPicker();
        BorderPicker areapicker = new BorderPicker();

        public AddressDetailsPage ()
		{
			InitializeComponent ();
            objContactViewModel = BindingContext as AddressDetailsPageViewModel;

            MessagingCenter.Subscribe<AddressDetailsPageViewModel>(this, "AddrUDF", (e) =>
            {
                // Unsubscribing first means this handler runs at most once per page instance.
                MessagingCenter.Unsubscribe<AddressDetailsPageViewModel>(this, "AddrUDF");
                objCountryAddrUDF = objContactViewModel.countryData;
                if (objCountryAddrUDF.Count > 0)
                {
                    // Only the first country's JSON is parsed; a null string leaves the default
                    // address block showing.
                    string strAddrJson = objCountryAddrUDF.FirstOrDefault().AddressJSONData;
                    if (strAddrJson != null)
                    {
                        lstAddrCountryResult = JsonConvert.DeserializeObject<List<CountryAddressJsonData>>(strAddrJson);
                        // A null or empty list also keeps the default layout.
                        if (lstAddrCountryResult != null && lstAddrCountryResult.Count > 0)
                        {
                            objContactViewModel.IsAddrUDF = true;
                            strIndianAddr.IsVisible = false;
                            objContactViewModel.lstCountryAddressUDF = lstAddrCountryResult;
                            BindCountryAddrUDF();
                        }
                    }
                }
            });


            MessagingCenter.Subscribe<AddressDetailsPageViewModel>(this, "State", (e1) =>
            {
                    Statepicker.SelectedIndex = objContactViewModel.pickerResult;
            });

            MessagingCenter.Subscribe<AddressDetailsPageViewModel>(this, "Town", (e2) =>
            {
                townpicker.SelectedIndex = objContactViewModel.pickerResult;
            });

            MessagingCenter.Subscribe<AddressDetailsPageViewModel>(this, "Area", (e3) =>
            {
                areapicker.SelectedIndex = objContactViewModel.pickerResult;
            });
        }
    }
}
