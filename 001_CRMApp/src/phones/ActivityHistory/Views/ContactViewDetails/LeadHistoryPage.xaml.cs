/*
 * A Xamarin.Forms page whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.ContactViewDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeadHistoryPage : ContentPage
    {
        public LeadHistoryPage()
        {
            // Builds the XAML-declared controls; they are unavailable before this call.
            InitializeComponent();
        }
}
}
