/*
 * Offers three FI task choices, each of which opens TaskTodoListPage. Each choice passes a
 * "Finance" parameter naming the workflow entity type, which is Lead, Finance or
 * CreditAssessmentMemo, and passes "IsFromFI" as true. All three load methods follow one pattern:
 * do nothing if IsLoading is set, otherwise set it, navigate, and clear it once the navigation
 * finishes.
 */
using Prism.Mvvm;
using Prism.Navigation;
using CRMApp.UtilityComponents;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class TaskTypeSelectionPageViewModel : BindableBase, INavigationAware,
         INavigatedAware, INavigatingAware
    {
        INavigationService _navigationService;

        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        private string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public Command TapLogoutCommand { get; set; }

        public Command LeadFICommand { get; set; }
        public Command FinanceFICommand { get; set; }

        public Command CAMFICommand { get; set; }

        public TaskTypeSelectionPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;

            // The header text is fixed and does not change with the chosen task type.
            Title = "FI Task";

            LeadFICommand = new Command(LoadLeadFI);
            FinanceFICommand = new Command(LoadFinanceFI);
            CAMFICommand = new Command(LoadCAMFI);
        }

        async void LoadLeadFI()
        {
            // While a navigation is still being awaited, repeated taps are ignored, so the list
            // page is not pushed twice.
            if (!IsLoading)
            {
                IsLoading = true;
                NavigationParameters parameters = new NavigationParameters();
                // All three commands use the key "Finance"; only the entity type value differs
                // between them.
                parameters.Add("Finance", WorkflowDataEntityTypes.Lead);
                parameters.Add("IsFromFI", true);
                await _navigationService.NavigateAsync(nameof(Views.CRM.TaskTodoListPage), parameters);
                // Cleared only after the awaited NavigateAsync returns, so the buttons respond
                // again once the navigation has finished.
                IsLoading = false;
            }

        }

        async void LoadFinanceFI()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("Finance", WorkflowDataEntityTypes.Finance);
                parameters.Add("IsFromFI", true);
                await _navigationService.NavigateAsync(nameof(Views.CRM.TaskTodoListPage), parameters);
                IsLoading = false;
            }
        }
        async void LoadCAMFI()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                NavigationParameters parameters = new NavigationParameters();
                // The credit assessment memo choice also uses the "Finance" key.
                parameters.Add("Finance", WorkflowDataEntityTypes.CreditAssessmentMemo);
                parameters.Add("IsFromFI", true);
                await _navigationService.NavigateAsync(nameof(Views.CRM.TaskTodoListPage), parameters);
                IsLoading = false;
            }
        }


        /// <summary>
        /// The navigation callbacks are empty; this page neither reads nor passes state through
        /// them.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {

        }

        public void OnNavigatingTo(INavigationParameters parameters)
        {

        }
    }
}
