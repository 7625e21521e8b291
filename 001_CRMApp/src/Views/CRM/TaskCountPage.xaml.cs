/*
 * Xamarin.Forms page whose content is built from its XAML markup.
 */
using Xamarin.Forms;

namespace CRMApp.Views.CRM {
    public partial class TaskCountPage : ContentPage {
        public TaskCountPage () {
            // Builds the XAML-declared controls; without this call the page stays empty.
            InitializeComponent ();
        }
    }
}
