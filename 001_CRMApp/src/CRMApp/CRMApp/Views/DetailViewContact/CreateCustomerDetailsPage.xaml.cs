/*
 * Handles two parts of the customer detail form: the organisation's extra fields and the tag
 * chips. The constructor takes the view model from the BindingContext and subscribes once each to
 * its "OrgUDF" and "DOB" messages. The "OrgUDF" handler filters the field list and calls BindUDF,
 * which builds one picker or entry per field and hands the same field objects to the view model.
 * Those objects receive the user's answers as the controls change. The tag picker and TapClicked
 * add and remove tag chips and keep the view model's tags pointing at selectedTags.
 */
using CRMApp.Models;
using CRMApp.ViewModels;
using CRMApp.Views.CRM;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.DetailViewContact
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateCustomerDetailsPage : ContentPage
    {
        /// <summary>
        /// Both message handlers, BindUDF and the tag handlers dereference this field, so the
        /// BindingContext must already be a CreateCustomerDetailsPageViewModel when
        /// InitializeComponent returns.
        /// </summary>
        CreateCustomerDetailsPageViewModel objContactViewModel;
        public List<string> selectedTags = new List<string>();
        public List<OrganizationUDF> objOrgUDF = new List<OrganizationUDF>();
        public CreateCustomerDetailsPage()
        {
            InitializeComponent();
            this.objContactViewModel = this.BindingContext as CreateCustomerDetailsPageViewModel;
            // The handler unsubscribes as soon as it runs, so only the first "OrgUDF" message is
            // handled. A null source means any sender of this type is accepted.
            MessagingCenter.Subscribe<CreateCustomerDetailsPageViewModel>((this), "OrgUDF", (s) => {
                MessagingCenter.Unsubscribe<CreateCustomerDetailsPageViewModel>((this), "OrgUDF");
                // Drops the three named fields before anything is built. A field named "UDF10"
                // therefore never gets a control.
                this.objOrgUDF = this.objContactViewModel.lstOrgUDF.Where(x => x.UDF.Name != "AadarCard" && x.UDF.Name != "VoterId" && x.UDF.Name != "UDF10").ToList();
                if (this.objOrgUDF.Count > 0)
                {
                    BindUDF();
                    // The check runs on the unfiltered list but the lookup runs on the filtered
                    // one. This works because "CustomerPhoto" is not among the excluded names. A
                    // Required value of 0 adds the asterisk to the label.
                    if (this.objContactViewModel.lstOrgUDF.Any(a => a.UDF.Name == "CustomerPhoto"))
                    {
                        this.lblCustomerPhoto.Text = this.objOrgUDF.Where(w => w.UDF.Name == "CustomerPhoto").FirstOrDefault().Required == 0 ? "Customer Photo *:" : "Customer Photo :";
                    }
                }
            }, null);
            // Also handled only once: the date picker's bounds are copied from the view model at
            // the moment the message arrives.
            MessagingCenter.Subscribe<CreateCustomerDetailsPageViewModel>((this), "DOB", (s) => {
                MessagingCenter.Unsubscribe<CreateCustomerDetailsPageViewModel>((this), "DOB");
                dtDOB.MaximumDate = objContactViewModel.MaxDOBDate;
                dtDOB.MinimumDate = objContactViewModel.MinDate;
            }
           , null);
        }


        /// <summary>
        /// Clears and rebuilds stkOrgUdf, so repeated calls do not stack duplicate controls. Only
        /// fields whose Name starts with "UDF" get a control. Any exception leaves the controls
        /// built so far in place and skips the hand-off to the view model.
        /// </summary>
        private void BindUDF()
        {
            try
            {
                stkOrgUdf.IsVisible = true;
                stkOrgUdf.Children.Clear();
                foreach (var item in this.objOrgUDF.Where(w => w.UDF.Name.StartsWith("UDF")))
                {
                    // A non-null DataOptionJSON means a picker. When that string is empty, the
                    // picker is still added but has no items.
                    if (item.DataOptionJSON != null)
                    {
                        CRMApp.CustomControls.BorderPicker TypePicker = new CRMApp.CustomControls.BorderPicker()
                        {
                            HeightRequest = 40,
                            FontSize = 14,
                            Title = item.Required == 0 ? "Select " + item.UDFLabel + "*" : "Select " + item.UDFLabel,
                        };
                        if (!string.IsNullOrEmpty(item.DataOptionJSON))
                        {
                            // Options are expected as a JSON array of SelectListItem. The picker
                            // shows only their Text values.
                            var res = JsonConvert.DeserializeObject<List<SelectListItem>>(item.DataOptionJSON);
                            TypePicker.ItemsSource = res.Select(x => x.Text).ToList();
                        }
                        else
                        {
                            TypePicker.ItemsSource = null;
                        }
                        TypePicker.Style = (Style)Application.Current.Resources["BasicPickerStyle"];
                        TypePicker.SelectedIndexChanged += (object s, EventArgs e) =>
                        {
                            // Maps the shown text back to its Value. For example, picking "Gold"
                            // stores the Value of the first option whose Text is "Gold".
                            var ss = JsonConvert.DeserializeObject<List<SelectListItem>>(item.DataOptionJSON);
                            var selectedvalue = ss.Where(x => x.Text == TypePicker.SelectedItem.ToString()).FirstOrDefault().Value;
                            item.UserAns = selectedvalue;
                        };
                        stkOrgUdf.Children.Add(TypePicker);
                    }
                    else if(item.UDF.Name != "CustomerPhoto")
                    {
                        CRMApp.CustomControls.XfxEntry TypeEntry = new CRMApp.CustomControls.XfxEntry();
                        TypeEntry.Style = (Style)Application.Current.Resources["BasicXfxEntryStyle"];
                        TypeEntry.Placeholder = item.Required == 0 ? item.UDFLabel + "*" : item.UDFLabel;
                        // Every keystroke writes the entry's current text into the shared field
                        // object, so the view model sees the latest text without reading the
                        // control.
                        TypeEntry.TextChanged += (object s, TextChangedEventArgs e) =>
                        {
                            item.UserAns = TypeEntry.Text;
                        };

                        // In edit mode, UDF1 to UDF9 are pre-filled from the matching property of
                        // customerModal. For example, UDF3 takes customerModal.UDF3. Any other
                        // name starting with "UDF" starts empty.
                        if (objContactViewModel.contactEdit)
                        {
                            if (objContactViewModel.customerModal != null)
                            {
                                if (item.UDF.Name == "UDF1" || item.UDF.Name == "UDF2")
                                {
                                    item.UserAns = TypeEntry.Text = item.UDF.Name == "UDF1" ? objContactViewModel.customerModal.UDF1 : objContactViewModel.customerModal.UDF2;
                                }
                                else if (item.UDF.Name == "UDF3" || item.UDF.Name == "UDF4")
                                {
                                    item.UserAns = TypeEntry.Text = item.UDF.Name == "UDF3" ? objContactViewModel.customerModal.UDF3 : objContactViewModel.customerModal.UDF4;
                                }
                                else if (item.UDF.Name == "UDF5" || item.UDF.Name == "UDF6")
                                {
                                    item.UserAns = TypeEntry.Text = item.UDF.Name == "UDF5" ? objContactViewModel.customerModal.UDF5 : objContactViewModel.customerModal.UDF6;
                                }
                                else if (item.UDF.Name == "UDF7" || item.UDF.Name == "UDF8")
                                {
                                    item.UserAns = TypeEntry.Text = item.UDF.Name == "UDF7" ? objContactViewModel.customerModal.UDF7 : objContactViewModel.customerModal.UDF8;
                                }
                                else if (item.UDF.Name == "UDF9")
                                {
                                    item.UserAns = TypeEntry.Text = objContactViewModel.customerModal.UDF9;
                                }
                            }
                        }

                        stkOrgUdf.Children.Add(TypeEntry);
                    }
                }
                // The list is a new one, but it holds the same OrganizationUDF objects. The
                // handlers above keep updating their UserAns after this hand-off.
                this.objContactViewModel.lstAnsOrgUDF = this.objOrgUDF.ToList();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Each chip's label is the tag followed by "✖". Trimming that character recovers the tag,
        /// so "VIP✖" becomes "VIP" and is removed from the list along with its chip.
        /// </summary>
        void TapClicked(object sender, EventArgs e)
        {
            var label = (sender as Frame).Content as Label;
            selectedTags.Remove(label.Text.Trim(new char[] { '✖' }));
            stkSelTags.Children.Remove(sender as Frame);
            // Reassigns the same list instance, so the view model and the page keep sharing one
            // tag list.
            this.objContactViewModel.tags = selectedTags;

        }
        private async void pkrTag_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The handler itself sets SelectedIndex to -1, which fires this event again. This
                // guard makes that re-entry do nothing.
                if (pkrTag.SelectedIndex == -1)
                    return;
                Label label = new Label();
                Frame frame = new Frame();
                frame.CornerRadius = 10;
                frame.HasShadow = true;
                frame.Margin = new Thickness(2, 5, 0, 2);
                frame.Padding = new Thickness(3);
                frame.BackgroundColor = Color.FromHex("#669999");
                label.HorizontalTextAlignment = TextAlignment.Center;
                frame.VerticalOptions = LayoutOptions.Center;
                label.HorizontalOptions = LayoutOptions.Center;
                label.TextColor = Color.White;
                label.Text = pkrTag.Items[pkrTag.SelectedIndex];

                // The duplicate check runs before "✖" is appended, so it compares bare tag text
                // against selectedTags.
                if (selectedTags.Contains(label.Text))
                {
                    await Application.Current.MainPage.DisplayAlert("", "Tag Already Added", "Ok");
                    pkrTag.SelectedIndex = -1;

                    return;
                }
                selectedTags.Add(label.Text);
                this.objContactViewModel.tags = selectedTags;

                // Tapping a chip anywhere on its frame calls TapClicked, which reads the label
                // from the frame's Content.
                TapGestureRecognizer tapEvent = new TapGestureRecognizer();
                frame.GestureRecognizers.Add(tapEvent);
                tapEvent.Tapped += TapClicked;
                label.Text = label.Text + "✖";
                frame.Content = label;
                stkSelTags.Children.Add(frame);
                // Clearing the selection lets the same tag be picked again. A second pick then
                // triggers the "Tag Already Added" alert.
                pkrTag.SelectedIndex = -1;
            }
            catch (Exception ex)
            {

            }
        }
    

    }
}
