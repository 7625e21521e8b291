/*
 * Code-behind for a Xamarin.Forms page whose only logic is building its XAML-declared content.
 */
using Xamarin.Forms;
using Prism.Navigation;
using CRMApp.CustomControls;
using Prism.Mvvm;
using CRMApp.ViewComponents;

namespace CRMApp.Views.DetailViewContact
{
    public partial class ContactReferences : ContentPage
    {
        public ContactReferences()
        {
            // Loads the page's XAML markup; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
