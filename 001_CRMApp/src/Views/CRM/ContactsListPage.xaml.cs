/*
 * Toggles the page between a search form and a contacts list, and loads more contacts as the list
 * scrolls. A "Yes" message from the view model reveals the list or alerts when it is empty, the
 * back button restores the search form, and showing the last loaded item requests more through
 * DetailsCall.
 */
using System;
using CRMApp.ViewModels.CRM;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.CRM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactsListPage : ContentPage
    {
        public static ContactsListPageViewModel viewModel;

        public ContactsListPage()
        {
            InitializeComponent();
            viewModel = BindingContext as ContactsListPageViewModel;
            MessagingCenter.Subscribe<ContactsListPageViewModel>(this, "Yes",
                async (s) =>
                {
                    // A null source skips the alert and still shows the list.
                    if (viewModel.contactsSource != null && viewModel.contactsSource.Count == 0)
                    {
                        Application.Current.MainPage.DisplayAlert("", "No data available", "Ok");
                    }
                    else
                    {
                        searchfields.IsEnabled = false;
                        searchfields.IsVisible = false;
                        ContactListlayout.IsVisible = true;
                    }
                });


            listContacts.ItemAppearing += async (s, e) =>
            {
                // With 24 or fewer items loaded, scrolling never requests more.
                if (viewModel.contactsSource.Count <= 24)
                    return;

                if (e.Item == viewModel.contactsSource[viewModel.contactsSource.Count - 1])
                {
                    await viewModel.DetailsCall();
                }
            };
        }

        protected override bool OnBackButtonPressed()
        {
            if (!searchfields.IsVisible)
            {
                ContactListlayout.IsVisible = false;
                searchfields.IsEnabled = true;
                searchfields.IsVisible = true;
                // Returning true consumes the back press; false lets normal navigation run.
                return true;
            }
            else
                return false;
        }


    }
}
