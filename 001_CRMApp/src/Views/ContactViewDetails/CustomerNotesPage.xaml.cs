/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using CRMApp.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.ContactViewDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerNotesPage : ContentPage
    {

        public CustomerNotesPage()
        {
            // Builds the XAML-defined controls; named elements stay null until this runs.
            InitializeComponent();

        }
    }
}
