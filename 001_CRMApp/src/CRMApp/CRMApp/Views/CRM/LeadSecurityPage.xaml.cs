/*
 * Defines a Xamarin.Forms page whose content comes entirely from its compiled XAML markup.
 */
using CRMApp.CustomControls;
using CRMApp.ViewComponents;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.CRM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeadSecurityPage : ContentPage
    {
        public LeadSecurityPage()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
