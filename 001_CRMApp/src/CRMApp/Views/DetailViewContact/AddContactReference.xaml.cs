/*
 * Page that, whenever it leaves the screen, sets the exit flag on its AddContactReferenceViewModel
 * binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CRMApp.ViewModels;
namespace CRMApp.Views.DetailViewContact
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddContactReference : ContentPage
    {
        AddContactReferenceViewModel addContactReferenceViewModel;
        public AddContactReference()
        {
            addContactReferenceViewModel= this.BindingContext as AddContactReferenceViewModel;
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            // Reads BindingContext again so the flag goes on whichever view model the page holds
            // when it disappears; a context of another type casts to null.
            addContactReferenceViewModel = this.BindingContext as AddContactReferenceViewModel;
            addContactReferenceViewModel.exit = true;
            base.OnDisappearing();
        }
    }
}
