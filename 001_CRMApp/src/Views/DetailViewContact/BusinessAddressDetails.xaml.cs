/*
 * Code-behind for a Xamarin.Forms page whose content comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.DetailViewContact
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusinessAddressDetails : ContentPage
    {
        public BusinessAddressDetails()
        {
            // Builds the controls declared in the paired XAML file; without this call the page
            // stays empty.
            InitializeComponent();
        }
    }
}
