/*
 * Page code-behind that keeps a reference to its AddBusinessAddressViewModel binding context and
 * sets that view model's leave flag whenever the page disappears.
 */
using CRMApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.DetailViewContact
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddBusinessAddress : ContentPage
    {
        AddBusinessAddressViewModel addBusinessAddressViewModel;
        public AddBusinessAddress()
        {
            InitializeComponent();
            addBusinessAddressViewModel = BindingContext as AddBusinessAddressViewModel;
        }
        protected override void OnDisappearing()
        {
            // Reading BindingContext again picks up a view model assigned after the constructor
            // ran, when the earlier cast could have stored null.
            addBusinessAddressViewModel = BindingContext as AddBusinessAddressViewModel;
            addBusinessAddressViewModel.leave = true;
            base.OnDisappearing();
        }
    }
}
