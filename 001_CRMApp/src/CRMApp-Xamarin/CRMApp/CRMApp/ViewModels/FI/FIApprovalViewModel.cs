/*
 * Prism view model that exposes a question-set answer, a title, a check label and a loading flag
 * as bindable properties, each raising change notification through SetProperty. Only
 * OnNavigatingTo does work: it fills these values from the incoming navigation parameters and then
 * broadcasts a MessagingCenter message. The injected navigation service is only stored, and the
 * other two navigation callbacks are empty.
 */
using CRMApp.Models.FI;
using Prism.Navigation;

namespace CRMApp.ViewModels.FI
{
    public class FIApprovalViewModel : Prism.Mvvm.BindableBase, INavigationAware
    {
        public INavigationService _navigationService;
        public FIApprovalViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }
        private QuestionSetAnswer _QuestionSetAnswer;
        public QuestionSetAnswer QuestionSetAnswer
        {
            get { return _QuestionSetAnswer; }
            set { SetProperty(ref _QuestionSetAnswer, value); }
        }
        private string _Title;
        public string Title
        {
            get { return _Title; }
            set { SetProperty(ref _Title, value); }
        }
        private string _FIOrTVRLabel;
        public string FIOrTVRLabel
        {
            get { return _FIOrTVRLabel; }
            set { SetProperty(ref _FIOrTVRLabel, value); }
        }
        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(INavigationParameters parameters)
        {
            // With no parameters nothing is set and no message is sent; any non-empty set, even
            // one without either key, still reaches the Send below.
            if (parameters.Count > 0)
            {
                // The as cast leaves QuestionSetAnswer null when the value under this key is not a
                // QuestionSetAnswer.
                if (parameters.ContainsKey("FIQuestionandAnswers"))
                    QuestionSetAnswer = parameters["FIQuestionandAnswers"] as QuestionSetAnswer;
                // The value must be a bool or the unboxing cast throws; true picks the
                // verification wording, false the field investigation wording, and without the key
                // Title and the label keep their previous values.
                if (parameters.ContainsKey("Verification"))
                    if ((bool)parameters["Verification"])
                    {
                        Title = "Verification";
                        FIOrTVRLabel = "Verification Check";
                    }
                    else
                    {
                        Title = "FI Approval";
                        FIOrTVRLabel = "Field Investigation Check";
                    }
                // Sent with this view model as sender after the properties above are set, so
                // subscribers to "Hi" from FIApprovalViewModel see the new values.
                Xamarin.Forms.MessagingCenter.Send<FIApprovalViewModel>(this, "Hi");
            }
        }
    }
}
