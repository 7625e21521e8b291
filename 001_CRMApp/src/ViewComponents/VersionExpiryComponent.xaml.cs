/*
 * Code-behind for a StackLayout whose child views are declared in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.ViewComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VersionExpiryComponent : StackLayout
    {
        public VersionExpiryComponent()
        {
            // Adds the XAML-declared children; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
