/*
 * Backs a Xamarin.Forms content page whose constructor only builds the layout declared in its
 * paired XAML.
 */
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CRMApp.Views.Helper;
using CRMApp.CustomElements;
using Telerik.XamarinForms.DataGridInternal;
using CRMApp.Models;
using Telerik.XamarinForms.DataGrid;

namespace CRMApp.Views.CRM
{
    public partial class Manufacturing : ContentPage
    {
        public Manufacturing()
        {
            // Without this call the page shows none of its XAML content.
            InitializeComponent();
        }
    }
}
