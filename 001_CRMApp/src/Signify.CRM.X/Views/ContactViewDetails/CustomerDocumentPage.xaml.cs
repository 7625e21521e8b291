/*
 * Code-behind for a Xamarin.Forms page that responds to MessagingCenter messages from its view
 * model. On the first "image" message it tries to fetch the view model's ImageURL and, if the
 * fetch succeeds, sets IsImageVisible on that view model. A "resetzoom" message calls ResetZoom.
 */
using Prism.Mvvm;
using System;
using CRMApp.CustomControls;
using CRMApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CRMApp.ViewComponents;

namespace CRMApp.Views.ContactViewDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerDocumentPage : ContentPage
    {
        CustomerDocumentPageViewModel customerDocumentPageViewModel;
        public CustomerDocumentPage()
        {
            InitializeComponent();
            // The view model comes from the BindingContext set up by InitializeComponent. The cast
            // gives null if it is of another type.
            customerDocumentPageViewModel = BindingContext as CustomerDocumentPageViewModel;

            MessagingCenter.Subscribe<CustomerDocumentPageViewModel>(this, "image", (s) =>
            {
                // The handler unsubscribes before acting, so only the first "image" message starts
                // a fetch.
                MessagingCenter.Unsubscribe<CustomerDocumentPageViewModel>(this, "image");
                ShowImage();
            });

            MessagingCenter.Subscribe<CustomerDocumentPageViewModel>(this, "resetzoom", (s) =>
            {
                ResetZoom();
            });
        }

        private async void ShowImage()
        {
            try
            {
                System.Net.WebClient wc = new System.Net.WebClient();
                // The downloaded bytes are not kept. The visibility flag is set only if this call
                // does not throw.
                wc.DownloadData(customerDocumentPageViewModel.ImageURL);
                this.customerDocumentPageViewModel.IsImageVisible = true;
            }
            catch (Exception e)
            {

            }
        }

        private async void ResetZoom()
        {
            try
            {
            }
            catch (Exception e)
            {

            }
        }
    }
}
