/*
 * Xamarin.Forms page code-behind whose constructor only loads its compiled XAML layout.
 */
namespace CRMApp.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeadStatusPage: ContentPage
    {
        public LeadStatusPage()
        {
            // Builds the controls declared in XAML.
            InitializeComponent();
        }
    }
}
