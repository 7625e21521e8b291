/*
 * Code-behind for the contacts page: it loads the XAML, keeps the page's binding context as its
 * view model, and clears that model's isleft flag each time the page appears.
 */
using CRMApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views
{
    [XamlFilePath("Views\\ContactsMainPage.xaml")]
    public partial class ContactsMainPage : ContentPage
    {
        private ContactsMainPageViewModel _contactsMainPageViewModel;
        public ContactsMainPage()
        {
            InitializeComponent();
            // The binding context must be a ContactsMainPageViewModel, or the field is null and
            // OnAppearing throws.
            _contactsMainPageViewModel = this.BindingContext as ContactsMainPageViewModel;
        }

        protected override void OnAppearing()
        {
            _contactsMainPageViewModel.isleft = false;
            base.OnAppearing();
        }
    }
}
