/*
 * A Xamarin.Forms page whose layout is declared in XAML and compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.CRM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskTypeSelectionPage : ContentPage
    {
        public TaskTypeSelectionPage()
        {
            // Builds the controls declared in XAML, so named elements are available only after
            // this call.
            InitializeComponent();
        }
    }
}
