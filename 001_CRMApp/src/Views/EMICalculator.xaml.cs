/*
 * Xamarin.Forms page whose constructor only loads its compiled XAML layout.
 */
using CRMApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EMICalculator : ContentPage
    {
        public EMICalculator()
        {
            // Without this call, the page shows none of its XAML-declared controls.
            InitializeComponent();
        }
    }
}
