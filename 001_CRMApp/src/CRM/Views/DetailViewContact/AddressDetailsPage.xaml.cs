/*
 * Builds the country-specific address section of the contact address page as one three-column
 * grid, with one row per address field from lstAddrCountryResult in ascending Order. In edit mode
 * each field is shown read-only, as a label with its saved value or as a disabled entry. Otherwise
 * country, state, town and area use shared pickers that load each other in a chain: picking a
 * country loads states, a state loads towns, and a town loads areas, each through
 * CRMCalls.GetCountryAddrAreas. Each field writes the user's choice into its item's userAns.
 * Scanned card data, when present, pre-fills the text fields and pre-selects the pickers.
 */
namespace CRMApp.Views.DetailViewContact
{
    using CRMApp.CustomControls;
    using CRMApp.Models;
    using CRMApp.Models.CRM;
    using CRMApp.ServiceCalls;
    using CRMApp.UtilityComponents;
    using CRMApp.ViewModels;
    using Address = CRMApp.UtilityComponents.AddressFieldKey;
    using Newtonsoft.Json;
    using Prism.Navigation;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class AddressDetailsPage : ContentPage
    {
        /// <summary>
        /// Rebuilds the grid from scratch on each call: the container is cleared first, and the new
        /// grid is added only at the end, so if an exception is thrown part way the container stays
        /// visible but empty. Columns are sized 4.5*, 4.5* and 1*, so on a 100-unit width they get
        /// 45, 45 and 10 units. Label and value take the first two columns, and the last column
        /// holds the search icon.
        /// </summary>
        private void BindCountryAddrUDF()
        {
            try
            {
                CountryAddrUdf.IsVisible = true;
                CountryAddrUdf.Children.Clear(); 
                gd = new Grid();
                gd.BackgroundColor = Color.White;
                gd.ColumnDefinitions = new ColumnDefinitionCollection();
                gd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4.5, GridUnitType.Star) });
                gd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4.5, GridUnitType.Star) });
                gd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }); 
                // The grid row of each field is its position in the Order-sorted list; for items
                // with Order 3, 1 and 2, the item with Order 3 lands in row 2.
                foreach (var item in lstAddrCountryResult.OrderBy(x => x.Order))
                {
                    Label key = new Label();
                    key.TextColor = Color.Black;
                    key.FontSize = 16;
                    Label value = new Label();
                    value.TextColor = Color.Black;
                    value.FontSize = 16;
                    // The icon is built for every field but is placed only in the state, town and
                    // area rows of the non-edit layout.
                    var imageForMaps = new Image()
                    {
                        HeightRequest = 15,
                        WidthRequest = 15,
                        Source = "SearchCenter.png",
                        Aspect = Aspect.AspectFit,
                    };
                    var tapGestureRecognizer = new TapGestureRecognizer();
                    imageForMaps.GestureRecognizers.Add(tapGestureRecognizer);
                    // A tap opens PickerSearchPage with the names from the current state, town or
                    // area list, plus a flag naming which picker the search is for. Key 4 sends
                    // states, key 2 towns and key 1 areas, and any other key does nothing. If the
                    // list has not been loaded yet, the names value passed is null.
                    tapGestureRecognizer.Tapped += async (s, e) =>
                    {
                        var Params = new NavigationParameters();
                        if (item.AddressKey == 4)
                        {
                            Params.Add("IsPickerSearch", objContactViewModel.lstCountryStates?.Select(x => x.Name).ToList());
                            Params.Add("StatePicker", true);
                            await objContactViewModel._navigationService.NavigateAsync("PickerSearchPage", Params);
                        }
                        else if (item.AddressKey == 2)
                        {
                            Params.Add("IsPickerSearch", objContactViewModel.lstCountryTowns?.Select(x => x.Name).ToList());
                            Params.Add("TownPicker", true);
                            await objContactViewModel._navigationService.NavigateAsync("PickerSearchPage", Params);
                        }
                        else if (item.AddressKey == 1)
                        {
                            Params.Add("IsPickerSearch", objContactViewModel.lstCountryAreas?.Select(x => x.Name).ToList());
                            Params.Add("AreaPicker", true);
                            await objContactViewModel._navigationService.NavigateAsync("PickerSearchPage", Params);
                        }
                    };
                    if (item.AddressKey == (int)Address.Country)
                    {
                        // In edit mode the country is shown as the description of the first UDF
                        // entry's CountryId, and the value spans the last two columns.
                        if (objContactViewModel.isEdit)
                        {
                            key.Text = item.LabelName;
                            value.Text = AppConstants.GetEnumDescription(objCountryAddrUDF.FirstOrDefault().CountryId);
                            gd.Children.Add(key, 0, lstAddrCountryResult.OrderBy(x => x.Order).ToList().IndexOf(item));
                            gd.Children.Add(value, 1, lstAddrCountryResult.OrderBy(x => x.Order).ToList().IndexOf(item));
                            Grid.SetColumnSpan(value, 2);
                        }
                        else
                        {
                            Countrypicker.HeightRequest = 40;
                            Countrypicker.FontSize = 14;
                            Countrypicker.Style = (Style)Application.Current.Resources["BasicPickerStyle"];
                            // An asterisk is appended to the title when IsRequired is 0.
                            Countrypicker.Title = item.IsRequired == 0 ? "Select " + item.LabelName + "*" : "Select " + item.LabelName;
                            Countrypicker.ItemsSource = objContactViewModel.lstCountry;
                            // The handler is attached before SelectedIndex is assigned below, so
                            // that assignment raises it and loads the state list for the preset
                            // country. The picker's index is passed as the country argument, and
                            // -1 and an empty string leave the other two filters unused.
                            Countrypicker.SelectedIndexChanged += (s, e) =>
                            {
                                string resJsonAddress = null;
                                item.userAns = Countrypicker.SelectedItem.ToString();
                                resJsonAddress = CRMCalls.GetCountryAddrAreas(Countrypicker.SelectedIndex, -1, "");
                                if (resJsonAddress != null)
                                {
                                    objContactViewModel.lstCountryStates = JsonConvert.DeserializeObject<List<AddrDDl>>(resJsonAddress);
                                    Statepicker.ItemsSource = objContactViewModel.lstCountryStates?.Select(x => x.Name).ToList();
                                }
                            };
                            // The country comes from the first UDF entry and the picker is then
                            // disabled, so the user cannot change it in this layout.
                            Countrypicker.SelectedIndex = (int)objCountryAddrUDF.FirstOrDefault().CountryId;
                            Countrypicker.IsEnabled = false;
                            gd.Children.Add(Countrypicker, 0, lstAddrCountryResult.OrderBy(x => x.Order).ToList().IndexOf(item));
                            Grid.SetColumnSpan(Countrypicker, 3);
                        }
                    }
                    else if (item.AddressKey == (int)Address.State)
                    {
                        if (objContactViewModel.isEdit)
                        {
                            key.Text = item.LabelName;
                            // The saved StateId is cast to the States enum and shown through its
                            // description.
                            value.Text = AppConstants.GetEnumDescription((States)objContactViewModel._editObject.StateId);
                            gd.Children.Add(key, 0, lstAddrCountryResult.OrderBy(x => x.Order).ToList().IndexOf(item));
                            gd.Children.Add(value, 1, lstAddrCountryResult.OrderBy(x => x.Order).ToList().IndexOf(item));
                            Grid.SetColumnSpan(value, 2);
                        }
                        else
                        {
                            Statepicker.HeightRequest = 40;
                            Statepicker.FontSize = 14;
                            Statepicker.Style = (Style)Application.Current.Resources["BasicPickerStyle"];
                            Statepicker.Title = item.IsRequired == 0 ? "Select " + item.LabelName + "*" : "Select " + item.LabelName;
                            Statepicker.SelectedIndexChanged += (s, e) =>
                            {
                                string resJsonAddress = null;
                                // The picker holds only names, so the matching AddrDDl is found by
                                // a case-insensitive name compare. A cleared selection or a name
                                // that is not in the list ends the handler without changing
                                // userAns.
                                var selectedState = Statepicker.SelectedItem == null ? null : objContactViewModel.lstCountryStates?.FirstOrDefault(x => x.Name.Equals(Statepicker.SelectedItem.ToString(), StringComparison.InvariantCultureIgnoreCase));
                                if (selectedState == null)
                                    return;
                                // The state's Id, not its name, is stored as the answer. It is
                                // then parsed as an int to request that state's towns, with -1 for
                                // country and an empty town filter.
                                item.userAns = selectedState.Id;
                                resJsonAddress = CRMCalls.GetCountryAddrAreas(-1, int.Parse(selectedState.Id), "");
                                if (resJsonAddress != null)
                                {
                                    objContactViewModel.lstCountryTowns = JsonConvert.DeserializeObject<List<AddrDDl>>(resJsonAddress);
                                    townpicker.ItemsSource = objContactViewModel.lstCountryTowns?.Select(x => x.Name).ToList();
                                }
                            };
                            gd.Children.Add(Statepicker, 0, lstAddrCountryResult.OrderBy(x => x.Order).ToList().IndexOf(item));
                            Grid.SetColumnSpan(Statepicker, 2);
                            gd.Children.Add(imageForMaps, 2, lstAddrCountryResult.OrderBy(x => x.Order).ToList().IndexOf(item));
                        }
                    }
                    else if (item.AddressKey == (int)Address.Town)
                    {
                        if (objContactViewModel.isEdit)
                        {
                            key.Text = item.LabelName;
                            value.Text = objContactViewModel._editObject.Town;
                            gd.Children.Add(key, 0, lstAddrCountryResult.OrderBy(x => x.Order).ToList().IndexOf(item));
                            gd.Children.Add(value, 1, lstAddrCountryResult.OrderBy(x => x.Order).ToList().IndexOf(item));
                            Grid.SetColumnSpan(value, 2);
                        }
                        else
                        {
                            townpicker.HeightRequest = 40;
                            townpicker.FontSize = 14;
                            townpicker.Style = (Style)Application.Current.Resources["BasicPickerStyle"];
                            townpicker.Title = item.IsRequired == 0 ? "Select " + item.LabelName + "*" : "Select " + item.LabelName;
                            townpicker.SelectedIndexChanged += (s, e) =>
                            {
                                string resJsonAddress = null;
                                // A cleared selection, for example after ItemsSource is replaced,
                                // is ignored.
                                if (townpicker.SelectedItem == null)
                                    return;
                                item.userAns = townpicker.SelectedItem.ToString();
                                // Towns are looked up by name: the selected town text is the third
                                // argument, and both ids are -1. The returned areas replace the
                                // area picker's items.
                                resJsonAddress = CRMCalls.GetCountryAddrAreas(-1, -1, townpicker.SelectedItem.ToString());
                                if (resJsonAddress != null)
                                {
                                    objContactViewModel.lstCountryAreas = JsonConvert.DeserializeObject<List<AddrDDl>>(resJsonAddress);
                                    areapicker.ItemsSource = objContactViewModel.lstCountryAreas.Select(x => x.Name).ToList();
                                }
                            };

                            gd.Children.Add(townpicker, 0, lstAddrCountryResult.OrderBy(x => x.Order).ToList().IndexOf(item));
                            Grid.SetColumnSpan(townpicker, 2); 
                            gd.Children.Add(imageForMaps, 2, lstAddrCountryResult.OrderBy(x => x.Order).ToList().IndexOf(item));
                        } 
                    }
                    else if (item.AddressKey == (int)Address.Area)
                    {
                        if (objContactViewModel.isEdit)
                        {
                            key.Text = item.LabelName;
                            value.Text = objContactViewModel._editObject.Area;
                            gd.Children.Add(key, 0, lstAddrCountryResult.OrderBy(x => x.Order).ToList().IndexOf(item));
                            gd.Children.Add(value, 1, lstAddrCountryResult.OrderBy(x => x.Order).ToList().IndexOf(item));
                            Grid.SetColumnSpan(value, 2);
                        }
                        else
                        {
                            areapicker.HeightRequest = 40;
                            areapicker.FontSize = 14;
                            areapicker.Style = (Style)Application.Current.Resources["BasicPickerStyle"];
                            areapicker.Title = item.IsRequired == 0 ? "Select " + item.LabelName + "*" : "Select " + item.LabelName;
                            areapicker.SelectedIndexChanged += (s, e) =>
                            {
                                // The area is the end of the chain, so choosing it only records
                                // the name and triggers no further lookup.
                                item.userAns = areapicker.SelectedItem.ToString();
                            };

                            gd.Children.Add(areapicker, 0, lstAddrCountryResult.OrderBy(x => x.Order).ToList().IndexOf(item));
                            Grid.SetColumnSpan(areapicker, 2); 
                            gd.Children.Add(imageForMaps, 2, lstAddrCountryResult.OrderBy(x => x.Order).ToList().IndexOf(item));
                        } 
                    }
                    else if (item.AddressKey == (int)Address.MainAddress || item.AddressKey == (int)Address.Landmark || item.AddressKey == (int)Address.PoliceStation || item.AddressKey == (int)Address.POBox)
                    {
                        XfxEntry UDFentry = new XfxEntry();
                        UDFentry.Style = (Style)Application.Current.Resources["BasicXfxEntryStyle"];
                        // The placeholder takes the same asterisk rule as the picker titles,
                        // marking the field when IsRequired is 0.
                        UDFentry.Placeholder = item.IsRequired == 0 ? item.LabelName + "*" : item.LabelName;
                        if (item.AddressKey == (int)Address.POBox)
                        {
                            // The postal code comes from scanned data when there is any, and
                            // otherwise falls back to a fixed default string. Both the entry and
                            // the answer are set here, because the TextChanged handler is attached
                            // only after this point.
                            item.userAns = UDFentry.Text = objContactViewModel.scanData?.apc ?? "999999";
                        }
                        else if (item.AddressKey == (int)Address.MainAddress && objContactViewModel.scanData != null)
                        {
                            // The main address is pre-filled from PresentAddress only when scan
                            // data exists.
                            item.userAns = UDFentry.Text = objContactViewModel.PresentAddress;
                        }
                        UDFentry.TextChanged += (sender, e) =>
                        {
                            item.userAns = UDFentry.Text;
                        };
                        gd.Children.Add(UDFentry, 0, lstAddrCountryResult.OrderBy(x => x.Order).ToList().IndexOf(item));
                        Grid.SetColumnSpan(UDFentry, 3);
                        // In edit mode the saved contact values overwrite any scanned defaults set
                        // above, and the entry is disabled, so the text shown is the text kept in
                        // userAns.
                        if (objContactViewModel.isEdit)
                        {
                            if (item.AddressKey == (int)Address.MainAddress)
                            {
                                item.userAns = UDFentry.Text = objContactViewModel._editObject.AddressLine1;
                            }
                            else if (item.AddressKey == (int)Address.Landmark)
                            {
                                item.userAns = UDFentry.Text = objContactViewModel._editObject.Landmark;
                            }
                            else if (item.AddressKey == (int)Address.PoliceStation)
                            {
                                item.userAns = UDFentry.Text = objContactViewModel._editObject.PoliceStation;
                            }
                            else if (item.AddressKey == (int)Address.POBox)
                            {
                                item.userAns = UDFentry.Text = objContactViewModel._editObject.Postcode;
                            }
                            UDFentry.IsEnabled = false;
                        }
                    }
                }
                // Scanned values are applied after every row is built, in this order because each
                // assignment raises its picker's handler at once. Selecting the state loads the
                // town list before the town index is looked up, and selecting the town loads the
                // areas. A name that is not found gives index -1, which leaves that picker
                // unselected. A town or area list that is still null also gives -1.
                var scan = objContactViewModel.scanData;
                if (scan != null) // the scanned card's state, then town, then area
                {
                    Statepicker.SelectedIndex = objContactViewModel.lstCountryStates.FindIndex(x => string.Equals(x.Name, scan.astate, StringComparison.OrdinalIgnoreCase));
                    townpicker.SelectedIndex = objContactViewModel.lstCountryTowns?.FindIndex(x => string.Equals(x.Name, scan.adist, StringComparison.OrdinalIgnoreCase)) ?? -1;
                    areapicker.SelectedIndex = objContactViewModel.lstCountryAreas?.FindIndex(x => string.Equals(x.Name, scan.avtc, StringComparison.OrdinalIgnoreCase)) ?? -1;
                }
                CountryAddrUdf.Children.Add(gd);
            }
            catch (Exception ex)
            {
                // The loading flag is cleared so the page is not left showing progress, and a
                // generic alert is shown instead of the exception details.
                objContactViewModel.IsLoading = false;
                DisplayAlert("Information", "Oops!Something went wrong.Please try again later.", "ok");
            }
        }
        /// <summary>
        /// The view model is read again from BindingContext so that isLeave is set on the instance
        /// currently bound to the page, marking that the user has left it.
        /// </summary>
        protected override void OnDisappearing()
        {
            objContactViewModel = BindingContext as AddressDetailsPageViewModel;
            objContactViewModel.isLeave = true;
            base.OnDisappearing();
        }
    }
}
