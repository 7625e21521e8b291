/*
 * Builds a master-detail home page whose detail pane starts on MainPage.
 */
using CRMApp.Models;
using Prism.Navigation;
using Prism.Services;
using Prism.Mvvm;

namespace CRMApp.Views
{
    public partial class HomePage : Xamarin.Forms.MasterDetailPage
    {
        public HomePage()
        {
            InitializeComponent();
            // The NavigationPage wrapper gives the detail pane its own page stack and navigation
            // bar.
            Detail = new Xamarin.Forms.NavigationPage(new MainPage());
        }
    }
}
