/*
 * Shows an approval task as a list of documents to attach and a set of questions, builds their
 * rows in code, and posts the approval. The constructor adds the Approve button and subscribes to
 * a MessagingCenter message from TaskTodoViewPageViewModel. Its handler copies any files returned
 * in fidocs into the matching task document and calls AddTaskDocs. It then calls
 * AddControlsFromCodeBehind when no saved answer set exists, or AddCommentsToUDF when one does.
 * Input controls write answers into the Question objects, and BtnSave_Clicked reads them, checks
 * mandatory documents, asks for the location, serializes an ApprovalTaskModel and posts it. The
 * check field, set by AddCommentsToUDF, picks which save path runs, and the gd field is replaced
 * by each row builder.
 */
using CRMApp.CustomControls;
using CRMApp.Interfaces;
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using CRMApp.ViewModels.CRM;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.VisualElement;
using DocType = CRMApp.UtilityComponents.UploadDocumentTypes;

namespace CRMApp.Views.CRM
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskTodoViewPage : ContentPage
    {
        /// <summary>
        /// Taken from the XAML BindingContext in the constructor; every handler and builder reads
        /// task data through it.
        /// </summary>
        TaskTodoViewPageViewModel taskTodoViewVM;
        /// <summary>
        /// Copied from the question set model each time the view model's message arrives.
        /// </summary>
        int QuestionSetId;
        StackLayout stk;
        Button btn;
        /// <summary>
        /// Grid most recently built by AddControlsFromCodeBehind, AddCommentsToUDF or AddTaskDocs;
        /// each of them assigns a new Grid before filling it.
        /// </summary>
        Grid gd;
        BoxView br;
        /// <summary>
        /// Becomes true only when AddCommentsToUDF finishes its loop; BtnSave_Clicked then
        /// validates and posts the saved answers instead of fresh ones.
        /// </summary>
        bool check;
        /// <summary>
        /// Passed as the "FromtaskView" navigation parameter when a document row opens FIDocuments,
        /// and read back in the message handler to fill the matching task document.
        /// </summary>
        public List<PDFImages> fidocs = new List<PDFImages>();
        ImageSource DocImage;
        /// <summary>
        /// Questions the rows are built from; the input controls store each answer in
        /// Question.UserAnswer and each comment in Question.Remarks.
        /// </summary>
        private List<Question> lstUdfQuestions = new List<Question>();
        /// <summary>
        /// Rebuilt from scratch on every Approve click, then sent as
        /// QuestionSetAnswer.QuestionAnswers.
        /// </summary>
        private List<QuestionAnswer> questionsAns = new List<QuestionAnswer>();
        /// <summary>
        /// Saved answers from an earlier submission, read by position a alongside lstUdfQuestions,
        /// so both lists are taken to be in the same order.
        /// </summary>
        private List<QuestionAnswer> AnsweredQuestions = new List<QuestionAnswer>();
        MemoryStream data = new MemoryStream();
        /// <summary>
        /// Holds the bytes of the last captured or picked photo; the preview lambda and the base64
        /// upload both read from it.
        /// </summary>
        MemoryStream streamData = new MemoryStream();
        public TaskTodoViewPage()
        {
            InitializeComponent();

            // The cast yields null if the XAML binds a different type, so InitializeComponent must
            // set this view model before anything below runs.
            taskTodoViewVM = BindingContext as TaskTodoViewPageViewModel;

            // The button is created in code and appended after the XAML children of stkMainLayout,
            // and EndAndExpand keeps it at the bottom of that layout.
            btn = new Button();
            btn.CornerRadius = 20;
            btn.Margin = new Thickness(10, 0, 10, 5);
            btn.Text = "Approve";
            btn.TextColor = Color.White;
            btn.HorizontalOptions = LayoutOptions.FillAndExpand;
            btn.VerticalOptions = LayoutOptions.EndAndExpand;
            // The effect is resolved by its "Group.Effect" name and must be registered by the
            // platform projects for the gradient to appear.
            btn.Effects.Add(Effect.Resolve("Gradient.GradientButton"));
            stkMainLayout.Children.Add(btn);
            btn.Clicked += BtnSave_Clicked;

            // Runs every time the view model sends the "Hi" message, so the document and question
            // sections are rebuilt from the current view model state on each send.
            MessagingCenter.Subscribe<TaskTodoViewPageViewModel>(this, "Hi", (s) =>
             {
                 if (taskTodoViewVM.approvalTaskModel.lstTaskDocuments != null)
                 {
                     // SingleOrDefault finds the document whose DocumentType text equals the view
                     // model's DocType; it throws if two documents match, and returns null if none
                     // does.
                     var doctype = taskTodoViewVM.approvalTaskModel.lstTaskDocuments.SingleOrDefault(x => x.DocumentType.ToString() == taskTodoViewVM.DocType);

                     if (doctype != null)
                     {
                         // Exactly one returned entry with a non-empty TempGuid is stored as a
                         // temporary upload (file name and guid) in slot 0 of lstTempUploadDTO,
                         // which is created if missing. Any other count replaces lstUploadFile
                         // with the images of all entries; for example, two pages give two images,
                         // and AddTaskDocs then shows "2".
                         if (fidocs?.Count == 1 && fidocs?.FirstOrDefault().TempGuid != Guid.Empty)
                         {
                             if (doctype.lstTempUploadDTO == null)
                             {
                                 doctype.lstTempUploadDTO = new List<TempUploadDTO>();
                                 doctype.lstTempUploadDTO.Add(new TempUploadDTO());
                             }
                             doctype.lstTempUploadDTO[0].FileName = fidocs.FirstOrDefault()?.FileName;
                             doctype.lstTempUploadDTO[0].TempGuid = fidocs.FirstOrDefault().TempGuid;
                         }
                         else
                         {
                             doctype.lstUploadFile = fidocs?.Select(a => a.Images).ToList();
                         }
                     }

                     AddTaskDocs();
                 }
                 // QuestionSetModel must be non-null here, even when the task has no documents.
                 QuestionSetId = taskTodoViewVM.approvalTaskModel.QuestionSetModel.QuestionSetsId;


                 // A null or empty question list from the view model keeps the questions already
                 // held by the page.
                 if (taskTodoViewVM.lstQuestions != null && taskTodoViewVM.lstQuestions.Count != 0)
                 {
                     lstUdfQuestions = taskTodoViewVM.lstQuestions;
                 }


                 // Without a saved answer set (null, or an id of zero or less) the page builds
                 // editable inputs, but only when there are questions. With a saved answer set it
                 // shows the read-only review with comment boxes instead.
                 if (taskTodoViewVM.approvalTaskModel.QuestionSetModel.QuestionSetAnswer == null || taskTodoViewVM.approvalTaskModel.QuestionSetModel.QuestionSetAnswer.QuestionSetAnswerId <= 0)
                 {
                     if (lstUdfQuestions.Count > 0)
                     {
                         AddControlsFromCodeBehind();
                     }
                 }
                 else if (taskTodoViewVM.approvalTaskModel.QuestionSetModel.QuestionSetAnswer.QuestionSetAnswerId > 0)
                 {
                     AnsweredQuestions = taskTodoViewVM.approvalTaskModel.QuestionSetModel.QuestionSetAnswer.QuestionAnswers;

                     AddCommentsToUDF();
                 }

             });
        }

        /// <summary>
        /// Builds a two-column grid (4:6 star widths) with one row per question: the label goes on
        /// the left and, on the right, an input chosen by QuestionDataTypeId. Each input's change
        /// handler writes into item.UserAnswer, which BtnSave_Clicked validates and posts. The grid
        /// starts at 50 and grows 50 per question, so three questions give a HeightRequest of 200.
        /// </summary>
        private void AddControlsFromCodeBehind()
        {
            try
            {


                if (lstUdfQuestions == null && lstUdfQuestions.Count == 0)
                {
                    return;
                }
                // Hides the TaskVisible element and shows the question header, divider and
                // container.
                TaskVisible.IsVisible = false;
                qstnLbl.IsVisible = true;
                stkSubLayout.IsVisible = true;
                qstBoxview.IsVisible = true;


                gd = new Grid();
                gd.Padding = new Thickness(10, 0, 10, 0);
                gd.RowSpacing = 5;
                gd.HeightRequest = 50;
                gd.BackgroundColor = Color.White;
                gd.ColumnDefinitions = new ColumnDefinitionCollection();
                gd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                gd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });

                foreach (Question item in lstUdfQuestions)
                {

                    gd.HeightRequest += 50;
                    Label remarksLbl = new Label();
                    // Any nonzero Mandatory value adds an asterisk, although the save check only
                    // enforces Mandatory == 1.
                    remarksLbl.Text = item.Mandatory == 0 ? item.QuestionText : item.QuestionText + "*";
                    remarksLbl.Style = (Style)Application.Current.Resources["BasicLabelStyle"];

                    // When the label text is empty, no controls are added for that question, but
                    // its row index is still taken from IndexOf, so the row stays empty.
                    if (!string.IsNullOrEmpty(remarksLbl.Text))
                    {
                        // Rows come from IndexOf(item), so the row matches the question's position
                        // in lstUdfQuestions.
                        gd.Children.Add(remarksLbl, 0, lstUdfQuestions.IndexOf(item));
                        if (item.QuestionDataTypeId == QuestionDataType.Text)
                        {
                            CustomControls.XfxEntry entry = new CustomControls.XfxEntry();
                            entry.FontSize = 18;
                            entry.Style = (Style)Application.Current.Resources["BasicEntryStyle"];
                            gd.Children.Add(entry, 1, lstUdfQuestions.IndexOf(item));

                            // Stores the raw text on each keystroke; the RegExpression check runs
                            // only when Approve is clicked.
                            entry.TextChanged += ((s, e) =>
                            {
                                item.UserAnswer = entry.Text;
                            });
                        }
                        if (item.QuestionDataTypeId == QuestionDataType.DropDown)
                        {
                            BorderPicker picker = new BorderPicker();
                            picker.HeightRequest = 40;
                            picker.FontSize = 14;
                            picker.Title = "Select";
                            if (!string.IsNullOrEmpty(item.DropDownAnswers))
                            {
                                // Options come from a comma-separated string; "A,B" gives two
                                // items, and spaces around the commas are kept in the item text.
                                picker.ItemsSource = item.DropDownAnswers.Split(',').ToList();
                            }
                            else
                            {
                                picker.ItemsSource = null;
                            }
                            picker.Style = (Style)Application.Current.Resources["BasicPickerStyle"];
                            gd.Children.Add(picker, 1, lstUdfQuestions.IndexOf(item));
                            picker.SelectedIndexChanged += ((s, e) =>
                            {
                                // Stores the selected option text itself, not its index.
                                item.UserAnswer = picker.SelectedItem.ToString();

                            });
                        }
                        if (item.QuestionDataTypeId == QuestionDataType.YesOrNo)
                        {
                            BorderPicker picker = new BorderPicker();
                            picker.HeightRequest = 40;
                            picker.FontSize = 14;
                            picker.Title = "Select";
                            // Starts on NA (index 2) with the answer preset to "3", so an
                            // untouched Yes/No question already has an answer and passes the
                            // mandatory check. Yes is stored as "1", No as "2" and anything else
                            // as "3"; AddCommentsToUDF and the review save path read the same
                            // codes.
                            var str = "Yes,No,NA";
                            picker.ItemsSource = str.Split(',').ToList();
                            picker.SelectedIndex = 2;
                            item.UserAnswer = "3";
                            picker.Style = (Style)Application.Current.Resources["BasicPickerStyle"];
                            gd.Children.Add(picker, 1, lstUdfQuestions.IndexOf(item));
                            picker.SelectedIndexChanged += ((s, e) =>
                            {
                                if (picker.SelectedItem.ToString() == "Yes")
                                {
                                    item.UserAnswer = "1";
                                }
                                else if (picker.SelectedItem.ToString() == "No")
                                {
                                    item.UserAnswer = "2";
                                }
                                else
                                {
                                    item.UserAnswer = "3";
                                }
                            });
                        }
                        if (item.QuestionDataTypeId == QuestionDataType.ONOrOFF)
                        {
                            Switch sw = new Switch();
                            sw.HorizontalOptions = LayoutOptions.Start;
                            gd.Children.Add(sw, 1, lstUdfQuestions.IndexOf(item));
                            // Stores bool.ToString(), "True" or "False", and presets it so a
                            // switch that is never toggled still has a non-empty answer.
                            item.UserAnswer = sw.IsToggled.ToString();
                            sw.Toggled += ((s, e) =>
                            {
                                item.UserAnswer = sw.IsToggled.ToString();
                            });
                        }
                        if (item.QuestionDataTypeId == QuestionDataType.TextArea)
                        {
                            BorderEditor ed = new BorderEditor();
                            ed.HeightRequest = 50;
                            gd.Children.Add(ed, 1, lstUdfQuestions.IndexOf(item));
                            ed.TextChanged += ((s, e) =>
                            {
                                item.UserAnswer = ed.Text;
                            });
                        }
                        if (item.QuestionDataTypeId == QuestionDataType.Date)
                        {
                            DatePicker dp = new DatePicker();
                            dp.HeightRequest = 40;
                            // Presets today's date because DateSelected fires only when the date
                            // changes; DateTime.ToString uses the current culture's format.
                            item.UserAnswer = DateTime.Now.Date.ToString();
                            gd.Children.Add(dp, 1, lstUdfQuestions.IndexOf(item));
                            dp.DateSelected += ((s, e) =>
                            {
                                item.UserAnswer = Convert.ToString(dp.Date.Date);
                            });
                        }

                        // The Contains check adds the grid to stkSubLayout once, on the first
                        // question with a label, even though this runs inside the loop.
                        if (!stkSubLayout.Children.Contains(gd))
                            stkSubLayout.Children.Add(gd);
                    }

                }
            }
            catch (Exception e)
            {

                // Failures are only written to the console, and any rows built before the
                // exception stay on screen.
                Console.WriteLine(e);
            }
        }
        /// <summary>
        /// Builds the read-only review of saved answers for Yes/No questions only, in a 5:4:1 grid:
        /// question, decoded answer and an optional comment icon. An answer of "1" adds a
        /// full-width editor on the next row that writes item.Remarks. The counter a tracks the
        /// position in AnsweredQuestions and advances per question, while b tracks grid rows.
        /// Example: [Yes/No "1", Text, Yes/No "2"] gives rows 0–1 for the first question, none for
        /// the Text question (a still becomes 2), and row 2 for the third.
        /// </summary>
        async void AddCommentsToUDF()
        {
            try
            {
                if (lstUdfQuestions == null && lstUdfQuestions.Count == 0)
                {
                    return;
                }
                gd = new Grid();
                gd.Padding = new Thickness(10, 0, 10, 0);
                gd.RowSpacing = 5;
                gd.BackgroundColor = Color.White;
                gd.ColumnDefinitions = new ColumnDefinitionCollection();
                gd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
                gd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                gd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                int a = 0;
                int b = 0;
                foreach (Question item in lstUdfQuestions)
                {
                    if (item.QuestionDataTypeId == QuestionDataType.YesOrNo)
                    {

                        Label remarksLbl = new Label();
                        remarksLbl.Text = item.Mandatory == 0 ? item.QuestionText : item.QuestionText + "*";
                        remarksLbl.Style = (Style)Application.Current.Resources["BasicLabelStyle"];
                        if (string.IsNullOrEmpty(remarksLbl.Text))
                        {
                            // This continue also skips the a++ at the end of the loop, so the
                            // answer index does not advance for this question.
                            continue;
                        }
                        gd.Children.Add(remarksLbl, 0, b);
                        Label ansLbl = new Label();
                        ansLbl.HorizontalOptions = LayoutOptions.CenterAndExpand;
                        // Decodes the codes written by the Yes/No picker: "1" is Yes, "2" is No,
                        // and anything else, including null, is NA.
                        if (AnsweredQuestions[a].Answer == "1")
                        {
                            ansLbl.Text = "Yes";
                        }
                        else if (AnsweredQuestions[a].Answer == "2")
                        {
                            ansLbl.Text = "No";
                        }
                        else
                        {
                            ansLbl.Text = "NA";
                        }

                        ansLbl.Style = (Style)Application.Current.Resources["BasicLabelStyle"];
                        gd.Children.Add(ansLbl, 1, b);

                        // The comment icon appears only for a "1" answer when
                        // QuestionSetTaskNumber is 3.
                        if (AnsweredQuestions[a].Answer == "1" && taskTodoViewVM.approvalTaskModel.QuestionSetTaskNumber == 3)
                        {
                            Image image = new Image();
                            image.HeightRequest = 25;
                            image.WidthRequest = 25;
                            image.Aspect = Aspect.AspectFit;
                            image.VerticalOptions = LayoutOptions.Center;
                            image.HorizontalOptions = LayoutOptions.Center;
                            image.Source = "Comments.png";

                            TapGestureRecognizer recognizer1 = new TapGestureRecognizer();
                            image.GestureRecognizers.Add(recognizer1);
                            // Swaps the question list for the comments panel and hides Approve;
                            // OnBackButtonPressed restores them. The earlier remark is looked up
                            // by QuestionId rather than by position.
                            recognizer1.Tapped += ((s, e) =>
                            {
                                stkSubLayout.IsVisible = false;
                                stkCommentsLayout.IsVisible = true;
                                btn.IsVisible = false;

                                taskTodoViewVM.PreviousComments = AnsweredQuestions.Where(x => x.QuestionId == item.QuestionId).FirstOrDefault().AnswerRemarks;
                            });

                            gd.Children.Add(image, 2, b);
                        }
                        b = b + 1;

                        if (AnsweredQuestions[a].Answer == "1")
                        {
                            var edt = new BorderEditor();
                            edt.Placeholder = "Comments";
                            edt.HeightRequest = 35;
                            gd.Children.Add(edt, 0, b);
                            // The editor spans all three columns, and b moves on one extra row so
                            // the next question goes below it.
                            Grid.SetColumnSpan(edt, 3);
                            b = b + 1;
                            edt.TextChanged += ((s, e) =>
                            {
                                item.Remarks = edt.Text;

                            });
                        }
                        stkSubLayout.Children.Add(gd);
                    }

                    a++;
                }
                // Set only after the whole loop succeeds; an exception leaves check false, and
                // BtnSave_Clicked then uses the fresh-answer path.
                check = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// Rebuilds the document section on each call: it clears docsStk and lays out one row per
        /// TaskDocuments in a 4:2:4 grid, using IndexOf for the row number. Bank-statement
        /// documents, and every document when TaskTypeID is 11, 0 or 43, open the FIDocuments page
        /// and show a file count. Other documents capture or pick a single photo on this page and
        /// show a preview. Called from the message handler, which has already checked that
        /// lstTaskDocuments is not null.
        /// </summary>
        public void AddTaskDocs()
        {
            docsStk.Children.Clear();
            TaskVisible.IsVisible = false;
            docsLbl.IsVisible = true;
            docsStk.IsVisible = true;
            docBoxview.IsVisible = true;


            gd = new Grid();
            gd.Padding = new Thickness(10, 0, 10, 0);
            gd.RowSpacing = 5;
            gd.BackgroundColor = Color.White;
            gd.ColumnDefinitions = new ColumnDefinitionCollection();
            gd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            gd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            gd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });

            foreach (TaskDocuments item in taskTodoViewVM.approvalTaskModel.lstTaskDocuments)
            {

                Label remarksLbl = new Label();
                // Mandatory documents get an asterisk after their enum description.
                remarksLbl.Text = item.IsDocumentMandatory == IsDocumentMandatory.Yes ? AppConstants.GetEnumDescription(item.DocumentType) + "*" : AppConstants.GetEnumDescription(item.DocumentType);
                remarksLbl.Style = (Style)Application.Current.Resources["BasicLabelStyle"];


                Image uploadIcon = new Image();
                uploadIcon.HeightRequest = 25;
                uploadIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
                uploadIcon.HorizontalOptions = LayoutOptions.CenterAndExpand;
                uploadIcon.Source = "camera.png";
                uploadIcon.Aspect = Aspect.AspectFit;
                TapGestureRecognizer recognizer = new TapGestureRecognizer();
                uploadIcon.GestureRecognizers.Add(recognizer);

                // The description is compared after lowercasing and removing spaces, so "Bank
                // Statement" becomes "bankstatement".
                if ((AppConstants.GetEnumDescription((DocType)item.DocumentType).ToLower().Replace(" ", "") == "bankstatement") || (taskTodoViewVM.TaskTypeID == 11) || (taskTodoViewVM.TaskTypeID == 0) || (taskTodoViewVM.TaskTypeID == 43))
                    {
                        // Passes fidocs and the document type to FIDocuments; IsUploadPdf is added
                        // only for the listed task types, not for a bank statement under any other
                        // task type.
                        recognizer.Tapped += (async (s, e) =>
                     {
                         NavigationParameters navigationParams = new NavigationParameters();
                         navigationParams.Add("FromtaskView", fidocs);
                         navigationParams.Add("IsFromtaskView", true);
                         navigationParams.Add("DocumentType", item.DocumentType);
                         if ((taskTodoViewVM.TaskTypeID == 11) || (taskTodoViewVM.TaskTypeID == 0) || (taskTodoViewVM.TaskTypeID == 43))
                         { navigationParams.Add("IsUploadPdf", true); }

                         await taskTodoViewVM._navigationService.NavigateAsync("FIDocuments", navigationParams);
                     });

                        // The display file name is the description without spaces plus ".pdf" for
                        // temporary uploads, or ".jpg" when images or a single UploadFile are
                        // attached.
                        if ((item.lstTempUploadDTO != null && item.lstTempUploadDTO.Count > 0))
                        {
                            item.txtFileName = AppConstants.GetEnumDescription((DocType)item.DocumentType).Replace(" ", "") + ".pdf";
                        }
                        else if ((item.lstUploadFile != null && item.lstUploadFile.Count > 0) || item.UploadFile != null)
                        {
                            item.txtFileName = AppConstants.GetEnumDescription((DocType)item.DocumentType).Replace(" ", "") + ".jpg";
                        }



                        gd.Children.Add(remarksLbl, 0, taskTodoViewVM.approvalTaskModel.lstTaskDocuments.IndexOf(item));
                        gd.Children.Add(uploadIcon, 1, taskTodoViewVM.approvalTaskModel.lstTaskDocuments.IndexOf(item));
                        Label docNamesLbl = new Label();
                        // Shows how many files are attached, for example "3" for three pages; a
                        // temporary-upload list takes priority over images, and no files gives an
                        // empty label.
                        if (item.lstTempUploadDTO != null && item.lstTempUploadDTO.Count > 0)
                        { docNamesLbl.Text = item.lstTempUploadDTO.Count.ToString(); }
                        else if (item.lstUploadFile != null && item.lstUploadFile.Count > 0)
                        { docNamesLbl.Text = item.lstUploadFile.Count.ToString(); }
                        else
                        { docNamesLbl.Text = ""; }

                        docNamesLbl.Style = (Style)Application.Current.Resources["BasicLabelStyle"];
                        gd.Children.Add(docNamesLbl, 2, taskTodoViewVM.approvalTaskModel.lstTaskDocuments.IndexOf(item));


                    }
                    else
                    {
                        Image UploadedDoc = new Image();

                        TapGestureRecognizer recognizer1 = new TapGestureRecognizer();
                        UploadedDoc.GestureRecognizers.Add(recognizer1);
                        // Removing the photo clears the preview and UploadFile, so a mandatory
                        // document fails the save check again; txtFileName is not reset.
                        recognizer1.Tapped += (async (s, e) =>
                    {

                        bool answer = await Application.Current.MainPage.DisplayAlert("", "Are you sure to remove this Image", "Yes", "No");
                        if (answer)
                        {
                            UploadedDoc.Source = ImageSource.FromFile("");
                            item.UploadFile = null;
                        }
                    });



                        recognizer.Tapped += async (s, e) =>
                    {
                        try
                        {
                            MediaFile file;
                            // "Yes" picks a photo from the gallery; "No" takes a new one with the
                            // camera.
                            var answer = await Application.Current.MainPage.DisplayAlert("", "Are you picking file from the device", "Yes", "No");
                            if (!answer)
                            {
                                try
                                {
                                    // Plugin.Media has to be initialized before the camera
                                    // capability flags are read.
                                    await CrossMedia.Current.Initialize();
                                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                                    {
                                        await Application.Current.MainPage.DisplayAlert("No Camera", ":( No camera available.", "Ok");
                                        return;
                                    }
                                    var takePhotoFile = CrossMedia.Current;
                                    // The photo is named after the document description and may be
                                    // cropped by the user before it is returned.
                                    var options = new StoreCameraMediaOptions
                                    {
                                        Directory = "Sample",
                                        Name = AppConstants.GetEnumDescription((DocType)item.DocumentType).Replace(" ", "") + ".jpg",
                                        CompressionQuality = 100,
                                        CustomPhotoSize = 100,
                                        AllowCropping = true
                                    };
                                    file = await takePhotoFile.TakePhotoAsync(options);
                                    if (file == null)
                                        return;

                                    DocImage = ImageSource.FromStream(() =>
                                    {
                                        var streamImage = file.GetStream();
                                        data = new MemoryStream();
                                        file.GetStream().CopyTo(data);
                                        file.Dispose();
                                        data.Dispose();
                                        return streamImage;
                                    });

                                    // The photo is copied into streamData so the preview lambda
                                    // and the base64 encoding below can both read the bytes later.
                                    streamData = new MemoryStream();
                                    file.GetStream().CopyTo(streamData);

                                    // The camera preview is resized to 600×650 through the
                                    // platform IMediaService; the gallery branch below shows the
                                    // picked bytes unresized.
                                    UploadedDoc.Source = ImageSource.FromStream(() =>
                                    {
                                        return new MemoryStream(DependencyService.Get<IMediaService>().ResizeImage(streamData.ToArray(), 600, 650));
                                    });
                                }
                                catch (Exception e1)
                                {
                                    // Any camera error ends the handler silently, leaving
                                    // UploadFile unchanged.
                                    return;
                                }
                            }
                            else
                            {

                                if (!CrossMedia.Current.IsPickPhotoSupported)
                                {
                                    await Application.Current.MainPage.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "Ok");
                                    return;
                                }
                                // Picked photos are requested at Medium size with full quality.
                                file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions() { PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium, CompressionQuality = 100, CustomPhotoSize = 100 });

                                if (file == null)
                                    return;
                                DocImage = ImageSource.FromStream(() =>
                                {
                                    var streamImage = file.GetStream();
                                    data = new MemoryStream();
                                    file.GetStream().CopyTo(data);
                                    file.Dispose();
                                    data.Dispose();
                                    return streamImage;
                                });

                                streamData = new MemoryStream();
                                file.GetStream().CopyTo(streamData);

                                UploadedDoc.Source = ImageSource.FromStream(() =>
                                {
                                    return new MemoryStream(streamData.ToArray());
                                });
                            }
                            // Both branches end here: UploadFile becomes the base64 of the image,
                            // resized by megapixels. The save checks look at this value, and it is
                            // serialized with lstTaskDocuments.
                            item.txtFileName = AppConstants.GetEnumDescription((DocType)item.DocumentType).Replace(" ", "") + ".jpg";
                            item.UploadFile = Convert.ToBase64String(DependencyService.Get<IMediaService>().ResizeImageBasedOnMegaPixels(streamData.ToArray()));

                        }
                        catch (Exception d)
                        {

                        }

                    };

                        UploadedDoc.Aspect = Aspect.AspectFit;
                        UploadedDoc.HeightRequest = 60;
                        UploadedDoc.WidthRequest = 100;

                        // Label, camera icon and preview share the document's row, taken from its
                        // index in lstTaskDocuments.
                        gd.Children.Add(remarksLbl, 0, taskTodoViewVM.approvalTaskModel.lstTaskDocuments.IndexOf(item));
                        gd.Children.Add(uploadIcon, 1, taskTodoViewVM.approvalTaskModel.lstTaskDocuments.IndexOf(item));
                        gd.Children.Add(UploadedDoc, 2, taskTodoViewVM.approvalTaskModel.lstTaskDocuments.IndexOf(item));
                    }


            }
            // The finished grid is added once, after every document row is built.
            docsStk.Children.Add(gd);

        }
        /// <summary>
        /// Posts the approval on one of two paths chosen by check. The IsLoading flag blocks a
        /// second submit while one is running, and every early return clears it. The review path
        /// re-sends saved answers with new remarks; the fresh path validates and sends the typed
        /// answers.
        /// </summary>
        private async void BtnSave_Clicked(object sender, EventArgs e)
        {
            if (check)
            {
                if (!taskTodoViewVM.IsLoading)
                {
                    taskTodoViewVM.IsLoading = true;
                    questionsAns.Clear();
                    var item2 = new CRMApp.Models.CRM.Location();
                    int a = 0;
                    // Pairs each question with AnsweredQuestions by position. A "1" answer carries
                    // remarks by QuestionSetTaskNumber: with 2, the new remark becomes
                    // AnswerRemarks; with 3, the stored remark is kept and the new one goes into
                    // AnswerRemarks2. A "1" answer under any other number adds nothing, and every
                    // other answer is copied without remarks.
                    foreach (Question item in lstUdfQuestions)
                    {
                        if (AnsweredQuestions[a].Answer == "1")
                        {
                            if (taskTodoViewVM.approvalTaskModel.QuestionSetTaskNumber == 2)
                            {
                                questionsAns.Add(new QuestionAnswer { QuestionId = item.QuestionId, Answer = AnsweredQuestions[a].Answer, AnswerRemarks = item.Remarks, QuestionCode = item.QuestionCode, Question = item.QuestionText });
                            }
                            else if (taskTodoViewVM.approvalTaskModel.QuestionSetTaskNumber == 3)
                            {
                                questionsAns.Add(new QuestionAnswer { QuestionId = item.QuestionId, Answer = AnsweredQuestions[a].Answer, AnswerRemarks = AnsweredQuestions[a].AnswerRemarks, AnswerRemarks2 = item.Remarks, QuestionCode = item.QuestionCode, Question = item.QuestionText });
                            }
                        }
                        else
                        {
                            questionsAns.Add(new QuestionAnswer { QuestionId = item.QuestionId, Answer = AnsweredQuestions[a].Answer, QuestionCode = item.QuestionCode, Question = item.QuestionText });
                        }
                        a++;
                    }

                    if (taskTodoViewVM.approvalTaskModel.lstTaskDocuments != null && taskTodoViewVM.approvalTaskModel.lstTaskDocuments.Count > 0)
                    {
                        foreach (TaskDocuments item in taskTodoViewVM.approvalTaskModel.lstTaskDocuments)
                        {
                            // A mandatory document other than a bank statement needs a
                            // temporary-upload list or a photo. A mandatory bank statement is
                            // checked only for task types 11, 0 and 43, and needs a
                            // temporary-upload list or a non-empty image list. An empty but
                            // non-null lstTempUploadDTO counts as present.
                            if (item.IsDocumentMandatory == IsDocumentMandatory.Yes)
                            {
                                if (AppConstants.GetEnumDescription((DocType)item.DocumentType).ToLower().Replace(" ", "") != "bankstatement")
                                {
                                    if (item.lstTempUploadDTO == null && item.UploadFile == null)
                                    {
                                        await Application.Current.MainPage.DisplayAlert("FenteVex!", "Please upload documents", "Ok");
                                        taskTodoViewVM.IsLoading = false;
                                        return;
                                    }
                                }
                                else
                                {
                                    if ((taskTodoViewVM.TaskTypeID == 11) || (taskTodoViewVM.TaskTypeID == 0) || (taskTodoViewVM.TaskTypeID == 43))
                                    {
                                        if (item.lstTempUploadDTO == null && (item.lstUploadFile == null || item.lstUploadFile.Count == 0))
                                        {
                                            await Application.Current.MainPage.DisplayAlert("FenteVex!", "Please upload documents", "Ok");
                                            taskTodoViewVM.IsLoading = false;
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Location lookup failures are ignored so they do not stop the approval.
                    try
                    {
                        await GetGeoLocation.GetCurrentLocation();
                    }
                    catch (Exception LocationEx)
                    {

                    }
                    int k = 0;
                    Exception approveError = null;
                    try
                    {
                        // ApprovalTypeId is always 1. This path also copies the saved answer set's
                        // id, EntityId and EntityTypeId, which the fresh-answer path leaves at
                        // their defaults.
                        ApprovalTaskModel fIModel1 = new ApprovalTaskModel();
                        fIModel1.TaskId = taskTodoViewVM.approvalTaskModel.TaskId;
                        fIModel1.WorkflowDataId = taskTodoViewVM.approvalTaskModel.WorkflowDataId;
                        fIModel1.TaskDataId = taskTodoViewVM.approvalTaskModel.TaskDataId;
                        fIModel1.ApprovalTypeId = 1;
                        fIModel1.QuestionSetAnswer = new QuestionSetAnswer();
                        fIModel1.QuestionSetAnswer.QuestionSetsId = taskTodoViewVM.approvalTaskModel.QuestionSetModel.QuestionSetsId;
                        fIModel1.QuestionSetAnswer.QuestionSetAnswerId = taskTodoViewVM.approvalTaskModel.QuestionSetModel.QuestionSetAnswer.QuestionSetAnswerId;
                        fIModel1.QuestionSetAnswer.EntityId = taskTodoViewVM.approvalTaskModel.QuestionSetModel.QuestionSetAnswer.EntityId;
                        fIModel1.QuestionSetAnswer.EntityTypeId = taskTodoViewVM.approvalTaskModel.QuestionSetModel.QuestionSetAnswer.EntityTypeId;
                        fIModel1.QuestionSetAnswer.QuestionAnswers = questionsAns;
                        fIModel1.lstTaskDocuments = taskTodoViewVM.approvalTaskModel.lstTaskDocuments;

                        // A null reply counts as a failure. bool.Parse accepts only "true" or
                        // "false" (any case, trimmed); any other text throws, and the catch below
                        // reports it. On "true" the absolute URI resets navigation to MainPage.
                        string json = await CRMCalls.ApprovalTaskPostWithoutCE(JsonConvert.SerializeObject(fIModel1));
                        if (json != null)
                        {
                            if (!bool.Parse(json) || json.Contains("An error has occurred"))
                            {
                                taskTodoViewVM.IsLoading = false;
                                await Application.Current.MainPage.DisplayAlert("", "Failed to Approve Task", "Ok");
                            }
                            else
                            {
                                await Application.Current.MainPage.DisplayAlert("", "Task Approved Successfully", "Ok");
                                await taskTodoViewVM._navigationService.NavigateAsync("myapp:///NavigationPage/MainPage");
                            }
                        }
                        else
                        {
                            taskTodoViewVM.IsLoading = false;

                            await Application.Current.MainPage.DisplayAlert("", "Failed to Approve Task ", "Ok");
                        }
                        taskTodoViewVM.IsLoading = false;




                    }
                    catch (Exception ex)
                    {
                        approveError = ex;
                        k = 1;
                    }
                    // The flag moves the alert and the App Center error report out of the catch
                    // block; the report is tagged with the page name and "ApproveQuestionTask".
                    if (k == 1)
                    {
                        taskTodoViewVM.IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("", "Failed to approve task", "Ok");
                        Dictionary<string, string> properties1 = new Dictionary<string, string> { { nameof(TaskTodoViewPage), "ApproveQuestionTask" } };
                        Crashes.TrackError(approveError, properties1);
                    }


                }
            }
            else
            {
                if (!taskTodoViewVM.IsLoading)
                {
                    taskTodoViewVM.IsLoading = true;
                    questionsAns.Clear();
                    // Validation stops at the first failing question and shows that question's
                    // RegExErrorMsg. An empty answer fails when Mandatory is 1, and Text or
                    // TextArea answers must match RegExpression. IsMatch searches anywhere unless
                    // the pattern is anchored: with "^[0-9]{6}$", "12345" fails. Answers collected
                    // before a failure are dropped by Clear on the next click.
                    foreach (Question item in lstUdfQuestions)
                    {

                        if (item.Mandatory == 1 && string.IsNullOrEmpty(item.UserAnswer))
                        {
                            await Application.Current.MainPage.DisplayAlert("", item.RegExErrorMsg, "Ok");
                            taskTodoViewVM.IsLoading = false;
                            return;
                        }
                        if (item.QuestionDataTypeId == QuestionDataType.Text || item.QuestionDataTypeId == QuestionDataType.TextArea)
                        {
                            if (item.RegExpression != null && !string.IsNullOrEmpty(item.UserAnswer))
                            {
                                Regex regex = new Regex(item.RegExpression);
                                if (!(regex.IsMatch(item.UserAnswer)))
                                {
                                    await Application.Current.MainPage.DisplayAlert("", item.RegExErrorMsg, "Ok");
                                    taskTodoViewVM.IsLoading = false;
                                    return;
                                }
                            }
                        }
                        questionsAns.Add(new QuestionAnswer { QuestionId = item.QuestionId, Answer = item.UserAnswer, AnswerRemarks = item.Remarks, QuestionCode = item.QuestionCode, Question = item.QuestionText });

                    }
                    // A mandatory bank statement always needs a temporary-upload list or images.
                    // Other mandatory documents need the same under task types 11, 0 and 43, and
                    // otherwise a temporary-upload list or a single photo in UploadFile.
                    if (taskTodoViewVM.approvalTaskModel.lstTaskDocuments != null && taskTodoViewVM.approvalTaskModel.lstTaskDocuments.Count > 0)
                    {
                        foreach (TaskDocuments item in taskTodoViewVM.approvalTaskModel.lstTaskDocuments)
                        {
                            if (item.IsDocumentMandatory == IsDocumentMandatory.Yes)
                            {
                                if (AppConstants.GetEnumDescription((DocType)item.DocumentType).ToLower().Replace(" ", "") == "bankstatement")
                                {
                                    if (item.lstTempUploadDTO == null && (item.lstUploadFile == null || item.lstUploadFile.Count == 0))
                                    {
                                        await Application.Current.MainPage.DisplayAlert("FenteVex!", "Please upload documents", "Ok");
                                        taskTodoViewVM.IsLoading = false;
                                        return;
                                    }

                                }
                                else
                                {
                                    if ((taskTodoViewVM.TaskTypeID == 11) || (taskTodoViewVM.TaskTypeID == 0) || (taskTodoViewVM.TaskTypeID == 43))
                                    {
                                        if (item.lstTempUploadDTO == null && (item.lstUploadFile == null || item.lstUploadFile.Count == 0))
                                        {
                                            await Application.Current.MainPage.DisplayAlert("FenteVex!", "Please upload documents", "Ok");
                                            taskTodoViewVM.IsLoading = false;
                                            return;
                                        }

                                    }
                                    else
                                    {
                                       if(AppConstants.GetEnumDescription((DocType)item.DocumentType).ToLower().Replace(" ", "") != "bankstatement")
                                        {
                                            if (item.lstTempUploadDTO == null && item.UploadFile == null)
                                            {
                                                await Application.Current.MainPage.DisplayAlert("FenteVex!", "Please upload documents", "Ok");
                                                taskTodoViewVM.IsLoading = false;
                                                return;
                                            }

                                        }

                                        
                                    }
                                }
                            }
                        }
                    }
                    try
                    {
                        await GetGeoLocation.GetCurrentLocation();
                    }
                    catch (Exception LocationEx)
                    {

                    }
                    int j = 0;
                    Exception approveError = null;
                    try
                    {
                        // No answer-set id or entity fields are set here, unlike the review path.
                        ApprovalTaskModel fIModel1 = new ApprovalTaskModel();
                        fIModel1.TaskId = taskTodoViewVM.approvalTaskModel.TaskId;
                        fIModel1.WorkflowDataId = taskTodoViewVM.approvalTaskModel.WorkflowDataId;
                        fIModel1.TaskDataId = taskTodoViewVM.approvalTaskModel.TaskDataId;
                        fIModel1.ApprovalTypeId = 1;
                        fIModel1.QuestionSetAnswer = new QuestionSetAnswer();
                        fIModel1.QuestionSetAnswer.QuestionSetsId = taskTodoViewVM.approvalTaskModel.QuestionSetModel.QuestionSetsId;
                        fIModel1.QuestionSetAnswer.QuestionAnswers = questionsAns;
                        fIModel1.lstTaskDocuments = new List<TaskDocuments>();
                        fIModel1.lstTaskDocuments = taskTodoViewVM.approvalTaskModel.lstTaskDocuments;

                        // The reply is handled the same way as on the review path: null or false
                        // fails, an unparsable reply throws into the catch, and true navigates to
                        // MainPage.
                        string json2 = await CRMCalls.ApprovalTaskPostWithoutCE(JsonConvert.SerializeObject(fIModel1));

                        if (json2 != null)
                        {
                            if (!bool.Parse(json2) || json2.Contains("An error has occurred"))
                            {
                                taskTodoViewVM.IsLoading = false;

                                await Application.Current.MainPage.DisplayAlert("", "Failed to Approve Task", "Ok");
                            }
                            else
                            {
                                await Application.Current.MainPage.DisplayAlert("", "Task Approved Successfully", "Ok");
                                await taskTodoViewVM._navigationService.NavigateAsync("myapp:///NavigationPage/MainPage");
                            }
                        }
                        else
                        {
                            taskTodoViewVM.IsLoading = false;

                            await Application.Current.MainPage.DisplayAlert("", "Failed to Approve Task ", "Ok");
                        }

                        taskTodoViewVM.IsLoading = false;
                    }
                    catch (Exception ex)
                    {
                        approveError = ex;
                        j = 1;
                    }
                    // Runs only after an exception, showing the failure alert and sending the
                    // error with the same App Center properties as the review path.
                    if (j == 1)
                    {
                        taskTodoViewVM.IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("", "Failed to approve task", "Ok");
                        Dictionary<string, string> properties1 = new Dictionary<string, string> { { nameof(TaskTodoViewPage), "ApproveQuestionTask" } };
                        Crashes.TrackError(approveError, properties1);
                    }

                }

            }
        }
        /// <summary>
        /// While the comments panel opened from the review is visible, Back closes it, restores the
        /// question list and Approve button, and returns true to consume the press. Otherwise it
        /// returns false so normal back navigation happens.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (stkCommentsLayout.IsVisible == true)
            {
                stkCommentsLayout.IsVisible = false;
                stkSubLayout.IsVisible = true;
                btn.IsVisible = true;
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
