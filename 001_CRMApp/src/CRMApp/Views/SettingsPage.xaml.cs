/*
 * Page that loads its XAML layout and adds no code behavior.
 */
using Xamarin.Forms;

namespace CRMApp.Views
{
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            InitializeComponent();
        }
    }
}
