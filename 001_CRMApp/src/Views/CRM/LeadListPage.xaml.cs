/*
 * Code-behind for a Xamarin.Forms lead list page that takes its view model from the XAML binding
 * context. It drops the filter toolbar item on a "Remove" message, loads more leads when the last
 * one scrolls into view, and switches between the search and list controls.
 */
using System;
using CRMApp.ViewModels.CRM;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CRMApp.CustomControls;

namespace CRMApp.Views.CRM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeadListPage : ContentPage
    {
        public static LeadListPageViewModel viewModel;
        public static int lastIndex = 0;

        public LeadListPage()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which sets BindingContext from XAML.
            viewModel = BindingContext as LeadListPageViewModel;

            MessagingCenter.Subscribe<LeadListPageViewModel>(this, "Remove", (s) => {
                // Unsubscribing on the first message means later "Remove" messages are ignored.
                MessagingCenter.Unsubscribe<LeadListPageViewModel>(this, "Remove");
                if (viewModel.Title == "Lead Repairs")
                {
                    ToolbarItems.Remove(filter);
                }
            });
            listLeads.ItemAppearing += async (s, e) =>
            {
                // With 24 leads or fewer nothing more loads; with 25, the 25th appearing calls
                // DetailsCall.
                if (viewModel.Leads.Count <= 24)
                {
                    return;
                }
                if (e.Item == viewModel.Leads[viewModel.Leads.Count - 1])
                {
                    await viewModel.DetailsCall();
                }
            };

        }


        private void filter_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The icon file name serves as the toggle state, so each click swaps the icon and
                // flips which control is visible.
                if ((sender as ToolbarItem).Icon.File == "nofilter.png")
                {
                    (sender as ToolbarItem).Icon = "filter.png";
                    strSearch.IsVisible = false;
                    GetLeads.IsVisible = true;
                }
                else
                {
                    (sender as ToolbarItem).Icon = "nofilter.png";
                    strSearch.IsVisible = true;
                    GetLeads.IsVisible = false;

                }
            }
            catch (Exception) { }
        }

    }
}
