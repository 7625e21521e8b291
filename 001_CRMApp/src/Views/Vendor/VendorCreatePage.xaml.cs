/*
 * Code-behind for a Xamarin.Forms page that builds its XAML controls in the constructor and
 * handles Telerik autocomplete events: a picked suggestion's data item is read, text changes check
 * the current text, and leaving the page detaches the text handler.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Input.AutoComplete;
using static Telerik.XamarinForms.Input.RadAutoCompleteView;

namespace CRMApp.Views.Vendor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorCreatePage : ContentPage
    {
        public VendorCreatePage()
        {
            InitializeComponent();
        }
        private void BankSelected(object sender, SuggestionItemSelectedEventArgs e)
        {
            object item = e.DataItem;
            
        }
        private void RadAutoCompleteView_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty or null text skips the length lookup.
            if (!String.IsNullOrEmpty((sender as RadAutoCompleteView).Text))
            {
                int length = (sender as RadAutoCompleteView).Text.Length;

               
            }
        }

        protected override void OnDisappearing()
        {
            // Unhooking before the base call stops strAutoComplete from calling this page's
            // handler after the page leaves the screen.
            strAutoComplete.TextChanged -= RadAutoCompleteView_TextChanged;
            base.OnDisappearing();

        }
    }
}
