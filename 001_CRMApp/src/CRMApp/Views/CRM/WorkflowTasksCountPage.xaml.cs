/*
 * Code-behind for a XAML page whose constructor only loads its markup, adding no logic.
 */
using Plugin.Connectivity;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.CRM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkflowTasksCountPage : ContentPage
    {
        public WorkflowTasksCountPage()
        {
            // Without this call the page's XAML-declared controls are never created.
            InitializeComponent();
        }
    }
}
