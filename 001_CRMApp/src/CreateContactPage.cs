/*
 * Builds a contact-creation form whose variable parts arrive from CreateContactPageViewModel
 * through MessagingCenter. The constructor subscribes to four messages ("DOB", "OrgUDF",
 * "AddrUDF", "KYC"), and each handler unsubscribes itself before copying data from the view model
 * and building controls. Tag picking keeps selectedTags and the view model's tags pointing at one
 * list, and adds a tappable chip for each tag that removes it again. BindUDF turns each
 * organization UDF into a picker or an entry whose handlers write the user's input into that UDF's
 * UserAns, and SaveAnswers copies the UDF list into the view model's lstAnsOrgUDF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CRMApp.CustomControls;
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.ViewModels.CRM;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace CRMApp.Views.CRM
{
    public partial class CreateContactPage : ContentPage
    {
        Grid gd;
        ImageSource DocImage;
        CreateContactPageViewModel objContactViewModel;

        private MemoryStream data = new MemoryStream();
        private MemoryStream streamData = new MemoryStream();

        /// <summary>
        /// Holds tag texts without the trailing ✖ shown on the chips; this same list instance is
        /// assigned to objContactViewModel.tags, so later edits are seen there too.
        /// </summary>
        public List<string> selectedTags = new List<string>();

        /// <summary>
        /// Replaced by the view model's lstOrgUDF when "OrgUDF" arrives; the picker and entry
        /// handlers in BindUDF set UserAns on its items.
        /// </summary>
        public List<OrganizationUDF> objOrgUDF = new List<OrganizationUDF>();

        public List<CountryAddress> objCountryAddrUDF = new List<CountryAddress>();
        /// <summary>
        /// Filled by deserializing the AddressJSONData of the first country entry only.
        /// </summary>
        public List<CountryAddressJsonData> lstAddrCountryResult = new List<CountryAddressJsonData>();

        private List<UploadDocument> lstUploadDocs = new List<UploadDocument>();


        public CreateContactPage()
        {
            InitializeComponent();
            // If BindingContext is not a CreateContactPageViewModel, the as-cast yields null and
            // every handler below that reads objContactViewModel would throw.
            objContactViewModel = BindingContext as CreateContactPageViewModel;

            MessagingCenter.Subscribe<CreateContactPageViewModel>(this, "DOB", (s) =>
            {
                // Unsubscribing inside the handler means each message is acted on at most once per
                // page instance; any later send with the same key is ignored.
                MessagingCenter.Unsubscribe<CreateContactPageViewModel>(this, "DOB");
                dtDOB.MaximumDate = objContactViewModel.MaxDOBDate;
                dtDOB.MinimumDate = objContactViewModel.MinDate;
            });

            MessagingCenter.Subscribe<CreateContactPageViewModel>(this, "OrgUDF", (s) =>
            {
                MessagingCenter.Unsubscribe<CreateContactPageViewModel>(this, "OrgUDF");

                objOrgUDF = objContactViewModel.lstOrgUDF;

                if (objOrgUDF.Count > 0)
                {
                    BindUDF();
                    // FirstOrDefault cannot return null here because Any has just confirmed a
                    // match; Required 0 gives "Customer Photo *:", any other value gives "Customer
                    // Photo :".
                    if (objOrgUDF.Any(a => a.UDF.Name == "CustomerPhoto"))
                        lblCustomerPhoto.Text = objOrgUDF.Where(w => w.UDF.Name == "CustomerPhoto").FirstOrDefault()
                            .Required == 0
                            ? "Customer Photo *:"
                            : "Customer Photo :";
                }
            });

            MessagingCenter.Subscribe<CreateContactPageViewModel>(this, "AddrUDF", (e) =>
            {
                MessagingCenter.Unsubscribe<CreateContactPageViewModel>(this, "AddrUDF");
                objCountryAddrUDF = objContactViewModel.countryData;

                if (objCountryAddrUDF.Count > 0)
                {
                    // The Count > 0 check above guarantees FirstOrDefault returns an element.
                    var udfJsonData = objCountryAddrUDF.FirstOrDefault().AddressJSONData;

                    if (udfJsonData != null)
                    {
                        lstAddrCountryResult = JsonConvert.DeserializeObject<List<CountryAddressJsonData>>(udfJsonData);

                        if (lstAddrCountryResult != null && lstAddrCountryResult.Count > 0)
                        {
                            // The flag is set and strIndianAddr hidden only when the JSON yields
                            // at least one address field; null JSON or an empty array leaves that
                            // default layout in place.
                            objContactViewModel.IsAddrUDF = true;
                            strIndianAddr.IsVisible = false;
                            objContactViewModel.lstCountryAddressUDF = lstAddrCountryResult;
                            BindCountryAddrUDF();
                        }
                    }
                }
            });

            MessagingCenter.Subscribe<CreateContactPageViewModel>(this, "KYC", (e) =>
            {
                MessagingCenter.Unsubscribe<CreateContactPageViewModel>(this, "KYC");

                lstUploadDocs = objContactViewModel.lstDocs;
                // DocumentsToBeUploaded runs only when the view model supplied at least one
                // document.
                if (lstUploadDocs.Count > 0)
                {
                    DocumentsToBeUploaded();
                }
            });
        }

        /// <summary>
        /// The sender is the chip Frame built in pkrTag_SelectedIndexChanged, whose Label reads
        /// like "VIP✖"; Trim('✖') removes ✖ from both ends, giving "VIP" to match the stored entry.
        /// </summary>
        private void TapClicked(object sender, EventArgs e)
        {
            var content = (((Frame)sender)).Content;
            var selectedTag = content as Label;
            var contacttag = selectedTag.Text.Trim('✖');
            selectedTags.Remove(contacttag);

            stkSelTags.Children.Remove((Frame)sender);
            objContactViewModel.tags = selectedTags;
        }

        private async void pkrTag_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Resetting SelectedIndex to -1 at the end of this handler raises the event again,
                // and this check ends that second call at once.
                if (pkrTag.SelectedIndex == -1)
                    return;
                Label lblTag = new Label();
                Frame frmTags = new Frame();
                frmTags.CornerRadius = 10;
                frmTags.HasShadow = true;
                frmTags.Margin = new Thickness(2, 5, 0, 2);
                frmTags.Padding = 3;
                frmTags.BackgroundColor = Color.FromHex("#669999");
                
                lblTag.HorizontalTextAlignment = TextAlignment.Center;
                frmTags.VerticalOptions = LayoutOptions.Center;
                lblTag.HorizontalOptions = LayoutOptions.Center;
                lblTag.TextColor = Color.White;
                lblTag.Text = pkrTag.Items[pkrTag.SelectedIndex];
                // Compared before ✖ is appended, so the check matches the plain text kept in
                // selectedTags.
                if (selectedTags.Contains(lblTag.Text))
                {
                    // Exceptions from the alert or the chip building are caught below and dropped
                    // without any report.
                    await Application.Current.MainPage.DisplayAlert("", "Tag Already Added", "Ok");
                    pkrTag.SelectedIndex = -1;
                    return;
                }
                else
                {
                    selectedTags.Add(lblTag.Text);
                    objContactViewModel.tags = selectedTags;
                    TapGestureRecognizer lblTapGestureRecognizer = new TapGestureRecognizer();
                    frmTags.GestureRecognizers.Add(lblTapGestureRecognizer);
                    // Each chip gets its own recognizer, so tapping anywhere on the frame calls
                    // TapClicked with that frame as sender.
                    lblTapGestureRecognizer.Tapped += TapClicked;
                    lblTag.Text = lblTag.Text + "✖";
                    frmTags.Content = lblTag;
                    stkSelTags.Children.Add(frmTags);
                }
                pkrTag.SelectedIndex = -1;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// ToList creates a new list each time, holding the same items that objOrgUDF holds.
        /// </summary>
        private void SaveAnswers() => objContactViewModel.lstAnsOrgUDF = objOrgUDF.ToList();

        private void BindUDF()
        {
            try
            {
                stkOrgUdf.IsVisible = true;
                // Clearing first keeps a repeated call from adding a second set of controls.
                stkOrgUdf.Children.Clear();

                // CustomerPhoto gets no control here; it only changes lblCustomerPhoto's text in
                // the constructor.
                foreach (var item in objOrgUDF.Where(w => w.UDF.Name != "CustomerPhoto"))
                {
                    if (item.UDF.Name.Equals("passport", StringComparison.OrdinalIgnoreCase))
                    {
                        objContactViewModel.PassportLabel = item.UDFLabel.ToString();
                    }

                    // Any non-null DataOptionJSON makes a picker, even an empty string, which then
                    // gets a null ItemsSource and so offers no choices.
                    if (item.DataOptionJSON != null)
                    {
                        BorderPicker picker = new BorderPicker()
                        {
                            HeightRequest = 40,
                            FontSize = 14,
                            Title = (int) item.Required == 0 ? $"Select {item.UDFLabel}*" : $"Select{item.UDFLabel}"
                        };

                        if (!string.IsNullOrEmpty(item.DataOptionJSON))
                        {
                            // Only the Text of each SelectListItem is shown, so UserAns later
                            // stores that text, not the item's value.
                            var lst = JsonConvert.DeserializeObject<List<SelectListItem>>(item.DataOptionJSON);
                            picker.ItemsSource = lst.Select(x => x.Text).ToList();
                        }
                        else
                        {
                            picker.ItemsSource = null;
                        }

                        picker.Style = (Style) Application.Current.Resources["BasicPickerStyle"];
                        // The lambda captures this loop's item and picker, so each picker writes
                        // only to its own UDF; this handler does not call SaveAnswers.
                        picker.SelectedIndexChanged += (s, e) =>
                        {
                            try
                            {
                                if (picker.SelectedIndex == -1)
                                {
                                    return;
                                }

                                var listSource = picker.ItemsSource as List<string>;
                                var selectedItem = listSource[picker.SelectedIndex];
                                if (item.UDF.Name == "AadarCard" &&
                                    selectedItem == "Yes")
                                {
                                    item.UserAns = (string) picker.ItemsSource[picker.SelectedIndex].ToString();
                                }
                                else
                                {
                                    item.UserAns = (string) picker.ItemsSource[picker.SelectedIndex].ToString();
                                }
                            }
                            catch (Exception ex)
                            {
                                Analytics.TrackEvent("CreateContactPage : PickerUDF" + " - Msg : " + ex.Message +
                                                     " - StackTrace :" + ex.StackTrace);
                            }
                        };
                        stkOrgUdf.Children.Add(picker);
                    }
                    else
                    {
                        XfxEntry entry = new XfxEntry()
                        {
                            Style = (Style) Application.Current.Resources["BasicXfxEntryStyle"]
                        };

                        // The mobile-fallback behaviour applies only when Required is 0; any other
                        // value takes the generic branch below.
                        if (item.UDF.Name == "AlternateMobileNo" && (int) item.Required == 0)
                        {
                            entry.Placeholder = (int) item.Required == 0 ? $"{item.UDFLabel} *" : $"{item.UDFLabel}";
                            entry.TextChanged += (s, e) =>
                            {
                                if (item.UDF.Name.Equals("AlternateMobileNo", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (!string.IsNullOrEmpty(entry.Text))
                                    {
                                        item.UserAns = (string) entry.Text;
                                    }
                                    else
                                    {
                                        // When the field is cleared while the main mobile entry
                                        // has text, the contact's mobile number is put back;
                                        // setting entry.Text raises TextChanged again, and that
                                        // call takes the non-empty branch.
                                        if (!string.IsNullOrEmpty(entMobile.Text))
                                        {
                                            item.UserAns = objContactViewModel.MobileNumber;
                                            entry.Text = objContactViewModel.MobileNumber;
                                        }
                                    }

                                    SaveAnswers();
                                }
                            };
                        }
                        else
                        {
                            entry.Placeholder = (int) item.Required == 0 ? $"{item.UDFLabel} *" : $"{item.UDFLabel}";
                            entry.TextChanged += (s, e) =>
                            {
                                try
                                {
                                    if (!string.IsNullOrEmpty(entry.Text))
                                    {
                                        item.UserAns = (string) entry.Text;

                                        SaveAnswers();
                                    }
                                    else
                                    {
                                        // Clearing the entry sets UserAns to null, so an earlier
                                        // answer is not kept.
                                        item.UserAns = null;
                                        SaveAnswers();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Analytics.TrackEvent("CreateContactPage : EntryUDF" + " - Msg : " + ex.Message +
                                                         " - StackTrace :" + ex.StackTrace);
                                }
                            };
                        }

                        // In scanner mode the Aadhaar value from the view model is pre-filled and
                        // the field locked; the TextChanged handler is already attached, so this
                        // assignment also runs SaveAnswers.
                        if (objContactViewModel.isScanner && item.UDF.Name == "AadarCard")
                        {
                            entry.Text = item.UserAns = objContactViewModel.AadarCard;
                            entry.IsEnabled = false;
                        }

                        stkOrgUdf.Children.Add(entry);
                    }
                }

                // Stores a snapshot even when no entry or picker event has fired yet, so
                // lstAnsOrgUDF is set after every successful build.
                objContactViewModel.lstAnsOrgUDF = objOrgUDF.ToList();
            }
            catch (Exception ex)
            {
                // Failures while building are sent to App Center Crashes with the method name as
                // an attribute, and the form stays as far as it was built.
                var attributes = new Dictionary<string, string> { { "CreateContactPage", "BindUDF" } };
                Crashes.TrackError(ex, attributes);
            }
        }
    }
}
