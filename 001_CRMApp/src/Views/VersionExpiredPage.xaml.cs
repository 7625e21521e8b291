/*
 * Defines a Xamarin.Forms content page whose constructor only loads the layout declared in its
 * XAML.
 */
using Xamarin.Forms;

namespace CRMApp.Views
{
    public partial class VersionExpiredPage : ContentPage
    {
        public VersionExpiredPage()
        {
            InitializeComponent();
        }
    }
}
