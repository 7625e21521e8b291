/*
 * Builds a questionnaire form at runtime from grouped questions supplied by the view model, then
 * checks the answers and posts them with the enquiry to the CRM service. The constructor adds a
 * Save button and waits for a "Hi" message from QuestionSetPageViewModel. When the message
 * arrives, the page copies the enquiry, the question set id and the question groups, and
 * AddControlsFromCodeBehind builds a header, a divider and a grid for each group. Each input
 * control writes straight back into its Question's UserAnswer, so the Question objects are the
 * shared state that BtnSave_Clicked later checks and turns into QuestionAnswer records. After a
 * successful save, the returned lead type decides whether the user goes to contacts or home.
 */
using CRMApp.CustomControls;
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using CRMApp.ViewModels;
using Newtonsoft.Json;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace CRMApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class QuestionSetPage : ContentPage
	{
        /// <summary>
        /// Taken from the XAML binding context. It supplies the enquiry, the question set id, the
        /// question groups, the loading flag and the navigation service.
        /// </summary>
        QuestionSetPageViewModel questionSetVM;
        /// <summary>
        /// Each inner list is one section. A question's position in its inner list becomes its grid
        /// row.
        /// </summary>
        List<List<Question>> lstUdfQuestions = new List<List<Question>>();
        Enquiries enquiryObj = new Enquiries();
        int QuestionSetId;
        /// <summary>
        /// The stk, btn, gd and br fields are reassigned for every group while the form is built,
        /// so afterwards they refer to the last group's views.
        /// </summary>
        StackLayout stk;
        Button btn;
        Grid gd;
        BoxView br;
        /// <summary>
        /// Cleared and refilled on every save attempt.
        /// </summary>
        List<QuestionAnswer> questionsAns = new List<QuestionAnswer>();
        /// <summary>
        /// Maps answer codes 1, 2 and 3 to the labels shown in Yes/No pickers.
        /// </summary>
        Dictionary<int, string> lstYesNo = new Dictionary<int, string>();
        /// <summary>
        /// Items for the Yes/No pickers. A chosen label's position plus one is stored as the
        /// answer.
        /// </summary>
        List<string> Ans = new List<string>();
        public QuestionSetPage ()
		{
			InitializeComponent ();
            // The `as` cast gives null if the binding context is some other type.
            questionSetVM = this.BindingContext as QuestionSetPageViewModel;
            btn = new Button()
            {
                CornerRadius = 20,
                Margin = new Thickness(10,0,10,5),
                Text = "Save",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
            };
            btn.Effects.Add(Effect.Resolve("Gradient.GradientButton"));
            // Added to stkMainLayout before any questions exist. The question rows go into
            // stkSubLayout instead.
            stkMainLayout.Children.Add(btn);
            btn.Clicked += BtnSave_Clicked;
            // With a null source, a message from any QuestionSetPageViewModel is accepted.
            // Unsubscribing first means the form is built once: a second run would call
            // lstYesNo.Add with the same keys, and Dictionary.Add throws on a duplicate key.
            MessagingCenter.Subscribe<QuestionSetPageViewModel>(this, "Hi", (s) =>
            {
                MessagingCenter.Unsubscribe<QuestionSetPageViewModel>(this, "Hi");
                enquiryObj = questionSetVM.enquires;
                QuestionSetId = questionSetVM.quesSetId;
                // When no questions arrive, nothing is built and lstUdfQuestions keeps its initial
                // empty list, so Save posts an empty answer list.
                if (questionSetVM.lstQuestions != null && questionSetVM.lstQuestions.Count != 0)
                {
                    lstUdfQuestions = questionSetVM.lstQuestions;
                    if (lstUdfQuestions?.Count > 0)
                    {
                        lstYesNo.Add(1, "Yes");
                        lstYesNo.Add(2, "No");
                        lstYesNo.Add(3, "NA");
                        Ans = lstYesNo.Select(x => x.Value).ToList();
                        AddControlsFromCodeBehind();
                    }

                }
            }, null);

        }
        private void AddControlsFromCodeBehind()
        {
            if (lstUdfQuestions == null && lstUdfQuestions.Count != 0)
            {
                return;
            }
            try
            {
                // Each group adds three views to stkSubLayout: a header stack, a blue
                // two-unit-high divider, and a grid of questions.
                foreach (var item in lstUdfQuestions)
                {
                    br = new BoxView();
                    stk = new StackLayout
                    {
                        Spacing = 0,
                        BackgroundColor = Color.WhiteSmoke,
                        Margin = new Thickness(2, 0),
                        Padding = new Thickness(5),
                    };
                    // The section title comes from the group's first question. The
                    // null-conditional operators give null for an empty group, and the header is
                    // only added when the text is non-empty.
                    Label group = new Label
                    {
                        TextColor = Color.Black,
                        FontAttributes = FontAttributes.Bold,
                        Text = item?.FirstOrDefault()?.SectionName,
                        FontSize = 16,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        HorizontalTextAlignment = TextAlignment.Center,

                    };
                    br.BackgroundColor =
                    Color.FromHex("#0099cc");
                    br.HeightRequest = 2;
                    br.HorizontalOptions = LayoutOptions.FillAndExpand;
                    br.VerticalOptions = LayoutOptions.CenterAndExpand;
                    if (!string.IsNullOrEmpty(group.Text))
                    {
                        stk.Children.Add(group);
                    }
                    // The star widths split the row 4:6, giving about 40% to the question text and
                    // 60% to its input.
                    gd = new Grid()
                    {
                        Padding = new Thickness(10, 0, 10, 0),
                        Margin = new Thickness(2, 0),
                        RowSpacing = 0,
                        BackgroundColor = Color.White,
                        ColumnDefinitions = new ColumnDefinitionCollection()
                        {
                            new ColumnDefinition{ Width = new GridLength(4, GridUnitType.Star)},
                            new ColumnDefinition{ Width = new GridLength(6, GridUnitType.Star)},
                        }
                    };

                    foreach (var questionsList in item)
                    {
                        Label lb = new Label();
                        lb.Text = questionsList.QuestionText;
                        lb.Style = (Style)Application.Current.Resources["BasicLabelStyle"];

                        // A question with empty text gets no row and no control. It is still
                        // visited on save, so a mandatory one can block saving.
                        if (!string.IsNullOrEmpty(lb.Text))
                        {
                            // The row is the question's index within its group; for example, the
                            // third question lands in row 2.
                            gd.Children.Add(lb, 0, item.IndexOf(questionsList));

                            // The type checks below are separate ifs. A question whose type
                            // matches none of them gets only its label.
                            if (questionsList.QuestionDataTypeId == QuestionDataType.YesOrNo)
                            {
                                var pk = new BorderPicker();
                                pk.HeightRequest = 40;
                                pk.FontSize = 14;
                                pk.Title = "Select";
                                pk.ItemsSource = Ans;
                                pk.Style = (Style)Application.Current.Resources["BasicPickerStyle"];
                                gd.Children.Add(pk, 1, item.IndexOf(questionsList));
                                pk.SelectedIndexChanged += (s, e) =>
                                {
                                    // Stores the code, not the label. Picking "No", at index 1,
                                    // stores "2".
                                    questionsList.UserAnswer =( Ans.IndexOf(pk.SelectedItem.ToString()) + 1).ToString();
                                };

                            }

                            // The answer follows the entry's text on every change, so no explicit
                            // commit is needed before saving.
                            if (questionsList.QuestionDataTypeId == QuestionDataType.Text)
                            {
                                var entry = new XfxEntry
                                {
                                    FontSize = 18
                                };
                                entry.Style = (Style)Application.Current.Resources["BasicEntryStyle"];
                                gd.Children.Add(entry, 1, item.IndexOf(questionsList));
                                entry.TextChanged += (s, e) =>
                                {
                                    questionsList.UserAnswer = entry.Text;
                                };
                            }
                            // Options come from a comma-separated string; for example, "Red,Blue"
                            // gives two items. Unlike Yes/No, the chosen text itself is stored.
                            if (questionsList.QuestionDataTypeId == QuestionDataType.DropDown)
                            {
                                var pk = new BorderPicker();
                                pk.HeightRequest = 40;
                                pk.FontSize = 14;
                                pk.Title ="Select";
                                if (!string.IsNullOrEmpty(questionsList.DropDownAnswers))
                                {
                                    pk.ItemsSource = questionsList.DropDownAnswers.Split(',').ToList();
                                }
                                else
                                {
                                    pk.ItemsSource = null;
                                }
                                pk.Style = (Style)Application.Current.Resources["BasicPickerStyle"];
                                gd.Children.Add(pk, 1, item.IndexOf(questionsList));
                                pk.SelectedIndexChanged += (s, e) =>
                                {
                                    questionsList.UserAnswer = pk.SelectedItem.ToString();
                                };

                            }
                            // Setting the answer to the switch's current state right away gives an
                            // untouched switch an answer ("False"), so it passes the Mandatory
                            // check.
                            if (questionsList.QuestionDataTypeId == QuestionDataType.ONOrOFF)
                            {
                                var sw = new Switch
                                {
                                    HorizontalOptions = LayoutOptions.Start
                                };
                                gd.Children.Add(sw, 1, item.IndexOf(questionsList));
                                //Addded default false
                                questionsList.UserAnswer = sw.IsToggled.ToString();
                                sw.Toggled += (s, e) =>
                                {
                                    questionsList.UserAnswer = sw.IsToggled.ToString();
                                };

                            }
                            // Same write-through pattern as the text entry, using a taller
                            // multi-line editor.
                            if (questionsList.QuestionDataTypeId == QuestionDataType.TextArea)
                            {
                                var ed = new BorderEditor
                                {
                                    HeightRequest = 50
                                };
                                gd.Children.Add(ed, 1, item.IndexOf(questionsList));
                                ed.TextChanged += (s, e) =>
                                {
                                    questionsList.UserAnswer = ed.Text;
                                };
                            }
                            // The answer is preset to today's date, so an untouched picker still
                            // yields a value. It uses the same dd-MM-yyyy format as later
                            // selections.
                            if (questionsList.QuestionDataTypeId == QuestionDataType.Date)
                            {
                                var dp = new BorderDatePicker();
                                dp.Style = (Style)Application.Current.Resources["BasicDatePickerStyle"];
                                dp.HeightRequest = 40;
                                dp.Format = "dd-MM-yyyy";
                                //By default the logged in datetime is asssigend
                                questionsList.UserAnswer = DateTime.Now.Date.ToString("dd-MM-yyyy");
                                gd.Children.Add(dp, 1, item.IndexOf(questionsList));
                                dp.DateSelected += (s, e) =>
                                {
                                    questionsList.UserAnswer = dp.Date.Date.ToString("dd-MM-yyyy");
                                };

                            }

                        }

                    }
                    // The add order fixes the on-screen sequence: title, divider, then the grid.
                    stkSubLayout.Children.Add(stk);
                    stkSubLayout.Children.Add(br);
                    stkSubLayout.Children.Add(gd);

                }
            }
            catch (Exception ex)
            {
                // A failure here is only written to the console. Views built before the failure
                // stay on the page.
                Console.WriteLine(ex.ToString());
            }


        }

        private void Dp_DateSelected(object sender, DateChangedEventArgs e)
        {
           
        }

        /// <summary>
        /// Validates every answer, gathers them with the enquiry and an optional location, posts
        /// them, then reports the result and navigates.
        /// </summary>
        private async void BtnSave_Clicked(object sender, EventArgs e)
        {
            Location location = new Location();
            // IsLoading blocks a second save while one is running. Each exit path below sets it
            // back to false.
            if ( !questionSetVM.IsLoading)
            {

                questionSetVM.IsLoading = true;

                questionsAns.Clear();

                foreach (var item in lstUdfQuestions)
                {
                    foreach (var questionsList in item)
                    {
                        // A Mandatory value of 1 means an answer is required. The alert reuses
                        // RegExErrorMsg as its text, and the first failing question stops the save
                        // before anything is sent.
                        if (questionsList.Mandatory == 1 && string.IsNullOrEmpty(questionsList.UserAnswer))
                        {
                            await Application.Current.MainPage.DisplayAlert("", questionsList.RegExErrorMsg, "Ok");
                            questionSetVM.IsLoading = false;
                            return;
                        }
                            // The pattern check applies only to Text and TextArea answers, and
                            // only when a pattern exists and the answer is non-empty.
                            // Regex.IsMatch succeeds on a match anywhere in the text unless the
                            // pattern is anchored.
                            if (questionsList.QuestionDataTypeId == QuestionDataType.Text || questionsList.QuestionDataTypeId == QuestionDataType.TextArea)
                        {

                            if (questionsList.RegExpression != null && !string.IsNullOrEmpty(questionsList.UserAnswer) && !Regex.IsMatch(questionsList.UserAnswer, questionsList.RegExpression))
                            {
                                await Application.Current.MainPage.DisplayAlert("", questionsList.RegExErrorMsg, "Ok");
                                questionSetVM.IsLoading = false;
                                return;
                            }
                        }

                        // Built only for questions that passed both checks. Because any failure
                        // returns early, a request is sent only once every question has passed.
                        questionsAns.Add(new QuestionAnswer
                        {
                            QuestionId = questionsList.QuestionId,
                            Answer = questionsList.UserAnswer,
                            AnswerRemarks = questionsList.Remarks,
                            QuestionCode = questionsList.QuestionCode,
                            Question = questionsList.QuestionText,
                        });

                    }
                }

               
                try
                {
                    
                    // If getting the location throws, the exception is swallowed and the Location
                    // created at the start is sent instead, so the save still goes ahead.
                    location = await CRMApp.UtilityComponents.GetGeoLocation.GetCurrentLocation();
                }
                catch (Exception)
                {
                    
                }
                try
                {
                // The request bundles the enquiry from the view model, the question set id, the
                // gathered answers and the location.
                EnquiryQuestions EnquiryAnsInput = new EnquiryQuestions
                {
                    objEnquiry = enquiryObj,
                    QuestionSetsId = QuestionSetId,
                    lstQuestionAnswer = questionsAns,
                    Location = location
                };


                string serializedInput = JsonConvert.SerializeObject(EnquiryAnsInput);
                
                // Returns the service's JSON reply as a string; a null reply is handled as a
                // failed create below.
                var res = await CRMCalls.SaveEnquiryFormAndAns(serializedInput);

                if (res != null)
                {
                    var parsedResult = JsonConvert.DeserializeObject<EnquiryQuestions>(res);
                    // A server-side error message is shown and the user stays on the page with
                    // their answers intact.
                    if (!string.IsNullOrEmpty(parsedResult.ErrorMessage))
                    {
                        questionSetVM.IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("", parsedResult.ErrorMessage, "Ok");
                        return;
                    }
                    // Update versus create is decided from the EnquiryId that was sent, not from
                    // the returned enquiry. An id above zero means the enquiry already existed.
                    if(EnquiryAnsInput.objEnquiry.EnquiryId > 0)

                    {
                        await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("", "Enquiry Updated  Successfully", "Ok");
                    }
                        else
                    {
                        await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("", "Enquiry Created Successfully", "Ok");
                    }
                        
                        // A returned lead type of 0 opens ContactsMainPage with the saved enquiry
                        // and an IsFromEnquiry flag. Any other value navigates to HomePage through
                        // an absolute URI, which resets the navigation stack.
                        if ((int)parsedResult.objEnquiry.LeadType == 0 )
                        {
                            NavigationParameters navigationParams = new NavigationParameters();
                            navigationParams.Add("IsFromEnquiry", true);
                            navigationParams.Add("EnquiryDetails", parsedResult.objEnquiry);
                            await questionSetVM._navigationService.NavigateAsync("ContactsMainPage",navigationParams);
                        }
                        else { 
                            await questionSetVM._navigationService.NavigateAsync("myapp:///NavigationPage/HomePage");
                        }

                }
                else
                {
                    questionSetVM.IsLoading = false;
                    await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("", "Failed to create Enquiry", "Ok");
                }

                // Also reached after navigating away, so the flag is reset in every case.
                questionSetVM.IsLoading = false;

                }
                catch (Exception ex)
                {
                    // Any exception from serializing, the call, parsing or navigation ends here.
                    // It is reported to App Center Crashes with a tag naming the page and the
                    // operation.
                    questionSetVM.IsLoading = false;
                    await Application.Current.MainPage.DisplayAlert("", "Failed to create Enquiry", "Ok");
                    Dictionary<string, string> dictionary = new Dictionary<string, string>();
                    dictionary.Add("QuestionSetPage", "SaveEnquiryFormAndAns");
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, dictionary);
                }
            }
        }
    }
}
