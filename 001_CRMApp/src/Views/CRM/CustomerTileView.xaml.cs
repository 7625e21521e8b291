/*
 * Code-behind for a list cell whose layout is defined in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.CRM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerTileView : ViewCell
    {
        public CustomerTileView()
        {
            InitializeComponent();
        }
    }
}
