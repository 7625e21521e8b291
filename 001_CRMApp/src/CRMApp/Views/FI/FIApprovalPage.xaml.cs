/*
 * Builds a field-investigation questionnaire at runtime and submits the answers. The constructor
 * waits for a one-time "Hi" message from the view model, copies its question sections and IDs, and
 * calls AddControlsFromCodeBehind. That method lays out a header, divider and two-column grid per
 * section, and wires each input control to write into its Question's UserAnswer. ApprovalMethod
 * later reads those UserAnswer values back and checks mandatory and regex rules. It then packs
 * them with the view model's result, location, documents and remarks into a
 * CustomerFieldInvestigation and posts it as JSON through CRMCalls.SaveFI. The question objects
 * are the shared state: controls write into them, and the submit handler reads them.
 */
using CRMApp.CustomControls;
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using CRMApp.ServiceCalls;
using CRMApp.ViewModels;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FIApprovalPage : ContentPage
    {
        /// <summary>
        /// Reassigned for every section inside AddControlsFromCodeBehind, so these hold only the
        /// last section's header, grid and divider.
        /// </summary>
        StackLayout stk;
        Grid gd;
        BoxView br;
        FIApprovalPageViewModel fiapprovalpagevm;
        /// <summary>
        /// Each inner list is one section of questions; every question's UserAnswer is written by
        /// its control and read back on submit.
        /// </summary>
        List<List<Question>> lstUdfQuestions = new List<List<Question>>();
        /// <summary>
        /// Rebuilt from scratch on each submit attempt.
        /// </summary>
        List<QuestionAnswer> questionsAns = new List<QuestionAnswer>();
        Dictionary<int, string> lstYesNo = new Dictionary<int, string>();
        /// <summary>
        /// Holds the values of lstYesNo; for non-FI submissions a Yes/No answer is stored as its
        /// position in this list plus one.
        /// </summary>
        List<string> Ans = new List<string>();
        int questionSetId;
        int taskDataId;

        public FIApprovalPage()
        {
            InitializeComponent();
            // The `as` cast yields null if the binding context is another type, and every handler
            // below dereferences this field.
            fiapprovalpagevm = this.BindingContext as FIApprovalPageViewModel;
            // Unsubscribing inside the handler makes it run only once, which matters because the
            // lstYesNo.Add calls below would throw on duplicate keys if it ran again. The "Hi"
            // message this page sends on success has FIApprovalPage as its sender type, so it does
            // not reach this subscription.
            MessagingCenter.Subscribe<FIApprovalPageViewModel>(this, "Hi", s =>
            {
                MessagingCenter.Unsubscribe<FIApprovalPageViewModel>(this, "Hi");
                lstUdfQuestions = fiapprovalpagevm.lstQuestions;
                questionSetId = fiapprovalpagevm.QuestionSetId;
                taskDataId = fiapprovalpagevm.TaskDataId;
                // With no sections, no controls are built and lstYesNo and Ans stay empty.
                if (lstUdfQuestions.Count > 0)
                {
                    lstYesNo.Add(1, "Yes");
                    lstYesNo.Add(2, "No");
                    lstYesNo.Add(3, "NA");
                    Ans = lstYesNo.Select(x => x.Value).ToList();
                    AddControlsFromCodeBehind();
                }

            });
        }
        /// <summary>
        /// Each section contributes three children to stkSubLayout: a header stack, a divider and a
        /// question grid. Each question gets a label in column 0 and an input control in column 1,
        /// both on the row equal to its position in the section.
        /// </summary>
        private void AddControlsFromCodeBehind()
        {
            try
            {
                if (lstUdfQuestions != null && lstUdfQuestions.Count > 0)
                {
                    foreach (var section in lstUdfQuestions)
                    {

                        br = new BoxView();
                        stk = new StackLayout();
                        stk.Spacing = 0;
                        stk.BackgroundColor = Color.WhiteSmoke;
                        stk.Margin = new Thickness(2, 0);
                        stk.Padding = new Thickness(5);
                        Label lbl = new Label();
                        lbl.TextColor = Color.Black;
                        lbl.FontAttributes = FontAttributes.Bold;
                        // The header text comes from the first question's SectionName; an empty
                        // section or a missing name leaves the header stack without a label (see
                        // the check below).
                        lbl.Text = section?.FirstOrDefault()?.SectionName;
                        lbl.FontSize = 16;
                        lbl.HorizontalOptions = LayoutOptions.StartAndExpand;
                        lbl.HorizontalTextAlignment = TextAlignment.Center;
                        br.BackgroundColor = Color.FromHex("#0099cc");
                        br.HeightRequest = 2;
                        br.HorizontalOptions = LayoutOptions.FillAndExpand;
                        br.VerticalOptions = LayoutOptions.CenterAndExpand;
                        if (!string.IsNullOrEmpty(lbl.Text))
                        {
                            stk.Children.Add(lbl);
                        }
                        gd = new Grid();
                        gd.Padding = new Thickness(10,5);
                        gd.Margin = new Thickness(2, 0);
                        gd.RowSpacing = 0;
                        gd.BackgroundColor = Color.White;
                        gd.ColumnDefinitions = new ColumnDefinitionCollection();
                        // Star widths 4 and 6 give the question text 40% of the row and the input
                        // 60%.
                        gd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                        gd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });

                        // Rows are placed by section.IndexOf(k), so a question with empty text
                        // gets no controls and never sets its answer.
                        foreach (var k in section)
                        {
                            Label lbl1 = new Label();
                            lbl1.Text = k.QuestionText;
                            lbl1.Style = (Style)Application.Current.Resources["BasicLabelStyle"];

                            if (!string.IsNullOrEmpty(lbl1.Text))
                            {
                                gd.Children.Add(lbl1, 0, section.IndexOf(k));

                                if (k.QuestionDataTypeId == QuestionDataType.YesOrNo)
                                {
                                    CustomControls.BorderPicker lstPckr = new CustomControls.BorderPicker
                                    {
                                        HeightRequest = 40,
                                        FontSize = 14
                                    };
                                    lstPckr.Title = "Select";
                                    List<string> pckrAns = new List<string>(Ans);
                                    // Lowercasing and stripping spaces makes the match ignore case
                                    // and spacing, so "Is Tractor Available?" becomes
                                    // "istractoravailable?". RemoveAt(2) drops the third entry of
                                    // the copy, leaving the NA choice out of this picker only.
                                    if (k.QuestionText.ToLower().Replace(" ", "") == "istractoravailable?")
                                    {
                                        pckrAns.RemoveAt(2);
                                    }
                                    lstPckr.ItemsSource = pckrAns;
                                    lstPckr.Style = (Style)Application.Current.Resources["BasicPickerStyle"];
                                    gd.Children.Add(lstPckr, 1, section.IndexOf(k));
                                    // In FI mode the chosen text is stored. Otherwise the stored
                                    // value is the 1-based position in Ans; picking "No" gives
                                    // IndexOf 1, stored as "2". Positions are taken from Ans
                                    // rather than pckrAns, so the removed entry does not shift the
                                    // codes.
                                    lstPckr.SelectedIndexChanged += (s, e) =>
                                    {
                                        if (fiapprovalpagevm.IsFI)
                                            k.UserAnswer = lstPckr.SelectedItem.ToString();
                                        else
                                            k.UserAnswer = ((Ans.IndexOf(lstPckr.SelectedItem.ToString())) + 1).ToString();
                                    };
                                }

                                if (k.QuestionDataTypeId == QuestionDataType.Text)
                                {
                                    CustomControls.XfxEntry entry = new CustomControls.XfxEntry();
                                    entry.FontSize = 18;
                                    entry.Style = (Style)Application.Current.Resources["BasicEntryStyle"];
                                    gd.Children.Add(entry, 1, section.IndexOf(k));
                                    entry.TextChanged += (s, e) =>
                                    {
                                        k.UserAnswer = entry.Text;
                                    };
                                }

                                if (k.QuestionDataTypeId == QuestionDataType.DropDown)
                                {
                                    CustomControls.BorderPicker lstPckr = new CustomControls.BorderPicker();
                                    lstPckr.HeightRequest = 40;
                                    lstPckr.FontSize = 14;
                                    lstPckr.Title = "Select";
                                    // Items are split on commas without trimming, so "A, B" yields
                                    // "A" and " B"; with no answers the picker has no items.
                                    if (!string.IsNullOrEmpty(k.DropDownAnswers))
                                        lstPckr.ItemsSource = k.DropDownAnswers.Split(',').ToList();
                                    else
                                        lstPckr.ItemsSource = null;
                                    lstPckr.Style = (Style)Application.Current.Resources["BasicPickerStyle"];
                                    gd.Children.Add(lstPckr, 1, section.IndexOf(k));
                                    lstPckr.SelectedIndexChanged += (s, e) =>
                                    {
                                        k.UserAnswer = lstPckr.SelectedItem.ToString();
                                    };
                                }

                                if (k.QuestionDataTypeId == QuestionDataType.ONOrOFF)
                                {
                                    Switch swtch = new Switch();
                                    swtch.HorizontalOptions = LayoutOptions.Start;
                                    gd.Children.Add(swtch, 1, section.IndexOf(k));
                                    // The answer is seeded with the switch's initial state
                                    // ("False" unless toggled), so an untouched switch still has a
                                    // non-empty answer and passes the mandatory check.
                                    k.UserAnswer = swtch.IsToggled.ToString();
                                    swtch.Toggled += (s, e) =>
                                    {
                                        k.UserAnswer = swtch.IsToggled.ToString();
                                    };
                                }

                                if (k.QuestionDataTypeId == QuestionDataType.TextArea)
                                {
                                    CustomControls.BorderEditor bdrEd = new CustomControls.BorderEditor();
                                    bdrEd.Margin = new Thickness(0, 5);
                                    bdrEd.HeightRequest = 50;
                                    gd.Children.Add(bdrEd, 1, section.IndexOf(k));
                                    bdrEd.TextChanged += (s, e) =>
                                    {
                                        k.UserAnswer = bdrEd.Text;
                                    };
                                }

                                if (k.QuestionDataTypeId == QuestionDataType.Date)
                                {
                                    CustomControls.BorderDatePicker bdrDp = new CustomControls.BorderDatePicker();
                                    bdrDp.HeightRequest = 40;
                                    bdrDp.Style = (Style)Application.Current.Resources["BasicDatePickerStyle"];
                                    // Seeded with today's date in day-month-year form, so an
                                    // untouched date field is never empty; the handler below
                                    // overwrites it with the picked date in the same format.
                                    k.UserAnswer = DateTime.Now.Date.ToString("dd-MM-yyyy");
                                    gd.Children.Add(bdrDp, 1, section.IndexOf(k));
                                    bdrDp.DateSelected += (s, e) =>
                                    {
                                        k.UserAnswer = bdrDp.Date.Date.ToString("dd-MM-yyyy");
                                    };
                                }


                            }
                        }
                        // Order matters: header, then divider, then grid, repeated per section.
                        stkSubLayout.Children.Add(stk);
                        stkSubLayout.Children.Add(br);
                        stkSubLayout.Children.Add(gd);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only written to the console; controls already added before the
                // exception stay on the page.
                Console.WriteLine(ex.ToString());
            }
        }


        /// <summary>
        /// Submit handler. The IsLoading check ignores taps while a previous submit is still
        /// running.
        /// </summary>
        private async void ApprovalMethod(object sender, EventArgs e)
        {
            if (!fiapprovalpagevm.IsLoading)
            {

                // ResultIndex of -1 means no result has been chosen, so nothing is validated or
                // sent.
                if (fiapprovalpagevm.ResultIndex != -1)
                {
                    fiapprovalpagevm.IsLoading = true;
                    try
                    {
                        // Cleared so that a retry after a validation stop or a failed save does
                        // not duplicate answers.
                        questionsAns.Clear();
                        if (lstUdfQuestions != null && lstUdfQuestions.Count > 0)
                        {
                            foreach (var section in lstUdfQuestions)
                            {
                                foreach (var item in section)
                                {
                                    // Questions are checked in section order and the first
                                    // mandatory one without an answer stops the submit; IsLoading
                                    // is reset here because the return skips the reset at the end.
                                    if (item.Mandatory == 1 && string.IsNullOrEmpty(item.UserAnswer))
                                    {
                                        await Application.Current.MainPage.DisplayAlert("", "Please Enter " + item.QuestionText, "Ok");
                                        fiapprovalpagevm.IsLoading = false;
                                        return;
                                    }
                                    else if (item.QuestionDataTypeId == QuestionDataType.Text || item.QuestionDataTypeId == QuestionDataType.TextArea)
                                    {
                                        // The pattern is applied only to non-empty Text and
                                        // TextArea answers with a non-null expression.
                                        // Regex.IsMatch accepts a match anywhere in the answer
                                        // unless the pattern itself is anchored.
                                        if (item.RegExpression != null && !string.IsNullOrEmpty(item.UserAnswer) && !Regex.IsMatch(item.UserAnswer, item.RegExpression))
                                        {
                                            await Application.Current.MainPage.DisplayAlert("", item.RegExErrorMsg, "Ok");
                                            fiapprovalpagevm.IsLoading = false;
                                            return;
                                        }
                                    }
                                    // Every question that passes its checks is added, whatever its
                                    // type, including optional ones with empty answers.
                                    questionsAns.Add(new QuestionAnswer
                                    {
                                        QuestionId = item.QuestionId,
                                        Answer = item.UserAnswer,
                                        AnswerRemarks = item.Remarks,
                                        QuestionCode = item.QuestionCode,
                                        Question = item.QuestionText
                                    });
                                }
                            }
                        }
                        CustomerFieldInvestigation customerFieldInvestigation = new CustomerFieldInvestigation();
                        customerFieldInvestigation.CustomerId = fiapprovalpagevm.ID;
                        // TaskTypeID 22 maps to EntityType 19; any other task type maps to 29.
                        customerFieldInvestigation.EntityType = fiapprovalpagevm.TaskTypeID == 22 ? 19 : 29;
                        customerFieldInvestigation.FIRemarks = fiapprovalpagevm.Remarks;
                        // ResultIndex is a position in resultsInfo, turned here into that entry's
                        // key.
                        customerFieldInvestigation.FIResult = fiapprovalpagevm.resultsInfo.ElementAt(fiapprovalpagevm.ResultIndex).Key;
                        // Built as "latitude,longitude" from ToString, for example 12.5 and 77.25
                        // give "12.5,77.25"; ToString follows the current culture's decimal
                        // separator.
                        customerFieldInvestigation.LocationInfo = fiapprovalpagevm.location.Latitude.ToString() + "," + fiapprovalpagevm.location.Longitude.ToString();
                        customerFieldInvestigation.FIDocs = fiapprovalpagevm.fidocs.Select(x => x.Images).ToList();
                        customerFieldInvestigation.Location = new Location();
                        customerFieldInvestigation.Location.Latitude = fiapprovalpagevm.location.Latitude;
                        customerFieldInvestigation.Location.Longitude = fiapprovalpagevm.location.Longitude;
                        customerFieldInvestigation.Location.Accuracy = fiapprovalpagevm.location.Accuracy;
                        customerFieldInvestigation.Location.IPAddress = fiapprovalpagevm.location.IPAddress;
                        customerFieldInvestigation.FIDate = fiapprovalpagevm.FIDate;
                        customerFieldInvestigation.QuestionSetId = questionSetId;
                        customerFieldInvestigation.TaskDataId = taskDataId;
                        customerFieldInvestigation.QuestionAns = questionsAns;
                        customerFieldInvestigation.FIAuditId = fiapprovalpagevm.fiAuditId;
                        customerFieldInvestigation.IsFI = fiapprovalpagevm.IsFI;
                        // Declining the confirmation resets IsLoading and sends nothing.
                        if (await Application.Current.MainPage.DisplayAlert("", "Are you sure.Do you want to submit the FI data?", "Yes", "No"))
                        {
                            // Any non-null result from SaveFI counts as success.
                            var imgUplss = await CRMCalls.SaveFI(JsonConvert.SerializeObject(customerFieldInvestigation));
                            if (imgUplss != null) 
                            {
                                await Application.Current.MainPage.DisplayAlert("", "Details submitted successfully", "Ok");
                                // Notifies FIApprovalPage subscribers before navigating back.
                                MessagingCenter.Send<FIApprovalPage>(this, "Hi");
                                await fiapprovalpagevm._navigationService.GoBackAsync();
                            }
                            else 
                            {
                                await Application.Current.MainPage.DisplayAlert("", "Failed to save", "Ok");
                            }
                        }
                        else
                        {
                            fiapprovalpagevm.IsLoading = false;
                        }
                    }
                    catch (Exception exc)
                    {
                        // The exception is reported to App Center Crashes with this page/operation
                        // tag; the user sees no alert.
                        Dictionary<string, string> attributes = new Dictionary<string, string> {
                                                {
                                                    "FIApprovalPage", "SaveFI" } };
                        Crashes.TrackError(exc, attributes);
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please select result", "Ok");
                }
                // Reached after success, failed save, decline, exception or missing result, so the
                // page is usable again in each of those cases.
                fiapprovalpagevm.IsLoading = false;
            }
        }
    }
}
