/*
 * Page code-behind that loads its compiled XAML and, when an enquiry row is tapped, passes that
 * row's enquiry to the page's view model.
 */
using CRMApp.Models.FI;
using CRMApp.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnquiryDetailsPage : ContentPage
    {
        public EnquiryDetailsPage()
        {
            InitializeComponent();

        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The tapped Grid carries its enquiry row as its BindingContext, so the view model
            // receives the exact item shown.
            EnquiryList enquiry = (sender as Grid).BindingContext as EnquiryList;
            (BindingContext as EnquiryDetailsPageViewModel).Extend(enquiry);
        }

    }
}
