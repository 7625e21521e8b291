/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in XAML.
 */
namespace CRMApp.Views.DetailViewContact
{
    public partial class ContactDetailsPage : Xamarin.Forms.ContentPage {
        public ContactDetailsPage() {
            // Builds the XAML-declared controls; they are null before this call.
            InitializeComponent();
        }
    }
}
