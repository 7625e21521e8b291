/*
 * A Xamarin.Forms page whose layout is defined entirely in its XAML, which is compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.ContactViewDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TVRDisplayPage : ContentPage
    {
        public TVRDisplayPage()
        {
            // Builds the page's elements from the XAML, so they exist only after this call.
            InitializeComponent();
        }
    }
}
