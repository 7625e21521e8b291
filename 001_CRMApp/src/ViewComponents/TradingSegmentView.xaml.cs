/*
 * Code-behind for a Xamarin.Forms content view whose layout is defined in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.ViewComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TradingSegmentView : ContentView
    {
        public TradingSegmentView()
        {
            // Builds the XAML-declared content; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
