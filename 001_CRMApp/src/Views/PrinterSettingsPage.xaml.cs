/*
 * Code-behind for a XAML page that loads its layout and hides the navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrinterSettingsPage : ContentPage
    {
        public PrinterSettingsPage()
        {
            InitializeComponent();
            // Has effect only when this page is hosted in a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
