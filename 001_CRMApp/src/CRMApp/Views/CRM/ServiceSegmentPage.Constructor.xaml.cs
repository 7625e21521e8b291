/*
 * Page constructor: loads the XAML, then sets item templates on three bindable layouts.
 */
using Xamarin.Forms;

namespace CRMApp.Views
{
    public partial class ServiceSegmentPage : ContentPage
    {
        public ServiceSegmentPage()
        {
            // Must run first: stkInventory, stkIncomeEstimation and stkLoanTypes are null until it
            // does.
            InitializeComponent();
            BindableLayout.SetItemTemplate(stkInventory, CreateServiceSegmentTemplate());
            BindableLayout.SetItemTemplate(stkIncomeEstimation, new DataTemplate(LoadDataTemplate));
            BindableLayout.SetItemTemplate(stkLoanTypes, CreateLoanTypeItemTemplate());
        }
    }
}
