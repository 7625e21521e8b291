/*
 * Builds the address and document-upload sections of the contact creation page at runtime.
 * BindCountryAddrUDF turns the Order-sorted address field list into pickers for country, state,
 * town and area, and text entries for the other handled keys; each control reports its changes to
 * UpdateLocation. UpdateLocation stores the typed or chosen answer on the field item. For pickers,
 * it also fetches the next level's list from the CRM service and fills the following picker, so a
 * choice cascades from country to state to town to area. DocumentsToBeUploaded lays out one grid
 * row per document, with a camera icon that captures or picks a photo and stores it in Base64 on
 * that document.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CRMApp.Views.CRM
{
    public partial class CreateContactPage : ContentPage
    {
        /// <summary>
        /// Rebuilds CountryAddrUdf from lstAddrCountryResult sorted by Order, adding one child per
        /// handled AddressKey, so child positions follow that order; UpdateLocation relies on this
        /// to find a picker by position. Any exception is reported to App Center, tagged with the
        /// page and method name, instead of propagating.
        /// </summary>
        private void BindCountryAddrUDF()
        {
            try
            {
                CountryAddrUdf.IsVisible = true;
                // Clearing first means a repeat call replaces the controls rather than appending a
                // second set.
                CountryAddrUdf.Children.Clear();
                // All four pickers are created up front, but a picker reaches the page only if its
                // key appears in the list.
                var Countrypicker = new CustomControls.BorderPicker
                {
                };
                var Statepicker = new CustomControls.BorderPicker
                {
                };
                var townpicker = new CustomControls.BorderPicker
                {
                };
                var areapicker = new CustomControls.BorderPicker
                {
                };

                foreach (var item in lstAddrCountryResult.OrderBy(x => x.Order))
                {
                    //If AddressKey = 7 - country
                    //If AddressKey = 4 - State
                    //If AddressKey = 2 - Town
                    //If AddressKey = 1 - Area
                    //if AddressKey = 3 - Pincode
                    if (item.AddressKey == 7)
                    {
                        Countrypicker.HeightRequest = 40;
                        Countrypicker.FontSize = 14;
                        Countrypicker.Style = (Style)Application.Current.Resources["BasicPickerStyle"];
                        // An IsRequired of 0 adds the asterisk: label "Country" with IsRequired 0
                        // gives "Select Country*", while any other value gives "Select Country".
                        Countrypicker.Title = item.IsRequired == 0 ? "Select " + item.LabelName + "*" : "Select " + item.LabelName;
                        Countrypicker.ItemsSource = objContactViewModel.lstCountry;
                        // The handler is attached before SelectedIndex is assigned below, so that
                        // assignment fires it and starts the cascade. Passing null tells
                        // UpdateLocation to read the picker's selection rather than a typed value.
                        // An index of -1 (nothing selected) is ignored.
                        Countrypicker.SelectedIndexChanged += (sender, eargs) =>
                        {
                            if (Countrypicker.SelectedIndex != -1)
                            {
                                objContactViewModel.AccountModel.BC_CONTACTADDRESSCONCAT = null;
                                UpdateLocation(0, null, item.PickList, item.LabelName);
                            }
                        };
                        // The country is preselected by using the first objCountryAddrUDF entry's
                        // CountryId directly as an index into lstCountry. The picker is then
                        // disabled, so the user cannot change it.
                        Countrypicker.SelectedIndex = (int)objCountryAddrUDF.FirstOrDefault().CountryId;
                        Countrypicker.IsEnabled = false;
                        CountryAddrUdf.Children.Add(Countrypicker);
                    }
                    else if (item.AddressKey == 4)
                    {
                        Statepicker.HeightRequest = 40;
                        Statepicker.FontSize = 14;
                        Statepicker.Style = (Style)Application.Current.Resources["BasicPickerStyle"];
                        Statepicker.Title = item.IsRequired == 0 ? "Select " + item.LabelName + "*" : "Select " + item.LabelName;
                        // The state, town and area pickers start with no ItemsSource;
                        // UpdateLocation fills each one after the level above it is chosen.
                        Statepicker.SelectedIndexChanged += (sender, eargs) =>
                        {
                            if (Statepicker.SelectedIndex != -1)
                            {
                                objContactViewModel.AccountModel.BC_CONTACTADDRESSCONCAT = null;
                                UpdateLocation(0, null, item.PickList, item.LabelName);
                            }
                        };
                        CountryAddrUdf.Children.Add(Statepicker);
                    }
                    else if (item.AddressKey == 2)
                    {
                        townpicker.HeightRequest = 40;
                        townpicker.FontSize = 14;
                        townpicker.Style = (Style)Application.Current.Resources["BasicPickerStyle"];
                        townpicker.Title = item.IsRequired == 0 ? "Select " + item.LabelName + "*" : "Select " + item.LabelName;
                        townpicker.SelectedIndexChanged += (sender, eargs) =>
                        {
                            if (townpicker.SelectedIndex != -1)
                            {
                                objContactViewModel.AccountModel.BC_CONTACTADDRESSCONCAT = null;
                                UpdateLocation(0, null, item.PickList, item.LabelName);
                            }
                        };
                        CountryAddrUdf.Children.Add(townpicker);
                    }
                    else if (item.AddressKey == 1)
                    {
                        areapicker.HeightRequest = 40;
                        areapicker.FontSize = 14;
                        areapicker.Style = (Style)Application.Current.Resources["BasicPickerStyle"];
                        areapicker.Title = item.IsRequired == 0 ? "Select " + item.LabelName + "*" : "Select " + item.LabelName;
                        areapicker.SelectedIndexChanged += (sender, eargs) =>
                        {
                            if (areapicker.SelectedIndex != -1)
                            {
                                objContactViewModel.AccountModel.BC_CONTACTADDRESSCONCAT = null;
                                UpdateLocation(0, null, item.PickList, item.LabelName);
                            }
                        };
                        CountryAddrUdf.Children.Add(areapicker);
                    }
                    else if (item.AddressKey == 0 || item.AddressKey == 5 || item.AddressKey == 6 || item.AddressKey == 3)
                    {
                        var entry = new CustomControls.XfxEntry();
                        entry.Style = (Style)Application.Current.Resources["BasicXfxEntryStyle"];
                        entry.Placeholder = item.IsRequired == 0 ? item.LabelName + "*" : item.LabelName;
                        // Assigning Text and userAns together means the field already has an
                        // answer without the user typing: the scanned pincode in scanner mode,
                        // otherwise the fixed "999999".
                        if (item.AddressKey == 3)//Pincode
                        {
                            item.userAns = entry.Text = objContactViewModel.isScanner ? objContactViewModel.PinCode : "999999";
                        }
                        else if (item.AddressKey == 0 && objContactViewModel.isScanner)
                        {
                            // Key 0 is prefilled with the scanned address only in scanner mode;
                            // otherwise it starts blank.
                            item.userAns = entry.Text = objContactViewModel.Address;
                        }
                        // Every text change records the new text through UpdateLocation. Because
                        // these keys are not picker keys, UpdateLocation stores the text on the
                        // item at once.
                        entry.TextChanged += (sender, args) =>
                        {
                            objContactViewModel.AccountModel.BC_CONTACTADDRESSCONCAT = null;
                            UpdateLocation(item.AddressKey, args.NewTextValue, item.PickList, item.LabelName);
                        };
                        CountryAddrUdf.Children.Add(entry);
                    }
                }
            }
            catch (Exception rr)
            {
                Dictionary<string, string> properties = new Dictionary<string, string>
                {
                    { "CreateContactPage", "BindCountryAddrUDF" }
                };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(rr, properties);
            }
        }

        /// <summary>
        /// Finds the field by LabelName in the Order-sorted list; First throws if no label matches,
        /// and with duplicate labels the first one wins. Typed values and non-picker keys are
        /// stored as the answer immediately. Picker changes are handled later on the main thread,
        /// so pickers added after the current one already exist.
        /// </summary>
        private void UpdateLocation(int key, string value, string pickList, string label)
        {
            var ordered = lstAddrCountryResult.OrderBy(x => x.Order).ToList();
            var item = ordered.First(x => x.LabelName == label);
            // For example, an entry with key 5 and text "abc" stores "abc" and returns. A picker
            // passes a null value with key 7, 4, 2 or 1, so it falls through.
            if (value != null || !new[] { 7, 4, 2, 1 }.Contains(item.AddressKey))
            {
                item.userAns = value;
                return;
            }
            // pickers: the chosen value, then the next picker's list (after the pickers are all on the page)
            Device.BeginInvokeOnMainThread(() =>
            {
                // Maps an AddressKey to the child at the same position as that key's item in
                // ordered, which holds only while every item added exactly one child.
                // ElementAtOrDefault gives null for -1 or an out-of-range index, and the cast
                // gives null for a non-picker child.
                Picker PickerOf(int k) => CountryAddrUdf.Children.ElementAtOrDefault(ordered.FindIndex(x => x.AddressKey == k)) as Picker;
                var picker = PickerOf(item.AddressKey);
                // The answer is the picker's displayed text. For a state, it is replaced by the Id
                // of the state with that name in lstCountryStates, or null if no name matches.
                item.userAns = picker?.SelectedItem?.ToString();
                if (item.AddressKey == 4)
                    item.userAns = objContactViewModel.lstCountryStates?.FirstOrDefault(x => x.Name == item.userAns)?.Id;
                // Stops when there is no picker or no selection, and at area, the last level,
                // which has nothing below it to load.
                if (picker == null || item.userAns == null || item.AddressKey == 1)
                    return;
                // Only one argument matters per level: the country passes its SelectedIndex, the
                // state its Id parsed as int, and the town its name; the other arguments are -1 or
                // "". For example, a state with Id "12" calls (-1, 12, "").
                var json = ServiceCalls.CRMCalls.GetCountryAddrAreas(item.AddressKey == 7 ? picker.SelectedIndex : -1, item.AddressKey == 4 ? int.Parse(item.userAns) : -1, item.AddressKey == 2 ? item.userAns : "");
                // A null response leaves list null, which clears both the stored list and the next
                // picker's items.
                var list = json != null ? Newtonsoft.Json.JsonConvert.DeserializeObject<List<Models.CRM.AddrDDl>>(json) : null;
                // The fetched list is kept on the view model by level; the stored state list is
                // what the state-name-to-Id lookup above uses on the next state choice.
                if (item.AddressKey == 7) objContactViewModel.lstCountryStates = list;
                else if (item.AddressKey == 4) objContactViewModel.lstCountryTowns = list;
                else objContactViewModel.lstCountryAreas = list;
                // The next level is 7 to 4, 4 to 2, and 2 to 1.
                var next = PickerOf(item.AddressKey == 7 ? 4 : item.AddressKey == 4 ? 2 : 1);
                if (next != null)
                    next.ItemsSource = list?.Select(x => x.Name).ToList();
                // In scanner mode, the next picker selects the case-insensitive name match: States
                // at StateIndex for states, City for towns and Area for areas. Setting
                // SelectedIndex fires that picker's handler and continues the cascade; when
                // nothing matches, FindIndex gives -1, which the handler ignores.
                if (next != null && list != null && objContactViewModel.isScanner) // the scanned card's state, then town, then area
                    next.SelectedIndex = list.FindIndex(x => string.Equals(x.Name, item.AddressKey == 7 ? objContactViewModel.States.ElementAtOrDefault(objContactViewModel.StateIndex) : item.AddressKey == 4 ? objContactViewModel.City : objContactViewModel.Area, StringComparison.OrdinalIgnoreCase));
            });
        }

        /// <summary>
        /// Builds the grid gd with one row per lstUploadDocs entry: the name label, the camera icon
        /// and the preview image, in columns weighted 4:2:4. Tapping the icon captures or picks a
        /// photo and stores it on that document. The view model's lstDocs is pointed at the same
        /// list, and exceptions are swallowed.
        /// </summary>
        private void DocumentsToBeUploaded()
        {
            try
            {
                gd = new Grid
                {
                    BackgroundColor = Color.White,
                    Padding = new Thickness(10, 0, 10, 10),
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition {Width = new GridLength (4, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength (2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength (4, GridUnitType.Star) }
                    }
                };

                foreach (var item in lstUploadDocs)
                {
                    var lbl = new Label
                    {
                        Text = item.DocumentName,
                    };
                    lbl.Style = (Style)Application.Current.Resources["BasicLabelStyle"];
                    var fileupload = new Image();
                    var UploadedDoc = new Image();
                    fileupload.HeightRequest = 30;
                    fileupload.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    fileupload.VerticalOptions = LayoutOptions.CenterAndExpand;
                    fileupload.Source = (ImageSource)"camera.png";
                    fileupload.Aspect = Aspect.AspectFit;
                    var tapped = new TapGestureRecognizer();
                    fileupload.GestureRecognizers.Add(tapped);
                    tapped.Tapped += async (s, e) =>
                    {
                        // handle the tap
                        try
                        {
                            // DisplayAlert returns true for "Yes", so "No" opens the camera and
                            // "Yes" opens the photo picker.
                            if (!await Application.Current.MainPage.DisplayAlert("", "Are you picking file from the device", "Yes", "No"))
                            {
                                try
                                {
                                    // Only the camera path calls Initialize before checking for a
                                    // camera.
                                    await CrossMedia.Current.Initialize();
                                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                                    {
                                        await Application.Current.MainPage.DisplayAlert("No Camera", ":( No camera available.", "Ok");
                                        return;
                                    }
                                    // Every capture uses the same directory and file name, with
                                    // CompressionQuality 100, CustomPhotoSize 100 and cropping
                                    // allowed.
                                    MediaFile file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                                    {
                                        Directory = "Sample",
                                        Name = "test.jpg",
                                        CompressionQuality = 100,
                                        CustomPhotoSize = 100,
                                        AllowCropping = true
                                    });
                                    // Cancelling leaves the preview and UploadFile unchanged.
                                    // Because the return exits the whole handler, the lstDocs
                                    // assignment at its end is also skipped.
                                    if (file == null)
                                        return;

                                    // DocImage and data are page-level fields, overwritten by each
                                    // capture in any row; the stream lambda runs only when the
                                    // source is loaded.
                                    DocImage = ImageSource.FromStream(() =>
                                    {
                                        var stream = file.GetStream();
                                        data = new MemoryStream();
                                        file.GetStream().CopyTo(data);
                                        file.Dispose();
                                        var newimageByte = data.ToArray();
                                        newimageByte = DependencyService.Get<Interfaces.IMediaService>()
                                        .ResizeImage(newimageByte, 512, 512);
                                        return stream;
                                    });
                                    // streamData is one page-wide buffer shared by every row. The
                                    // preview lambda reads it when the image loads and shows a 600
                                    // by 650 resize.
                                    streamData = new MemoryStream();
                                    file.GetStream().CopyTo(streamData);
                                    UploadedDoc.Source = ImageSource.FromStream(() =>
                                    {
                                        return new MemoryStream(DependencyService.Get<Interfaces.IMediaService>()
                                        .ResizeImage(streamData.ToArray(), 600, 650));
                                    });
                                    // The upload value is a separate megapixel-based resize of the
                                    // same bytes, encoded in Base64 on this document.
                                    item.UploadFile = Convert.ToBase64String(DependencyService
                                        .Get<Interfaces.IMediaService>().ResizeImageBasedOnMegaPixels(streamData.ToArray()));
                                }
                                catch (Exception)
                                {
                                }
                            }
                            else
                            {
                                // The gallery path checks only whether picking is supported.
                                if (!CrossMedia.Current.IsPickPhotoSupported)
                                {
                                    await Application.Current.MainPage.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "Ok");
                                    return;
                                }
                                // The picked photo is requested at Medium size, with
                                // CompressionQuality 100 and CustomPhotoSize 100.
                                var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                                {
                                    PhotoSize = PhotoSize.Medium,
                                    CompressionQuality = 100,
                                    CustomPhotoSize = 100,
                                });
                                // As with the camera, a cancelled pick returns without touching
                                // the document.
                                if (file == null)
                                    return;
                                DocImage = ImageSource.FromStream(() =>
                                {
                                    var stream = file.GetStream();
                                    data = new MemoryStream();
                                    file.GetStream().CopyTo(data);
                                    file.Dispose();
                                    var newimageByte = data.ToArray();
                                    newimageByte = DependencyService.Get<Interfaces.IMediaService>()
                                    .ResizeImage(newimageByte, 512, 512);
                                    return stream;
                                });
                                // The same shared streamData buffer feeds both the preview and the
                                // upload value below, as on the camera path.
                                streamData = new MemoryStream();
                                file.GetStream().CopyTo(streamData);
                                UploadedDoc.Source = ImageSource.FromStream(() =>
                                {
                                    return new MemoryStream(DependencyService.Get<Interfaces.IMediaService>()
                                    .ResizeImage(streamData.ToArray(), 600, 650));
                                });
                                item.UploadFile = Convert.ToBase64String(DependencyService.Get<Interfaces.IMediaService>().ResizeImageBasedOnMegaPixels(streamData.ToArray()));
                            }
                        }
                        catch (Exception)
                        {
                        }
                        // Runs after a completed capture or a swallowed exception, but not after
                        // the early returns.
                        objContactViewModel.lstDocs = lstUploadDocs;
                    };
                    UploadedDoc.Aspect = Aspect.AspectFit;
                    UploadedDoc.HeightRequest = 60;
                    UploadedDoc.WidthRequest = 100;

                    // The row is IndexOf(item), which gives the first equal entry, so duplicate
                    // entries would share one row.
                    gd.Children.Add(lbl, 0, lstUploadDocs.IndexOf(item));
                    gd.Children.Add(fileupload, 1, lstUploadDocs.IndexOf(item));
                    gd.Children.Add(UploadedDoc, 2, lstUploadDocs.IndexOf(item));
                }
                // Set once while the grid is built, so lstDocs refers to the list even before any
                // tap.
                objContactViewModel.lstDocs = lstUploadDocs;
            }
            catch (Exception)
            {
            }
        }
    }
}
