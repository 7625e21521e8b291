/*
 * Page whose whole content is defined in its XAML.
 */
using Xamarin.Forms;

namespace CRMApp.Views
{
    public partial class CameraPOC : ContentPage
    {
        public CameraPOC()
        {
            InitializeComponent();
        }
    }
}
