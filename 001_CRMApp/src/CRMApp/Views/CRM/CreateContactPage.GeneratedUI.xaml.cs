/*
 * Builds the contact form's extra input controls at runtime from two lists of field definitions:
 * organisation fields and country-specific address fields. Each definition's DataType picks either
 * an XfxEntry or a BorderPicker. Their change handlers write the entered or chosen value back onto
 * the field item. For organisation fields, the value also goes onto the view-model property with
 * the same name, found by reflection. Address dropdowns form a cascade in the order they appear
 * (country, state, town, area), and each selection loads the next level's options through
 * CRMCalls.GetCountryAddrAreas.
 */
using CRMApp.ServiceCalls;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;
using CRMApp.UtilityComponents;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using CRMApp.CustomControls;
using CRMApp.ViewModels;
using Prism.Services;
using Newtonsoft.Json;
using CRMApp.Models;
using System.Collections.Generic;
using CRMApp.Models.CRM;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Microsoft.AppCenter.Crashes;
using System.Net.Http;

namespace CRMApp.Views.CRM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateContactPage : ContentPage
    {
        /// <summary>
        /// Walks lstOrganisationUDF in order, so controls appear in list order inside inputLayout;
        /// a DataType other than String, Number or DropDown adds nothing.
        /// </summary>
        private void GenerateAutomationUI()
        {
            foreach (var item in objContactViewModel.lstOrganisationUDF)
            {
                View view;
                var type = item.DataType;
                switch (type)
                {
                    case "String":
                        view = new XfxEntry
                        {
                            PlaceholderTextColor = (Color)Application.Current.Resources["TextLightColor"],
                            BackgroundColor = (Color)Application.Current.Resources["BgGrayColor"],
                            TextColor = (Color)Application.Current.Resources["TextDarkColor"],
                            HeightRequest = 48,
                            Margin = new Thickness(5, 15, 5, 5),
                            EntryBgColor = new Color(228, 229, 231),
                            IsMandatory = item.IsMandatory,
                            Header = item.UDF.Name,
                            PlaceholderText = item.UDF.Name,
                            BorderPadding = new Thickness(10, 0, 10, 0),
                            RequiredColor = Color.Red
                        };
                        (view as XfxEntry).TextChanged += (s, e) =>
                        {
                            // UserAns is updated first, so every branch below sees the current
                            // text, including the branches that later put the old text back.
                            item.UserAns = (view as XfxEntry).Text;
                            if (item.UDF.Name == "AadarCard")
                            {
                                // Uses the page-level objCountryAddrUDF: outside India the value
                                // is stored with no length check, while an empty list falls
                                // through to the India rules.
                                if (objCountryAddrUDF.Count != 0 && objCountryAddrUDF.FirstOrDefault()?.CountryId != Countries.INDIA)
                                {
                                    objContactViewModel.AadarCard = item.UserAns;
                                    return;
                                }
                                // The view model gets the raw text before any check, so it holds
                                // exactly what was typed at this moment.
                                objContactViewModel.AadarCard=item.UserAns;
                                if (!string.IsNullOrEmpty(item.UserAns))
                                {
                                    // Any length up to 12 is accepted, and ValidateAadhaar runs
                                    // only at exactly 12; for example, the eleventh digit is just
                                    // stored and the twelfth triggers validation.
                                    if (item.UserAns?.Length <= 12)
                                    {
                                        if (objContactViewModel.AadarCard.Length == 12)
                                        objContactViewModel.ValidateAadhaar();
                                        return;
                                    }
                                }
                                // Reached when the text is empty or longer than 12 characters: the
                                // duplicate flag is cleared, then an empty box becomes null and a
                                // 13th character is undone by restoring the previous text.
                                objContactViewModel.DuplicateAadhaar = false;
                                (view as XfxEntry).Text = string.IsNullOrEmpty(item.UserAns) ? null : e.OldTextValue;
                            }
                            else if (item.UDF.Name == "PANCard")
                            {
                                // Same country test as the Aadhaar branch: for a first address
                                // field outside India, the PAN text is stored as typed.
                                if (objCountryAddrUDF.Count != 0 && objCountryAddrUDF.FirstOrDefault()?.CountryId != Countries.INDIA)
                                {
                                    objContactViewModel.PANCard = item.UserAns;
                                    return;
                                }
                                objContactViewModel.PANCard= item.UserAns;
                                if (!string.IsNullOrEmpty(item.UserAns))
                                {
                                    // Accepts up to 10 characters and calls PanCardChanged only at
                                    // exactly 10; a longer value is reverted below just as for the
                                    // Aadhaar field.
                                    if (item.UserAns?.Length <= 10)
                                    {
                                        if(objContactViewModel.PANCard.Length == 10)
                                        objContactViewModel.PanCardChanged();
                                        return;
                                    }
                                }
                                objContactViewModel.DuplicatePan = false;
                                (view as XfxEntry).Text = string.IsNullOrEmpty(item.UserAns) ? null : e.OldTextValue;
                            }
                            else
                            {
                                // Any other text field goes to the view-model property whose name
                                // matches UDF.Name exactly. DeclaredProperties skips inherited
                                // properties, and if there is no match the null-conditional chain
                                // does nothing. A matching property must accept a string.
                                objContactViewModel.GetType().GetTypeInfo().DeclaredProperties?
                                .Where(w => w.Name == item.UDF.Name)?
                                .FirstOrDefault()?
                                .SetValue(objContactViewModel, item.UserAns);
                            }
                        };
                        // Each control is added as soon as it is built, so the layout order
                        // follows the definition order.
                        inputLayout.Children.Add(view);
                        break;
                    // Number fields differ from String only by the numeric keyboard and the
                    // missing RequiredColor; the text still reaches the view model as a string.
                    case "Number":
                        view = new XfxEntry
                        {
                            PlaceholderTextColor = (Color)Application.Current.Resources["TextLightColor"],
                            BackgroundColor = (Color)Application.Current.Resources["BgGrayColor"],
                            TextColor = (Color)Application.Current.Resources["TextDarkColor"],
                            HeightRequest = 48,
                            Margin = new Thickness(5, 15, 5, 5),
                            EntryBgColor = new Color(228, 229, 231),
                            IsMandatory = item.IsMandatory,
                            Header = item.UDF.Name,
                            PlaceholderText = item.UDF.Name,
                            BorderPadding = new Thickness(10, 0, 10, 0),
                            Keyboard = Keyboard.Numeric
                        };
                        (view as XfxEntry).TextChanged += (s, e) =>
                        {
                            // No range or format check is made here; whatever text the entry holds
                            // becomes the answer.
                            item.UserAns = (view as XfxEntry).Text;
                            objContactViewModel.GetType().GetTypeInfo().DeclaredProperties?
                           .Where(w => w.Name == item.UDF.Name)?
                           .FirstOrDefault()?
                           .SetValue(objContactViewModel, item.UserAns);
                        };
                        inputLayout.Children.Add(view);
                        break;
                    case "DropDown":
                        view = new BorderPicker()
                        {
                            BorderColor = (Color)Application.Current.Resources["PriColor"],
                            TextColor = (Color)Application.Current.Resources["TextDarkColor"],
                            FontFamily = (string)Application.Current.Resources["semipmedium"],
                            IsMandatory = item.IsMandatory,
                            Header = item.UDF.Name,
                            RequiredColor = Color.Red
                        };
                        (view as BorderPicker).SelectedIndexChanged += (s, e) =>
                        {
                            // Deserializes DataOptionJSON on every selection and stores the Value
                            // of the option whose Text equals the shown item; for example, picking
                            // "Gold" from [{Text:"Gold",Value:"3"}] sets UserAns to "3". The shown
                            // item is expected to have a matching entry in that JSON.
                            item.UserAns = JsonConvert.DeserializeObject<List<SelectListItem>>(item.DataOptionJSON).Where(x => x.Text == (view as BorderPicker).SelectedItem.ToString()).FirstOrDefault().Value;
                            
                            // Unlike UserAns, the view-model property receives the zero-based
                            // SelectedIndex, so it must accept an int.
                            objContactViewModel.GetType().GetTypeInfo().DeclaredProperties?
                            .Where(w => w.Name == item.UDF.Name)?
                            .FirstOrDefault()?
                            .SetValue(objContactViewModel, (view as BorderPicker).SelectedIndex);
                        };
                        (view as BorderPicker).ItemsSource = item.DataOptions;
                        // DataOptions supplies the texts shown in the picker, and each is looked
                        // up against DataOptionJSON when chosen.
                        inputLayout.Children.Add(view);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// The parameter has the same name as the page field read by the Aadhaar and PAN handlers
        /// and hides it here. DropDown fields fill four picker slots by order of appearance: the
        /// first becomes country, the second state, the third town and the fourth area. Any later
        /// dropdown is shown with its options but gets no handler.
        /// </summary>
        private void GenerateCountrySpecificUI(List<Models.CRM.CountryAddressJsonData> objCountryAddrUDF)
        {
            // Shared by all the picker handlers through the closure and cleared before each
            // service call.
            string result = null;
            // The handlers capture these variables rather than their current values, so the
            // country handler can fill the state picker that is assigned on a later loop pass.
            BorderPicker Countrypicker = null;
            BorderPicker Statepicker = null;
            BorderPicker townpicker = null;
            BorderPicker areapicker = null;
            foreach (var item in objCountryAddrUDF)
            {
                View view;
                var type = item.DataType;
                switch (type)
                {
                    case "String":
                        view = new XfxEntry
                        {
                            PlaceholderTextColor = (Color)Application.Current.Resources["TextLightColor"],
                            BackgroundColor = (Color)Application.Current.Resources["BgGrayColor"],
                            TextColor = (Color)Application.Current.Resources["TextDarkColor"],
                            HeightRequest = 48,
                            Margin = new Thickness(5, 15, 5, 5),
                            EntryBgColor = new Color(228, 229, 231),
                            IsMandatory = item.IsMandatory,
                            Header = item.UDF.Name,
                            PlaceholderText = item.UDF.Name,
                            BorderPadding = new Thickness(10, 0, 10, 0),
                            RequiredColor = Color.Red
                        };
                        (view as XfxEntry).TextChanged += (s, e) =>
                        {
                            // Address text fields only record their text on the item; nothing is
                            // copied to the view model.
                            item.userAns = (view as XfxEntry).Text;
                        };
                        countryInputLayout.Children.Add(view);
                        break;
                    case "DropDown":
                        view = new BorderPicker()
                        {
                            BorderColor = (Color)Application.Current.Resources["PriColor"],
                            TextColor = (Color)Application.Current.Resources["TextDarkColor"],
                            FontFamily = (string)Application.Current.Resources["semipmedium"],
                            IsMandatory = item.IsMandatory,
                            Header = item.UDF.Name,
                            RequiredColor = Color.Red
                        };
                        // The first DropDown met becomes the country picker.
                        if (Countrypicker == null)
                        {
                        Countrypicker = (view as BorderPicker);
                        Countrypicker.SelectedIndexChanged += (s, e) =>
                        {
                            result = null;
                            // The country answer is the displayed name, not an id.
                            item.userAns = (Countrypicker.SelectedItem).ToString();
                            // Sends the picker's zero-based position as the country argument, with
                            // -1 and an empty string for the state and town arguments that are not
                            // used.
                            result = CRMCalls.GetCountryAddrAreas((Countrypicker).SelectedIndex, -1, "");
                            if (result != null)
                            {
                                // The state list is kept on the view model so the state handler
                                // can map a chosen name back to its Id; a null result leaves the
                                // state options unchanged.
                                objContactViewModel.lstCountryStates = JsonConvert.DeserializeObject<List<Models.CRM.AddrDDl>>(result);
                                Statepicker.ItemsSource = objContactViewModel.lstCountryStates?.Select(x => x.Name).ToList();
                            }
                        };
                        }
                        else if (Statepicker == null)
                        {
                        Statepicker = (view as BorderPicker);
                        Statepicker.SelectedIndexChanged += (s, e) =>
                        {
                            result = null;
                            // Finds the state whose Name matches the selection, ignoring case, and
                            // stores its Id as the answer; for example, selecting "kerala" matches
                            // "Kerala".
                            item.userAns = objContactViewModel.lstCountryStates?.Where(x => x.Name.Equals((Statepicker).SelectedItem.ToString(), StringComparison.InvariantCultureIgnoreCase))?.FirstOrDefault().Id;
                            // The same lookup is repeated and its Id parsed to int for the state
                            // argument, so each Id must be an integer string.
                            result = CRMCalls.GetCountryAddrAreas(-1, int.Parse(objContactViewModel.lstCountryStates?.Where(x => x.Name.Equals((Statepicker).SelectedItem.ToString(), StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault().Id), "");
                            if (result != null)
                            {
                                // Town records are kept on the view model, but only their names
                                // are shown in the town picker.
                                objContactViewModel.lstCountryTowns = JsonConvert.DeserializeObject<List<Models.CRM.AddrDDl>>(result);
                                (townpicker).ItemsSource = objContactViewModel.lstCountryTowns?.Select(x => x.Name).ToList();
                            }
                        };
                        }
                        else if (townpicker == null)
                        {
                        townpicker = (view as BorderPicker);
                        townpicker.SelectedIndexChanged += (s, e) =>
                        {
                            result = null;
                            // Towns are identified by name, both in the stored answer and in the
                            // query that follows.
                            item.userAns = (townpicker.SelectedItem).ToString();
                            // Passes the town name as the third argument, with -1 for the country
                            // and state arguments.
                            result = CRMCalls.GetCountryAddrAreas(-1, -1, (townpicker.SelectedItem).ToString());
                            if (result != null)
                            {
                                // Fills the area picker from the returned list; unlike the state
                                // and town steps, there is no null-conditional on the list here.
                                objContactViewModel.lstCountryAreas = JsonConvert.DeserializeObject<List<Models.CRM.AddrDDl>>(result);
                                (areapicker).ItemsSource = objContactViewModel.lstCountryAreas.Select(x => x.Name).ToList();
                            }
                        };
                        }
                        else if (areapicker == null)
                        {
                        areapicker = (view as BorderPicker);
                        areapicker.SelectedIndexChanged += (s, e) =>
                        {
                            // The area is the last level, so it only records the chosen name.
                            item.userAns = (areapicker.SelectedItem).ToString();
                        };
                        }
                        (view as BorderPicker).ItemsSource = item.DataOptions;
                        countryInputLayout.Children.Add(view);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Shape of each entry in DataOptionJSON: Text is matched against the picker's shown item, and
    /// Value is what gets stored as the answer.
    /// </summary>
    public class SelectListItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
