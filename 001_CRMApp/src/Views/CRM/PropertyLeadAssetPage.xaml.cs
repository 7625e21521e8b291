/*
 * Code-behind for a page whose content is defined in XAML.
 */
using Xamarin.Forms;

namespace CRMApp.Views.CRM
{
    public partial class PropertyLeadAssetPage : ContentPage
    {
        public PropertyLeadAssetPage()
        {
            InitializeComponent();
        }
    }
}
