/*
 * Backs the FI approval screen. It records the approver (the logged-in user's full name), a date,
 * a result picked from the enumFIResult names, remarks, one camera photo kept as Base64 in FIDoc,
 * the device location and a list of attached documents. OnNavigatingTo takes the task identifiers
 * and question sets from the calling page. OnNavigatedTo refreshes the document list each time the
 * page appears. Documents sends the current list to the FIDocuments page, and coming back with a
 * single ListOfImages parameter replaces fidocs. IsLoading works as a busy flag: the command
 * handlers check it before doing anything.
 */
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Plugin.Media;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CRMApp.ViewModels
{
    public class FIApprovalPageViewModel : BindableBase, INavigationAware
    {
        #region
        public INavigationService _navigationService;
        /// <summary>
        /// One inner list per question group, as passed under EnquiryQuestions; it stays null until
        /// OnNavigatingTo receives the full parameter set.
        /// </summary>
        public List<List<Question>> lstQuestions;
        public int QuestionSetId;
        public int TaskDataId;
        public int TaskTypeID;


        #endregion


        #region Initialization
        public ICommand CaptureImageCommand { get; set; }
        public ICommand TapSearchCommand { get; set; }
        public ICommand TapLogoutCommand { get; set; }
        public ICommand TapSettingsCommand { get; set; }

        public List<string> Results { get; set; }

        /// <summary>
        /// -1 means no entry of Results is selected; otherwise it indexes Results, whose order
        /// follows the enumFIResult values.
        /// </summary>
        private int _resultIndex = -1;
        public int ResultIndex
        {
            get { return _resultIndex; }
            set { SetProperty(ref _resultIndex, value, nameof(ResultIndex)); }
        }

        private string _remarks;
        public string Remarks
        {
            get { return _remarks; }
            set { SetProperty(ref _remarks, value, nameof(Remarks)); }
        }

        private ImageSource _FiImage;
        public ImageSource FIImage
        {
            get { return _FiImage; }
            set { SetProperty(ref _FiImage, value, nameof(FIImage)); }
        }

        /// <summary>
        /// Maps each enumFIResult underlying value to its name; filled once in the constructor.
        /// </summary>
        public Dictionary<int, string> resultsInfo = new Dictionary<int, string>();
        private DateTime _fidate = DateTime.Today;
        public DateTime FIDate
        {
            get { return _fidate; }
            set { SetProperty(ref _fidate, value, nameof(FIDate)); }
        }

        private bool _isLoading;

        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value, nameof(IsLoading)); }
        }
        private string _title;

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value, nameof(Title)); }
        }
        private string _FIAuthority;

        public string FIAuthority
        {
            get { return _FIAuthority; }
            set { SetProperty(ref _FIAuthority, value, nameof(FIAuthority)); }
        }

        /// <summary>
        /// Documents attached on the FIDocuments page; OnNavigatedTo replaces or empties it each
        /// time this page becomes visible.
        /// </summary>
        public List<PDFImages> fidocs = new List<PDFImages>();
        /// <summary>
        /// Base64 of the captured photo, set only when the view first reads the FIImage stream, not
        /// at the moment the photo is taken.
        /// </summary>
        public string FIDoc;
        public Command GoToDocumentsPage { get; set; }

        public int ID;
        /// <summary>
        /// Stays a default Location until CaptureLocation finishes, and stays that way if the
        /// lookup fails.
        /// </summary>
        public Location location = new Location();
        /// <summary>
        /// Reused buffer for the photo bytes; SetLength(0) in CaptureImage drops the previous photo
        /// before the new one is copied in.
        /// </summary>
        private MemoryStream data = new MemoryStream();
        private string _noOfDocs;

        public string NoOfDocs
        {
            get { return _noOfDocs; }
            set { SetProperty(ref _noOfDocs, value, nameof(NoOfDocs)); }
        }

        /// <summary>
        /// Starts at the time the view model is built; nothing in this class changes it afterwards.
        /// </summary>
        private DateTime mindate = DateTime.Now;

        public DateTime MinDate
        {
            get { return mindate; }
            set { SetProperty(ref mindate, value, nameof(MinDate)); }
        }

        public int fiAuditId;
        public bool IsFI;
        #endregion

        #region Constructor
        public FIApprovalPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "FI Approval";
            // Not awaited, so the constructor returns before the location arrives and location may
            // still be the default when first read.
            CaptureLocation();
            FIAuthority = CRMApp.UtilityComponents.AppConstants.loginModel.fullname;
            CaptureImageCommand = new Command(CaptureImage);
            // GetValues returns the values sorted by value, so Results index 0 is the smallest
            // enumFIResult; two names sharing one value would make Add throw.
            foreach (enumFIResult r in System.Enum.GetValues(typeof(enumFIResult)))
            {
                resultsInfo.Add((int)r, r.ToString());
            }
            Results = resultsInfo.Select(a => a.Value).ToList();
            TapSearchCommand = new Command(gotoSearchPage);
            TapLogoutCommand = new Command(LogOut);
            TapSettingsCommand = new Command(gotoPrintPage);
            GoToDocumentsPage = new Command(Documents);

        }


        #endregion


        /// <summary>
        /// async void so the constructor can start it; any exception from the lookup is swallowed
        /// and the earlier location is kept.
        /// </summary>
        private async void CaptureLocation()
        {
            try
            {
                location = await GetGeoLocation.GetCurrentLocation();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Skipped while IsLoading is set; on Yes, the absolute URI resets the navigation stack to
        /// a new NavigationPage holding LoginNewPage.
        /// </summary>
        private async void LogOut()
        {
            if (!IsLoading)
            {
                if (await App.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
                {
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
            }
        }
        private void gotoPrintPage()
        {
            if (!IsLoading)
            {
                IsLoading = true;


                IsLoading = false;
            }
        }
        private void gotoSearchPage()
        {
            if (!IsLoading)
            {
                IsLoading = true;


                IsLoading = false;
            }
        }
        /// <summary>
        /// Capture Image
        /// </summary>
        private async void CaptureImage()
        {
            try
            {
                await Plugin.Media.CrossMedia.Current.Initialize();

                if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
                {
                    await App.Current.MainPage.DisplayAlert("No Camera", ":( No camera available.", "Ok");
                    return;
                }

                var file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    Directory = "Sample",
                    Name = "test.jpg",
                    CompressionQuality = 100,
                    CustomPhotoSize = 100,
                    AllowCropping = true
                });

                if (file == null)
                    return;

                await App.Current.MainPage.DisplayAlert("File Location", file.Path, "Ok");

                // The factory runs when the image is loaded, not here: it copies a fresh stream of
                // the file into data, stores that as Base64 in FIDoc, and hands the first stream
                // to the image.
                FIImage = ImageSource.FromStream(() =>
                {
                    var stream = file.GetStream();

                    data.SetLength(0);
                    file.GetStream().CopyTo(data);
                    file.Dispose();
                    var bytes = data.ToArray();
                    FIDoc = Convert.ToBase64String(bytes);

                    return stream;
                });
            }
            catch (Exception)
            {

            }
        }
        #region Methods

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        /// <summary>
        /// Runs each time this page becomes visible, including on return from FIDocuments.
        /// FIDocumentsViewModel.Save sends exactly one ListOfImages parameter, so 3 images give
        /// NoOfDocs "No.Of Docs:3". Any other parameter set, such as the first arrival with the
        /// task data, clears the list.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.Count == 1 && parameters.ContainsKey("ListOfImages"))
            {
                fidocs = parameters["ListOfImages"] as List<PDFImages>;
                NoOfDocs = "No.Of Docs:" + fidocs.Count();
            }
            else
            {
                fidocs = new List<PDFImages>();
                NoOfDocs = "";
            }
        }

        /// <summary>
        /// Reads the task data only when all six checked keys are present, and also reads
        /// FIAuditId. FIid is parsed from its string form, while the other numbers must already be
        /// boxed ints and IsFI a bool, or the casts throw. Subscribers are then sent the Hi
        /// message.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                if (parameters.ContainsKey("FIid") && parameters.ContainsKey("EnquiryQuestions") && parameters.ContainsKey("QuestionSetId") && parameters.ContainsKey("TaskDataId") && parameters.ContainsKey("TaskTypeID") && parameters.ContainsKey("IsFI"))
                {

                    ID = int.Parse(parameters["FIid"].ToString());
                    lstQuestions = parameters["EnquiryQuestions"] as List<List<Question>>;
                    QuestionSetId = (int)parameters["QuestionSetId"];
                    TaskDataId = (int)parameters["TaskDataId"];
                    fiAuditId = (int)parameters["FIAuditId"];
                    TaskTypeID = (int)parameters["TaskTypeID"];
                    IsFI = (bool)parameters["IsFI"];
                    MessagingCenter.Send(this, "Hi");

                }

            }
        }

        /// <summary>
        /// Passes the current fidocs under ListOfImages, the key that
        /// FIDocumentsViewModel.OnNavigatingTo stores into lstDocs.
        /// </summary>
        private async void Documents()
        {
            NavigationParameters nav = new NavigationParameters();
            nav.Add("ListOfImages", fidocs);
            await _navigationService.NavigateAsync("FIDocuments", nav);
        }
        #endregion
    }
}
