/*
 * StackLayout view built entirely from compiled XAML through InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.ViewComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileView : StackLayout
    {
        public ProfileView()
        {
            InitializeComponent();
        }
    }
}
