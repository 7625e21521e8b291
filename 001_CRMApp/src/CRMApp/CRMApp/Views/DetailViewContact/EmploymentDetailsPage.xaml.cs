/*
 * Xamarin.Forms page that keeps its binding context in a view model field, then builds its XAML
 * layout.
 */
using CRMApp.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.DetailViewContact
{
    public partial class EmploymentDetailsPage : ContentPage
    {
        EmploymentDetailsPageViewModel employmentDetailsPageViewModel;
        public EmploymentDetailsPage()
        {
            // The as cast yields null when the context isn't this view model type.
            employmentDetailsPageViewModel = BindingContext as EmploymentDetailsPageViewModel;
            InitializeComponent();
        }
    }
}
