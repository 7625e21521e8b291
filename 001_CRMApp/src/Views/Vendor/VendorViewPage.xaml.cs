/*
 * Code-behind page that only loads its XAML-defined layout when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.Vendor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorViewPage : ContentPage
    {
        public VendorViewPage()
        {
            // Builds the controls declared in XAML.
            InitializeComponent();
        }
    }
}
