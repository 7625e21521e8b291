/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CRMAddNotePage : ContentPage
    {
        public CRMAddNotePage()
        {
            // Builds the XAML-declared controls, which are unavailable until this runs.
            InitializeComponent();
        }
    }
}
