/*
 * Holds the state behind a document-upload page: a bindable title and loading flag, plus a
 * document id and a PDD flag read from navigation parameters. Prism calls OnNavigatingTo before
 * the page is shown, which fills those two fields; the other two navigation hooks do nothing.
 */
using Prism.Mvvm;
using Prism.Navigation;

namespace CRMApp.ViewModels
{
    public class MultipleDocsUploadPageViewModel : BindableBase , INavigationAware
    {
       /// <summary>
       /// Stays -1 when the parameters carry no "DocumentsID" key.
       /// </summary>
       public int documentId = -1;
        public bool IsPDD;
        #region Properties

        public INavigationService _navigationService { get; set; }

        private string _title;

        public string Title
        {
            get { return _title; }
            // SetProperty raises PropertyChanged only when the new value differs from the stored
            // one.
            set { SetProperty(ref _title, value); }
        }

        #region IsLoading
        private bool _isLoading;

        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        #endregion

        #endregion
        #region Constructor
        public MultipleDocsUploadPageViewModel(INavigationService navigationService)
        {

            _navigationService = navigationService;

            Title = "UploadDocs";
        }

        #endregion
      
        #region Implementation
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(INavigationParameters parameters)
        {

            if (parameters.Count > 0)
            {
                if (parameters.ContainsKey("DocumentsID"))
                {
                    // Unboxing cast: the parameter must hold an int, or this throws
                    // InvalidCastException.
                    documentId = (int)parameters["DocumentsID"];
                }
                if (parameters.ContainsKey("IsPdd"))
                {
                    IsPDD =(bool) parameters["IsPdd"];
                }


            }
        }

        #endregion


    }
}
