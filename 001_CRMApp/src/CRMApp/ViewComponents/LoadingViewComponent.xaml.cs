/*
 * StackLayout whose content comes from its compiled XAML, loaded by InitializeComponent in the
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.ViewComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingViewComponent : StackLayout
    {
        public LoadingViewComponent()
        {
            InitializeComponent();
        }
    }
}
