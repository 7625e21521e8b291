/*
 * Page that only loads its XAML layout in the constructor.
 */
using Xamarin.Forms;

namespace CRMApp.Views.CRM
{
    public partial class CollateralViewPage : ContentPage
    {
        public CollateralViewPage()
        {
            InitializeComponent();
        }
    }
}
