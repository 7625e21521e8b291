/*
 * Code-behind for a bank-update approval page that links a Telerik autocomplete box to its view
 * model. Picking a suggestion copies the bank's ids, IFSC code and branch into the view model,
 * while typing clears those fields and, from four characters on, asks the view model for matching
 * banks. The bankDetails field records whether the current text came from a chosen suggestion. Two
 * MessagingCenter subscriptions let the view model push its search text into the box and trim the
 * navigation stack.
 */
using CRMApp.Models.CRM;
using CRMApp.ViewComponents;
using CRMApp.ViewModels;
using Prism.Mvvm;
using System;
using Xamarin.Forms;

namespace CRMApp.Views
{
    public partial class BankUpdateApproval : ContentPage
    {
        BankUpdateApprovalViewModel bankUpdateApprovalViewModel;
        BankDetails bankDetails;
        public BankUpdateApproval()
        {
            InitializeComponent();

            bankUpdateApprovalViewModel = BindingContext as BankUpdateApprovalViewModel;
            MessagingCenter.Subscribe<BankUpdateApprovalViewModel>(this, "Bank", (s) =>
            {
                // Unsubscribing first means each message is handled at most once per page
                // instance.
                MessagingCenter.Unsubscribe<BankUpdateApprovalViewModel>(this, "Bank");
                strAutoComplete.Text = bankUpdateApprovalViewModel.BankSearch;
            });
            MessagingCenter.Subscribe<BankUpdateApprovalViewModel>(this, "RemovePage", async (s) =>
            {
                MessagingCenter.Unsubscribe<BankUpdateApprovalViewModel>(this, "RemovePage");
                // Each pass removes the page second from the top: with a stack of [A,B,C,D], C and
                // then B go, leaving [A,D] before navigating back.
                for (int i = 0; i < 2; i++)
                {
                    Page page = Navigation.NavigationStack[Navigation.NavigationStack.Count - 2];
                    Navigation.RemovePage(page);
                }
                await bankUpdateApprovalViewModel._navigationService.GoBackAsync();
            });

        }

        private void BankSelected(object sender, Telerik.XamarinForms.Input.AutoComplete.SuggestionItemSelectedEventArgs e)
        {
            // A non-null value tells the text handler that the next text change came from this
            // selection.
            bankDetails = e.DataItem as BankDetails;
            bankUpdateApprovalViewModel.BankId = bankDetails.BankId;
            bankUpdateApprovalViewModel.BankDetailId = bankDetails.BankDetailId;
            bankUpdateApprovalViewModel.IFSCCode = bankDetails.IFSCCode;
            bankUpdateApprovalViewModel.BranchName = bankDetails.BranchName;
        }

        private async void RadAutoCompleteView_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Empty text forgets the selection. Non-empty text while a selection is held
                // returns early, so typing after a pick is ignored until the box is cleared.
                if (string.IsNullOrEmpty((sender as Telerik.XamarinForms.Input.RadAutoCompleteView).Text))
                {
                    bankDetails = null;
                }
                else
                {
                    if (bankDetails != null)
                        return;
                }

                bankUpdateApprovalViewModel.IFSCCode = "";
                bankUpdateApprovalViewModel.BranchName = "";
                bankUpdateApprovalViewModel.AccountName = "";
                bankUpdateApprovalViewModel.AccountNo = "";
                bankUpdateApprovalViewModel.AcntTypeIndex = -1;
                bankUpdateApprovalViewModel.BankDetailId = null;
                bankUpdateApprovalViewModel.BankSearch = "";
                bankUpdateApprovalViewModel = BindingContext as BankUpdateApprovalViewModel;
                // The lookup runs only at four or more characters: "abc" clears the fields without
                // fetching, while "abcd" fetches.
                if (!string.IsNullOrEmpty((sender as Telerik.XamarinForms.Input.RadAutoCompleteView).Text) && (sender as Telerik.XamarinForms.Input.RadAutoCompleteView).Text.Length >= 4)
                {

                    await bankUpdateApprovalViewModel.GetBankLists((sender as Telerik.XamarinForms.Input.RadAutoCompleteView).Text);
                }
                bankUpdateApprovalViewModel.BankSearch = e.NewTextValue == null ? "" : e.NewTextValue;
                // If the lookup found no banks, the alert is shown and everything is reset.
                // Setting Text to "" re-enters this handler with empty text.
                if (!string.IsNullOrEmpty((sender as Telerik.XamarinForms.Input.RadAutoCompleteView).Text) && (sender as Telerik.XamarinForms.Input.RadAutoCompleteView).Text.Length >= 4 && bankUpdateApprovalViewModel.ListofBanks.Count == 0)
                {

                    await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("", "No Records found for this bank", "Ok");
                    (sender as Telerik.XamarinForms.Input.RadAutoCompleteView).Text = "";
                    bankUpdateApprovalViewModel.BankSearch = "";
                    bankUpdateApprovalViewModel.AcntTypeIndex = -1;
                    bankUpdateApprovalViewModel.AccountNo = "";
                    bankUpdateApprovalViewModel.AccountName = "";
                    bankUpdateApprovalViewModel.IFSCCode = "";
                    bankUpdateApprovalViewModel.BranchName = "";
                    bankUpdateApprovalViewModel.BankDetailId = null;
                }
            }
            catch (Exception)
            {
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Removing before adding keeps a single subscription when the page appears more than
            // once.
            strAutoComplete.TextChanged -= RadAutoCompleteView_TextChanged;
            strAutoComplete.TextChanged += RadAutoCompleteView_TextChanged;
        }
        protected override void OnDisappearing()
        {
            strAutoComplete.TextChanged -= RadAutoCompleteView_TextChanged;
            base.OnDisappearing();
        }
    }
}
