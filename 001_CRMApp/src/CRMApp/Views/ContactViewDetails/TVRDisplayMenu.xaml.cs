/*
 * Code-behind for a Xamarin.Forms page with compiled XAML; it adds no logic beyond loading that
 * markup.
 */
#nullable disable
using CRMApp.Models;
using CRMApp.ViewModels;
using Prism.Navigation;
using Telerik.XamarinForms.Common.Sorting;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.ContactViewDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TVRDisplayMenu : ContentPage
    {
        public TVRDisplayMenu()
        {
            // Builds the controls declared in this page's XAML.
            InitializeComponent();
        }
    }
}
