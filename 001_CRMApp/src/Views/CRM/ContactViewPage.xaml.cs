/*
 * Builds a contact detail page whose tag chips and custom-field rows are added in code once the
 * view model signals that its data is ready. The constructor takes the view model from the binding
 * context, stores it in a static field, and subscribes to two MessagingCenter messages from it. On
 * "Individual" it shows the company row for individuals and, if the view model has user-defined
 * fields, fills the grid with one row per field. On "Hi" it adds one frame per tag. Each handler
 * unsubscribes itself on its first run, so each build happens once per page.
 */
using CRMApp.ViewModels.CRM;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.UtilityComponents;

namespace CRMApp.Views.CRM
{
    public partial class ContactViewPage : ContentPage
    {
        /// <summary>
        /// User-defined field list read by BindUDF. It starts empty and is replaced by the view
        /// model's list when the "Individual" message arrives.
        /// </summary>
        List<OrganizationUDF> orgUDF = new List<OrganizationUDF>();
        /// <summary>
        /// Static, so it is shared by every instance and overwritten by each newly constructed
        /// page. Both handlers and both bind methods read it.
        /// </summary>
        public static ContactViewPageViewModel contactViewPageViewModel;

        public ContactViewPage()
        {
            InitializeComponent();
            // Read after InitializeComponent so that any binding context set by the XAML load is
            // already present.
            contactViewPageViewModel = this.BindingContext as ContactViewPageViewModel;
            MessagingCenter.Subscribe<ContactViewPageViewModel>(this, "Individual", (s) =>
            {
                // Unsubscribing before building means a repeated "Individual" message cannot add
                // the same grid rows a second time.
                MessagingCenter.Unsubscribe<ContactViewPageViewModel>(this, "Individual");
                if (contactViewPageViewModel.IsIndividual)
                {
                    CompanyItem.IsVisible = true;
                }
                // A null or empty list skips BindUDF, leaving the grid with only its XAML rows.
                orgUDF = contactViewPageViewModel.lstorgUDF;
                if (orgUDF != null && orgUDF.Count > 0)
                {
                    BindUDF();
                }
            });

            MessagingCenter.Subscribe<ContactViewPageViewModel>(this, "Hi", (s) =>
            {
                // Unsubscribing first stops a second "Hi" from appending duplicate tag frames.
                MessagingCenter.Unsubscribe<ContactViewPageViewModel>(this, "Hi");
                BindTags();
            });
        }

        public void BindTags()
        {
            // Each tag becomes a rounded frame appended to tagsLayout, so calling this twice would
            // show every tag twice.
            foreach (ObjTagging tag in contactViewPageViewModel.Tags)
            {
                Frame tagsFrame = new Frame
                {
                    BorderColor = Color.FromHex("#669999"),
                    HasShadow = true,
                    BackgroundColor = Color.FromHex("#669999"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    CornerRadius = 10,
                    Margin = new Thickness(5, 1),
                    Padding = new Thickness(3),
                    HeightRequest = 40,
                    Content = new Label
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Text = tag.Name.ToString().Trim(),
                        FontSize = 14,
                        BackgroundColor = Color.FromHex("#669999"),
                        TextColor = Color.White,
                        VerticalTextAlignment = TextAlignment.Center
                    }
                };
                tagsLayout.Children.Add(tagsFrame);
            }
        }

        public void BindUDF()
        {

            try
            { 
                // Fields named AadarCard and CustomerPhoto are left out. Each remaining field adds
                // one 30-unit row, with the label, the colon and the value placed in that row.
                foreach (OrganizationUDF item in orgUDF.Where(a => a.UDF.Name != "AadarCard" && a.UDF.Name != "CustomerPhoto"))
                {
                    grdCustomer.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) });
                    // The columns are reset on every pass to the same 38:2:60 star widths, giving
                    // the label about 38% of the width, the colon 2% and the value 60%.
                    grdCustomer.ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(38, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) } };

                    Label lbl1 = new Label();
                    lbl1.Style = (Style)Application.Current.Resources["BasicLabelStyle"];
                    lbl1.Text = item.UDFLabel;                    
                    lbl1.FontSize = 12;
                    // Count - 1 is the row just added. For example, the third field kept goes into
                    // row 2 when the grid had no rows beforehand.
                    grdCustomer.Children.Add(lbl1, 0, grdCustomer.RowDefinitions.Count - 1);

                    Label lblDistrubutors = new Label();
                    lblDistrubutors.Style = (Style)Application.Current.Resources["BasicLabelStyle"];
                    lblDistrubutors.Text = ":";                    
                    lblDistrubutors.FontSize = 12;
                    grdCustomer.Children.Add(lblDistrubutors, 1, grdCustomer.RowDefinitions.Count - 1);

                    Label lblDistrubutorsValue = new Label();
                    lblDistrubutorsValue.Style = (Style)Application.Current.Resources["BasicLabelStyle"];

                    if (item.UDF.Name == "EmploymentType") 
                    {
                        if (!string.IsNullOrEmpty(contactViewPageViewModel.contactDetailsModel.EmploymentType))
                        {
                            // The stored text is parsed as an int, cast to the enum, and its
                            // description is shown. An empty value leaves the label blank.
                            lblDistrubutorsValue.Text = AppConstants.GetEnumDescription((EmploymentType)int.Parse(contactViewPageViewModel.contactDetailsModel.EmploymentType));
                        }                        
                    }
                    else if (item.UDF.Name == "MaritalStatus")
                    {
                        // MaritalStatus is turned into a string before the same empty check and
                        // parse.
                        if (!string.IsNullOrEmpty(contactViewPageViewModel.contactDetailsModel.MaritalStatus.ToString()))
                        {
                            lblDistrubutorsValue.Text = AppConstants.GetEnumDescription((MaritalStatus)int.Parse(contactViewPageViewModel.contactDetailsModel.MaritalStatus.ToString()));
                        }
                    }
                    else
                    {
                        try
                        {
                            // The identity-document fields show the model's masked properties
                            // rather than looking up a property by name.
                            if (item.UDF.Name == "PANCard")
                            {
                                lblDistrubutorsValue.Text = contactViewPageViewModel.contactDetailsModel.MaskedPANCard;
                            }
                            else if (item.UDF.Name == "VoterId")
                            {
                                lblDistrubutorsValue.Text = contactViewPageViewModel.contactDetailsModel.MaskedVoterId;
                            }
                            else if (item.UDF.Name == "Passport")
                            {
                                lblDistrubutorsValue.Text = contactViewPageViewModel.contactDetailsModel.MaskedPassport;
                            }
                            else
                            {
                                // Any other field name is matched case-insensitively against the
                                // properties declared on the model's runtime type, leaving out
                                // inherited ones. If nothing matches, or the value is null, the
                                // text is null.
                                IEnumerable<System.Reflection.PropertyInfo> Properties = contactViewPageViewModel.contactDetailsModel.GetType().GetTypeInfo().DeclaredProperties;
                                lblDistrubutorsValue.Text = Properties.Where(w => w.Name.ToLower() == item.UDF.Name.ToLower()).FirstOrDefault()?.GetValue(contactViewPageViewModel.contactDetailsModel)?.ToString();
                            }

                        }
                        catch (Exception)
                        {
                        }
                    }


                    // Values use size 14, while the label and colon use size 12.
                    lblDistrubutorsValue.FontSize = 14;
                    // The value goes into the third column of the same row as its label.
                    grdCustomer.Children.Add(lblDistrubutorsValue, 2, grdCustomer.RowDefinitions.Count - 1);
                }
            }
            catch (Exception)
            { }
        }

    }
}
