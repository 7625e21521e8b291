/*
 * Builds a form at run time from question definitions held by the view model, then collects the
 * answers and sends them to the server. The constructor adds Save and Submit buttons and waits for
 * a "Hi" message from the view model. When the message arrives, the questions are grouped by
 * section and AddControlsFromCodeBehind creates one input control per question. Each control
 * writes its value back into the question's UserAnswer. Both buttons call Send, which copies the
 * answers into numbered UDF fields, validates them, asks for confirmation, posts the JSON and
 * navigates home on success. The view model's IsLoading flag keeps building and sending from
 * overlapping.
 */
using Prism;
using Prism.Mvvm;
using Prism.Ioc;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using CRMApp.ViewModels.CRM;
using CRMApp.Models.CRM;
using Xamarin.Forms.Xaml;
using CRMApp.ViewModels;
using Newtonsoft.Json;
using CRMApp.ServiceCalls;
using ZXing;
using ZXing.Common;
using System.Text.RegularExpressions;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms.Internals;
using CRMApp.CustomControls;

namespace CRMApp.Views.CRM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeadOtherDetailsPage : ContentPage
    {
        /// <summary>
        /// View model taken from the XAML binding context; every handler below dereferences it
        /// without a null check.
        /// </summary>
        LeadOtherDetailsPageViewModel leadOtherDetailsPageVM;
        /// <summary>
        /// Set by whichever button was pressed just before Send runs: true for Submit, false for
        /// Save. Send copies it into the payload and uses it to choose the success message.
        /// </summary>
        bool submit;
        /// <summary>
        /// Questions grouped by Section, one inner list per section, in the order GroupBy first
        /// meets each section. Both building the controls and sending the answers walk this same
        /// structure, so the answers typed into the controls are the ones that get sent.
        /// </summary>
        List<List<OtherDetailsModel>> lstUdfQuestions = new List<List<OtherDetailsModel>>();
        /// <summary>
        /// Request payload kept for the life of the page. Send overwrites LeadDetailId and replaces
        /// entityUDF on each call, so answers from an earlier attempt do not carry over.
        /// </summary>
        LeadOtherDetailsViewModel udfquestionsAns = new LeadOtherDetailsViewModel();
        Button btn;
        Button btn1;
        /// <summary>
        /// stk, br and gd are reassigned for each section. The earlier instances stay alive only
        /// because they have already been added to stkSubLayout.
        /// </summary>
        Grid gd = new Grid();
        StackLayout stk;
        BoxView br;
        public LeadOtherDetailsPage()
        {
            InitializeComponent();
            // The cast yields null if the binding context is of another type. Only the view model
            // is set here; the questions are read later, when the message arrives.
            leadOtherDetailsPageVM = BindingContext as LeadOtherDetailsPageViewModel;
            btn = new Button
            {
                CornerRadius = 20,
                HeightRequest = 50,
                Text = "Save",
                TextColor = Color.White

            };
            // Applies the platform effect registered under this name. The same effect is added to
            // the Submit button below.
            btn.Effects.Add(Effect.Resolve("Gradient.GradientButton"));
            btn1 = new Button
            {
                CornerRadius = 20,
                Text = "Submit",
                TextColor = Color.White,
                HeightRequest=50
            };
            btn1.Effects.Add(Effect.Resolve("Gradient.GradientButton"));
            // Row holding the two buttons side by side. The two 5-star columns split the width
            // evenly, and EndAndExpand pushes the row to the bottom of the main layout.
            Grid grdTravelMovements = new Grid
            {
                RowDefinitions =
            {
                new RowDefinition() {Height=new GridLength(1,GridUnitType.Auto)
            }
            },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = 5,
                ColumnSpacing = 3,
                ColumnDefinitions = {
                    new ColumnDefinition() { Width = new GridLength(5,GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(5,GridUnitType.Star) },
                }
            };
            grdTravelMovements.Children.Add(btn, 0, 0);
            grdTravelMovements.Children.Add(btn1, 1, 0);
            btn.Clicked += BtnSave_Clicked;
            btn1.Clicked += Btn1_Clicked;
            // stkMainLayout is declared in the XAML. The buttons go there, while the generated
            // question controls go into stkSubLayout.
            stkMainLayout.Children.Add(grdTravelMovements);
            // The form is built only after the view model sends "Hi", which presumably marks its
            // question list as ready. The handler unsubscribes first, so a repeated message cannot
            // build the controls a second time.
            MessagingCenter.Subscribe<LeadOtherDetailsPageViewModel>(this, "Hi", (s) =>
            {
                MessagingCenter.Unsubscribe<LeadOtherDetailsPageViewModel>(this, "Hi");
                if (leadOtherDetailsPageVM.lstQuestions != null && leadOtherDetailsPageVM.lstQuestions.Count > 0)
                {
                    // Groups the flat question list by Section. For example, questions in sections
                    // A, B, A become [[A1, A3], [B2]]. If the list is null or empty, the field
                    // keeps its empty initial value and nothing is built.
                    lstUdfQuestions = leadOtherDetailsPageVM.lstQuestions.GroupBy(i => i.Section).Select(j => j.ToList()).ToList();
                }
                if (lstUdfQuestions.Count > 0)
                {
                    AddControlsFromCodeBehind();
                }
            });
        }

        /// <summary>
        /// Submit handler: sets the submit flag before calling Send so the payload is marked as a
        /// submit.
        /// </summary>
        private void Btn1_Clicked(object sender, EventArgs e)
        {
            submit = true;
            Send();
        }

        /// <summary>
        /// Creates one white-background section block per group: a header panel with the section
        /// name, a 2-unit colored divider, and a two-column grid of label and input. The IsLoading
        /// check makes the call do nothing while another load or send is in progress.
        /// </summary>
        void AddControlsFromCodeBehind()
        {
            if (!leadOtherDetailsPageVM.IsLoading)
            {
                leadOtherDetailsPageVM.IsLoading = true;
                try
                {
                    // Any exception while building, for example a bool.Parse failure, ends the
                    // loop in the catch below. Sections already added stay on screen, later ones
                    // are not added, and IsLoading is still reset afterwards.
                    foreach (List<OtherDetailsModel> sectionall in lstUdfQuestions)
                    {
                        stk = new StackLayout()
                        {
                            Spacing = 0,
                            BackgroundColor = Color.WhiteSmoke,
                            Margin = new Thickness(2, 0),
                            Padding = new Thickness(5)
                        };
                        br = new BoxView();
                        Label lblsection = new Label
                        {
                            TextColor = Color.Black,
                            FontAttributes = FontAttributes.Bold,
                            Text = sectionall?.FirstOrDefault()?.Section,
                            FontSize = 18,
                            HorizontalOptions = LayoutOptions.StartAndExpand,
                            HorizontalTextAlignment = TextAlignment.Center,
                        };
                        br.BackgroundColor = Color.FromHex("#0099cc");
                        br.HeightRequest = 2;
                        br.HorizontalOptions = LayoutOptions.FillAndExpand;
                        br.VerticalOptions = LayoutOptions.CenterAndExpand;
                        // A section whose name is null or empty gets no header label, but its
                        // divider and grid are still added.
                        if (!string.IsNullOrEmpty((lblsection.Text)))
                        {
                            stk.Children.Add(lblsection);
                        }
                        // The 4:6 star columns give labels 40% of the width and inputs 60%.
                        gd = new Grid()
                        {
                            Padding = new Thickness(10, 0, 10, 0),
                            Margin = new Thickness(2, 0),
                            RowSpacing = 0,
                            BackgroundColor = Color.White,
                            ColumnDefinitions = new ColumnDefinitionCollection
                            {

                                new ColumnDefinition {Width=new GridLength(4,GridUnitType.Star) },
                                new ColumnDefinition {Width=new GridLength(6,GridUnitType.Star) }
                            }

                        };

                        foreach (OtherDetailsModel item in sectionall)
                        {
                            Label lblQuestions = new Label()
                            {
                                Text = item.Label,
                                Style = Application.Current.Resources["BasicLabelStyle"] as Style
                            };
                            // Questions with an empty Label get neither a label nor an input, so
                            // they cannot be edited here. They are still checked and sent by Send.
                            if (!string.IsNullOrEmpty(lblQuestions.Text))
                            {
                                // Grid row is the question's position in its section list, not a
                                // running count. So a skipped unlabeled question leaves its row
                                // empty: with [A, unlabeled, C], the rows used are 0 and 2.
                                int index = sectionall.IndexOf(item);
                                gd.Children.Add(lblQuestions, 0, index);
                                // Type 1: free-text entry. Every keystroke copies the text into
                                // UserAnswer, so the model always holds the current text without
                                // any explicit read at send time.
                                if (item.Type == 1)
                                {
                                    XfxEntry entry = new XfxEntry()
                                    {
                                        FontSize = 18,
                                        Text = item.UserAnswer,
                                        Style = Application.Current.Resources["BasicEntryStyle"] as Style
                                    };
                                    gd.Children.Add(entry, 1, sectionall.IndexOf(item));
                                    entry.TextChanged += (s, e) =>
                                    {
                                        item.UserAnswer = entry.Text;
                                    };

                                }
                                // Type 4: drop-down whose choices come from splitting Options on
                                // commas with no trimming. "Yes,No" gives "Yes" and "No", but
                                // "Yes, No" gives "Yes" and " No".
                                if (item.Type == 4)
                                {
                                    BorderPicker picker = new BorderPicker()
                                    {
                                        HeightRequest = 40,
                                        FontSize = 14,
                                        Title = "Select"
                                    };
                                    if (!string.IsNullOrEmpty(item.Options))
                                    {
                                        picker.ItemsSource = item.Options.Split(',').ToList();
                                    }
                                    else
                                    {
                                        picker.ItemsSource = null;
                                    }
                                    picker.Style = Application.Current.Resources["BasicPickerStyle"] as Style;
                                    gd.Children.Add(picker, 1, sectionall.IndexOf(item));
                                    // Restores a saved answer by exact string match. A null
                                    // answer, or one that is not among the choices, leaves nothing
                                    // selected (-1).
                                    picker.SelectedIndex = item.UserAnswer == null ? -1 : picker.Items.IndexOf(item.UserAnswer);
                                    // Stores the chosen text as the answer; the handler is
                                    // attached after the initial selection is set.
                                    picker.SelectedIndexChanged += (s, e) =>
                                    {
                                        item.UserAnswer = picker.SelectedItem.ToString();
                                    };

                                }
                                // Type 2: on/off switch storing its answer as the strings "True"
                                // or "False".
                                if (item.Type == 2)
                                {
                                    Switch sw = new Switch()
                                    {
                                        HorizontalOptions = LayoutOptions.Start
                                    };

                                    gd.Children.Add(sw, 1, sectionall.IndexOf(item));
                                    // bool.Parse accepts only "True"/"False", case-insensitively
                                    // and ignoring surrounding spaces. Any other stored answer
                                    // throws and stops building through the catch below.
                                    sw.IsToggled = item.UserAnswer == null ? false : bool.Parse(item.UserAnswer);
                                    // Writes the normalized value back before any user action. An
                                    // untouched switch thus sends "False" rather than null, which
                                    // also lets it pass the empty-answer check in Send.
                                    item.UserAnswer = sw.IsToggled.ToString();
                                    sw.Toggled += (s, e) =>
                                    {
                                        item.UserAnswer = sw.IsToggled.ToString();
                                    };

                                }
                                // Type 3: date picker that exchanges dates as "dd-MM-yyyy" strings
                                // both when reading and writing UserAnswer.
                                if (item.Type == 3)
                                {
                                    BorderDatePicker dtpicker = new BorderDatePicker()
                                    {
                                        HeightRequest = 40,
                                        Format = "dd-MM-yyyy",
                                        Style = Application.Current.Resources["BasicDatePickerStyle"] as Style
                                    };
                                    // A missing date defaults to today, so an untouched date
                                    // picker still has an answer and passes the empty-answer
                                    // check.
                                    if (string.IsNullOrEmpty(item.UserAnswer)) item.UserAnswer = DateTime.Now.Date.ToString("dd-MM-yyyy");

                                    gd.Children.Add(dtpicker, 1, sectionall.IndexOf(item));
                                    // ParseExact with the invariant culture needs exactly the
                                    // two-digit day, two-digit month, four-digit year pattern.
                                    // Only the date part is kept.
                                    dtpicker.Date = item.UserAnswer == null ? DateTime.Now : DateTime.ParseExact(item.UserAnswer, "dd-MM-yyyy", CultureInfo.InvariantCulture).Date;
                                    dtpicker.DateSelected += (s, e) =>
                                    {
                                        item.UserAnswer = dtpicker.Date.ToString("dd-MM-yyyy");
                                    };

                                }
                            }
                        }
                        // Order per section inside stkSubLayout: header panel, divider, then the
                        // question grid.
                        stkSubLayout.Children.Add(stk);
                        stkSubLayout.Children.Add(br);
                        stkSubLayout.Children.Add(gd);
                    }
                }
                catch (Exception e)
                {

                }
                leadOtherDetailsPageVM.IsLoading = false;
            }
        }

        /// <summary>
        /// Save handler: clears the submit flag so Send marks the payload as a draft save and shows
        /// the "saved" message.
        /// </summary>
        private void BtnSave_Clicked(object sender, EventArgs e)
        {
            submit = false;
            Send();

        }

        /// <summary>
        /// Runs the whole send path: builds the payload, validates, confirms and posts. Each exit
        /// path that returns or fails resets IsLoading so the buttons work again. A second press
        /// while IsLoading is true does nothing.
        /// </summary>
        async void Send()
        {
            try
            {
                if (!leadOtherDetailsPageVM.IsLoading)
                {
                    leadOtherDetailsPageVM.IsLoading = true;
                    try
                    {
                        // Links the answers to the lead the view model holds and starts a fresh
                        // UDF record for this attempt.
                        udfquestionsAns.LeadDetailId = leadOtherDetailsPageVM.LeadDetailId;
                        udfquestionsAns.entityUDF = new EntityUDF();
                        if (leadOtherDetailsPageVM.EntityUDFForm == null)
                        {
                            // Ensures a form object exists so the form id can be read below even
                            // when none was loaded.
                            leadOtherDetailsPageVM.EntityUDFForm = new EntityUDFForm();
                        }
                        // A positive existing EntityUDFId is copied so the server can tell this
                        // record apart from a new one. Otherwise the id keeps the new record's
                        // default.
                        if (leadOtherDetailsPageVM.EntityUDFForm.objEntityUDF != null && leadOtherDetailsPageVM.EntityUDFForm.objEntityUDF.EntityUDFId > 0)
                        {
                            udfquestionsAns.entityUDF.EntityUDFId = leadOtherDetailsPageVM.EntityUDFForm.objEntityUDF.EntityUDFId;
                        }
                        udfquestionsAns.entityUDF.EntityUDFFormId = leadOtherDetailsPageVM.EntityUDFForm.EntityUDFFormId;
                        foreach (List<OtherDetailsModel> othermodels in lstUdfQuestions)
                        {
                            foreach (OtherDetailsModel item in othermodels)
                            {
                                // Copies the answer into the property named by UDFType, from
                                // "UDF1" to "UDF50". Any other UDFType is ignored and is not sent,
                                // though it is still validated below.
                                switch (item.UDFType)
                                {
                                    case "UDF1":
                                        udfquestionsAns.entityUDF.UDF1 = item.UserAnswer;
                                        break;
                                    case "UDF2":
                                        udfquestionsAns.entityUDF.UDF2 = item.UserAnswer;
                                        break;
                                    case "UDF3":
                                        udfquestionsAns.entityUDF.UDF3 = item.UserAnswer;
                                        break;
                                    case "UDF4":
                                        udfquestionsAns.entityUDF.UDF4 = item.UserAnswer;
                                        break;
                                    case "UDF5":
                                        udfquestionsAns.entityUDF.UDF5 = item.UserAnswer;
                                        break;
                                    case "UDF6":
                                        udfquestionsAns.entityUDF.UDF6 = item.UserAnswer;
                                        break;
                                    case "UDF7":
                                        udfquestionsAns.entityUDF.UDF7 = item.UserAnswer;
                                        break;
                                    case "UDF8":
                                        udfquestionsAns.entityUDF.UDF8 = item.UserAnswer;
                                        break;
                                    case "UDF9":
                                        udfquestionsAns.entityUDF.UDF9 = item.UserAnswer;
                                        break;
                                    case "UDF10":
                                        udfquestionsAns.entityUDF.UDF10 = item.UserAnswer;
                                        break;
                                    case "UDF11":
                                        udfquestionsAns.entityUDF.UDF11 = item.UserAnswer;
                                        break;
                                    case "UDF12":
                                        udfquestionsAns.entityUDF.UDF12 = item.UserAnswer;
                                        break;
                                    case "UDF13":
                                        udfquestionsAns.entityUDF.UDF13 = item.UserAnswer;
                                        break;
                                    case "UDF14":
                                        udfquestionsAns.entityUDF.UDF14 = item.UserAnswer;
                                        break;
                                    case "UDF15":
                                        udfquestionsAns.entityUDF.UDF15 = item.UserAnswer;
                                        break;
                                    case "UDF16":
                                        udfquestionsAns.entityUDF.UDF16 = item.UserAnswer;
                                        break;
                                    case "UDF17":
                                        udfquestionsAns.entityUDF.UDF17 = item.UserAnswer;
                                        break;
                                    case "UDF18":
                                        udfquestionsAns.entityUDF.UDF18 = item.UserAnswer;
                                        break;
                                    case "UDF19":
                                        udfquestionsAns.entityUDF.UDF19 = item.UserAnswer;
                                        break;
                                    case "UDF20":
                                        udfquestionsAns.entityUDF.UDF20 = item.UserAnswer;
                                        break;
                                    case "UDF21":
                                        udfquestionsAns.entityUDF.UDF21 = item.UserAnswer;
                                        break;
                                    case "UDF22":
                                        udfquestionsAns.entityUDF.UDF22 = item.UserAnswer;
                                        break;
                                    case "UDF23":
                                        udfquestionsAns.entityUDF.UDF23 = item.UserAnswer;
                                        break;
                                    case "UDF24":
                                        udfquestionsAns.entityUDF.UDF24 = item.UserAnswer;
                                        break;
                                    case "UDF25":
                                        udfquestionsAns.entityUDF.UDF25 = item.UserAnswer;
                                        break;
                                    case "UDF26":
                                        udfquestionsAns.entityUDF.UDF26 = item.UserAnswer;
                                        break;
                                    case "UDF27":
                                        udfquestionsAns.entityUDF.UDF27 = item.UserAnswer;
                                        break;
                                    case "UDF28":
                                        udfquestionsAns.entityUDF.UDF28 = item.UserAnswer;
                                        break;
                                    case "UDF29":
                                        udfquestionsAns.entityUDF.UDF29 = item.UserAnswer;
                                        break;
                                    case "UDF30":
                                        udfquestionsAns.entityUDF.UDF30 = item.UserAnswer;
                                        break;
                                    case "UDF31":
                                        udfquestionsAns.entityUDF.UDF31 = item.UserAnswer;
                                        break;
                                    case "UDF32":
                                        udfquestionsAns.entityUDF.UDF32 = item.UserAnswer;
                                        break;
                                    case "UDF33":
                                        udfquestionsAns.entityUDF.UDF33 = item.UserAnswer;
                                        break;
                                    case "UDF34":
                                        udfquestionsAns.entityUDF.UDF34 = item.UserAnswer;
                                        break;
                                    case "UDF35":
                                        udfquestionsAns.entityUDF.UDF35 = item.UserAnswer;
                                        break;
                                    case "UDF36":
                                        udfquestionsAns.entityUDF.UDF36 = item.UserAnswer;
                                        break;
                                    case "UDF37":
                                        udfquestionsAns.entityUDF.UDF37 = item.UserAnswer;
                                        break;
                                    case "UDF38":
                                        udfquestionsAns.entityUDF.UDF38 = item.UserAnswer;
                                        break;
                                    case "UDF39":
                                        udfquestionsAns.entityUDF.UDF39 = item.UserAnswer;
                                        break;
                                    case "UDF40":
                                        udfquestionsAns.entityUDF.UDF40 = item.UserAnswer;
                                        break;
                                    case "UDF41":
                                        udfquestionsAns.entityUDF.UDF41 = item.UserAnswer;
                                        break;
                                    case "UDF42":
                                        udfquestionsAns.entityUDF.UDF42 = item.UserAnswer;
                                        break;
                                    case "UDF43":
                                        udfquestionsAns.entityUDF.UDF43 = item.UserAnswer;
                                        break;
                                    case "UDF44":
                                        udfquestionsAns.entityUDF.UDF44 = item.UserAnswer;
                                        break;
                                    case "UDF45":
                                        udfquestionsAns.entityUDF.UDF45 = item.UserAnswer;
                                        break;
                                    case "UDF46":
                                        udfquestionsAns.entityUDF.UDF46 = item.UserAnswer;
                                        break;
                                    case "UDF47":
                                        udfquestionsAns.entityUDF.UDF47 = item.UserAnswer;
                                        break;
                                    case "UDF48":
                                        udfquestionsAns.entityUDF.UDF48 = item.UserAnswer;
                                        break;
                                    case "UDF49":
                                        udfquestionsAns.entityUDF.UDF49 = item.UserAnswer;
                                        break;
                                    case "UDF50":
                                        udfquestionsAns.entityUDF.UDF50 = item.UserAnswer;
                                        break;
                                }
                                // Validation runs per question right after that question is
                                // mapped, in section order, and stops at the first failure with
                                // one alert. An item with IsRequired equal to 0 and an empty
                                // answer is rejected as not provided.
                                if (item.IsRequired == 0 && string.IsNullOrEmpty(item.UserAnswer))
                                {
                                    await Application.Current.MainPage.DisplayAlert("", "Please Provide " + item.Label, "Ok");
                                    leadOtherDetailsPageVM.IsLoading = false;
                                    return;
                                }
                                else if (item.Type == 1 && item.RegularExpression != null && !string.IsNullOrEmpty(item.UserAnswer) && !Regex.IsMatch(item.UserAnswer, item.RegularExpression))
                                {
                                    await Application.Current.MainPage.DisplayAlert("", item.Label + " is not in Correct Format", "Ok");
                                    leadOtherDetailsPageVM.IsLoading = false;
                                    return;
                                }
                            }
                        }
                        try
                        {
                            // The submit flag decides both the payload's isSubmit value and the
                            // verb in the confirmation prompt.
                            udfquestionsAns.isSubmit = submit;
                            // Nothing is sent unless the user answers Yes; No just clears the busy
                            // flag.
                            if (await PrismApplicationBase.Current.MainPage.DisplayAlert("", "Are you Sure.Do you want to " + (udfquestionsAns.isSubmit ? "submit" : "save") + " the Data?", "Yes", "No"))
                            {
                                // The payload is serialized with Json.NET and posted; the reply is
                                // handled as a raw string.
                                string response = await CRMCalls.AddLeadOtherDetails(JsonConvert.SerializeObject(udfquestionsAns));
                                // A null reply or the literal text "null" counts as a failure and
                                // goes to the else branch.
                                if (response != null && response != "null")
                                {
                                    leadOtherDetailsPageVM.IsLoading = false;
                                    // A reply containing the text "An error has occurred" is also
                                    // treated as a failure, even though a reply came back.
                                    if (response.Contains("An error has occurred"))
                                    {
                                        await Application.Current.MainPage.DisplayAlert("", "Failed to create Lead", "Ok");
                                        return;
                                    }
                                    else if (submit == true)
                                    {
                                        await PrismApplicationBase.Current.MainPage.DisplayAlert("", "Lead Created Successfully", "Ok");
                                    }
                                    else
                                    {
                                        await PrismApplicationBase.Current.MainPage.DisplayAlert("", "Lead saved Successfully", "Ok");
                                    }
                                    // Navigates with an absolute URI to NavigationPage/HomePage,
                                    // which in Prism replaces the navigation stack after either
                                    // success message.
                                    await leadOtherDetailsPageVM._navigationService.NavigateAsync("myapp:///NavigationPage/HomePage");

                                }
                                else
                                {
                                    leadOtherDetailsPageVM.IsLoading = false;
                                    await Application.Current.MainPage.DisplayAlert("", "Failed to create Lead", "Ok");
                                }
                                leadOtherDetailsPageVM.IsLoading = false;
                            }
                            else
                            {
                                leadOtherDetailsPageVM.IsLoading = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors from the dialogs, the call or navigation land here. The user
                            // is alerted and the error is sent to App Center with the page and the
                            // save handler's name as properties, even when Submit was pressed.
                            leadOtherDetailsPageVM.IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("", "Failed to save details", "Ok");
                            Dictionary<string, string> crashIssues = new Dictionary<string, string>
                            {
                               { nameof(LeadOtherDetailsPage), nameof(BtnSave_Clicked) }
                            };
                            Crashes.TrackError(ex, crashIssues);
                        }
                    }
                    catch
                    {
                        // Failures while building or validating the payload, such as a bad regular
                        // expression, only clear the busy flag, with no message.
                        leadOtherDetailsPageVM.IsLoading = false;
                    }
                }
            }
            catch (Exception e)
            {
                leadOtherDetailsPageVM.IsLoading = false;
            }
        }

        /// <summary>
        /// Before the default back navigation, the view model's DeleteLead is called, so leaving
        /// with the hardware back button runs that step first.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            leadOtherDetailsPageVM.DeleteLead();
            return base.OnBackButtonPressed();
        }
    }
}
