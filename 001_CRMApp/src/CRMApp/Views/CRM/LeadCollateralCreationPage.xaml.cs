/*
 * Code-behind for a XAML content page whose constructor only builds the layout declared in its
 * markup.
 */
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CRMApp.CustomControls;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism;
using CRMApp.Models;
using Telerik.XamarinForms.DataGrid;
using Prism.Navigation;
using Telerik.XamarinForms.Input;
using CRMApp.Views.CRM;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace CRMApp.Views.CRM
{
    public partial class LeadCollateralCreationPage : ContentPage
    {
        public LeadCollateralCreationPage()
        {
            // This builds the controls declared in the paired XAML file, so any element named
            // there can only be used after this call.
            InitializeComponent();
        }
    }
}
