/*
 * Defines a Xamarin.Forms page whose constructor only loads its XAML-declared layout, plus a plain
 * holder pairing display text with a value string.
 */
using CRMApp.Resources;
using CRMApp.ViewModels;
using CRMApp.ViewModels.Category;
using CRMApp.ViewModels.DetailViewContact;
using CRMApp.Views.CommonActions;
using CRMApp.Views.Prospect.Common;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.DetailViewContact
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateCustomerDetailsPage : ContentPage
    {
        public CreateCustomerDetailsPage()
        {
            // Builds the controls declared in the page's XAML; without this call the page shows
            // none of them.
            InitializeComponent();
        }
    }


    public class SelectListItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }

   
}
