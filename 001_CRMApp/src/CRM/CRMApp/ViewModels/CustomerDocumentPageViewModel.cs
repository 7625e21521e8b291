/*
 * Lists a contact's uploaded documents and opens a tapped one in an external viewer. The document
 * list comes in through OnNavigatingTo under the "ContactViewData" key. When a document is tapped,
 * GetDocURL asks the server for its URL, stores the URL and name, and launches it. IsLoading
 * blocks overlapping taps, and CloseImage hides the image overlay and sends a zoom-reset message.
 */
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using Newtonsoft.Json;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace CRMApp.ViewModels
{
    public class CustomerDocumentPageViewModel : Prism.Mvvm.BindableBase, INavigationAware
    {
        #region Veriables
        private INavigationService _navigationService;
        public ICommand CancelSelected { get; set; }
        private bool _isImageVisible;
        private ImageSource _image;
        private List<LstCustomerDocument> _CustomerDocuments = new List<LstCustomerDocument>();
        private string _title = "Customer Documents";
        private bool _isLoading;
        /// <summary>
        /// Holds the URL from the last successful fetch, and is reset to empty when a fetch fails
        /// with an exception.
        /// </summary>
        public string ImageURL = string.Empty;
        private string _docName = string.Empty;
        #endregion

        #region Getters And Setters
        public List<LstCustomerDocument> CustomerDocuments { get { return _CustomerDocuments; } set { SetProperty(ref _CustomerDocuments, value); } }
        public string Title { get { return _title; } set { SetProperty(ref _title, value); } }
        public bool IsImageVisible { get { return _isImageVisible; } set { SetProperty(ref _isImageVisible, value); } }
        public ImageSource ImageDoc { get { return _image; } set { SetProperty(ref _image, value); } }
        public bool IsLoading { get { return _isLoading; } set { SetProperty(ref _isLoading, value); } }
        public string DocName { get { return _docName; } set { SetProperty(ref _docName, value); } }
        public ICommand DocumentTappedCommand { get; set; }
        public ICommand TapLogoutCommand { get; set; }
        #endregion
        public CustomerDocumentPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Customer Documents";
            TapLogoutCommand = new Command(LogOut);
            CancelSelected = new Command(CloseImage);
            DocumentTappedCommand = new Command<LstCustomerDocument>(GetDocURL);
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            
        }

        /// <summary>
        /// The response is a JSON-encoded string that gets deserialized into the URL. A null
        /// response skips both the launch and the alert, and the method just clears IsLoading.
        /// </summary>
        private async void GetDocURL(LstCustomerDocument obj)
        {
            try
            {
                if (!IsLoading)
                {
                    IsLoading = true;
                    var response = await CRMCalls.GetCustDocURL(obj.UploadDocumentId);
                    if (response != null)
                    {
                        ImageURL = JsonConvert.DeserializeObject<string>(response);
                        if (!string.IsNullOrEmpty(ImageURL))
                        {
                            DocName = obj.DocumentName;
                            await Launcher.OpenAsync(ImageURL);
                            // Keeps IsLoading set for one more second after the launch, which
                            // delays further taps.
                            await Task.Delay(1000);
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("", "Unable to show the Document", "Ok");
                        }
                    }
                    IsLoading = false;
                }
            }
            catch (Exception)
            {
                // Clears the name and URL so that no stale document stays shown.
                DocName = string.Empty;
                ImageURL = string.Empty;
                await Application.Current.MainPage.DisplayAlert("", "Unable to show the Document", "Ok");
            }
            // Runs on both the success and exception paths, so IsLoading is always cleared by the
            // time the method ends.
            IsLoading = false;
        }

        /// <summary>
        /// Passing this view model as the sender lets subscribers to "resetzoom" filter by source.
        /// </summary>
        private void CloseImage(object obj)
        {
            IsImageVisible = false;
            MessagingCenter.Send(this, "resetzoom");
        }

        public void OnNavigatingTo(INavigationParameters parameters)
        {
            // Any parameter at all triggers the read. An "as" cast sets the list to null if the
            // value is not a List<LstCustomerDocument>.
            if (parameters.Count > 0)
            {
                CustomerDocuments = parameters["ContactViewData"] as List<LstCustomerDocument>;
            }
        }
        /// <summary>
        /// After confirmation, the absolute URI resets the navigation stack to the login page.
        /// </summary>
        private async void LogOut()
        {
            bool isMsg = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
            if (isMsg)
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }
    }
}
