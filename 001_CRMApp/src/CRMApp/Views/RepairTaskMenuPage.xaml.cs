/*
 * Code-behind for a Xamarin.Forms page whose content is defined in XAML.
 */
using Xamarin.Forms;

namespace CRMApp.Views
{
    public partial class RepairTaskMenuPage : ContentPage
    {
        public RepairTaskMenuPage()
        {
            // Builds the XAML-declared controls; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
