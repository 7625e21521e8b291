/*
 * Page code-behind that, when the page leaves the screen, copies the view model's detailed-view
 * flag into the app-wide AppConstants.IsDetailView setting.
 */
using CRMApp.UtilityComponents;
using CRMApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerPreferencePage : ContentPage
    {
        CustomerPreferencePageViewModel customerPreferencePageViewModel;
        public CustomerPreferencePage()
        {
            customerPreferencePageViewModel = BindingContext as CustomerPreferencePageViewModel;
            InitializeComponent();
        }
        protected override void OnDisappearing()
        {
            // Reads BindingContext again so the flag comes from whatever context the page holds
            // when it disappears, not the one seen at construction.
            customerPreferencePageViewModel = BindingContext as CustomerPreferencePageViewModel;
            AppConstants.IsDetailView = customerPreferencePageViewModel.IsDetailedView;
            base.OnDisappearing();
        }
    }
}
