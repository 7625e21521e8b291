/*
 * Hosts the OTP task page; the hardware back button steps from the verify view back to the
 * complete view and leaves the page only when the verify view is hidden.
 */
using CRMApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPCompleteTaskPage : ContentPage
    {
        OTPCompleteTaskPageViewModel vm;

        public OTPCompleteTaskPage()
        {
            InitializeComponent();
            vm = this.BindingContext as OTPCompleteTaskPageViewModel;

        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();

            if (vm.OTPVerifyTaskvisible)
            {
                vm.OTPVerifyTaskvisible = false;
                vm.OTPCompleteTaskVisible = true;
                vm.BindData();
                // Returning true marks the press as handled, so the page stays open; false lets
                // the default back navigation go ahead.
                return true;
            }
            else
                return false;
        }
    }
}
