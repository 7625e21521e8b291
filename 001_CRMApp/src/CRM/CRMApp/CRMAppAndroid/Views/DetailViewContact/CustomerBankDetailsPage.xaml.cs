/*
 * Code-behind for a page where the user finds a bank by typing into an autocomplete box. Each text
 * change clears the view model's bank and account fields and disables the account inputs. Once
 * four or more characters are typed, it asks the view model for matching banks, and it shows an
 * alert and resets again if none come back. Picking a suggestion copies its details into the view
 * model and enables the account inputs. The text handler is attached only while the page is
 * showing.
 */
using CRMApp.Models.CRM;
using CRMApp.ViewModels;
using System;
using System.Collections.Generic;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Input.AutoComplete;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.DetailViewContact
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerBankDetailsPage : ContentPage
    {
        CustomerBankDetailsPageViewModel _customerBankDetailsPageViewModel;
        /// <summary>
        /// Holds the chosen suggestion; while it is set, text changes that leave the box non-empty
        /// are ignored, so the copied fields are not wiped.
        /// </summary>
        BankDetails bankDetails;
        public CustomerBankDetailsPage()
        {
            InitializeComponent();
        }
        async void BankSelected(object sender, SuggestionItemSelectedEventArgs e)
        {
            this.bankDetails = e.DataItem as BankDetails;
            _customerBankDetailsPageViewModel = (this.BindingContext as CustomerBankDetailsPageViewModel);
            // FindIndex gives -1 when AccountType is null or not in AccountTypeSource, leaving no
            // account type selected, the same -1 the reset paths use.
            _customerBankDetailsPageViewModel.AcntTypeIndex = _customerBankDetailsPageViewModel.AccountTypeSource.FindIndex(x => x == bankDetails.AccountType?.ToString());
            _customerBankDetailsPageViewModel.AccountNo = bankDetails.AccountNo;
            _customerBankDetailsPageViewModel.AccountName = bankDetails.AccountName;
            _customerBankDetailsPageViewModel.IFSCCode = bankDetails.IFSCCode;
            _customerBankDetailsPageViewModel.BranchName = bankDetails.BranchName;
            _customerBankDetailsPageViewModel.BankDetailId = bankDetails.BankDetailId;
            accountType.IsEnabled = true;
            accNo.IsEnabled = true;
            accName.IsEnabled = true;

        }
        async void RadAutoCompleteView_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Emptying the box drops the selection so the reset below runs; any other change while
            // a bank is selected returns early.
            if (string.IsNullOrEmpty((sender as RadAutoCompleteView).Text))
            {
                this.bankDetails = null;
            }
            else if(this.bankDetails != null)
            {
                return;
            }
            
            _customerBankDetailsPageViewModel = (this.BindingContext as CustomerBankDetailsPageViewModel);
            // The list is emptied before the lookup, so the count check below only sees results
            // for the current text.
            _customerBankDetailsPageViewModel.ListofBanks = new List<BankDetails>();
            _customerBankDetailsPageViewModel.IFSCCode = "";
            _customerBankDetailsPageViewModel.BranchName = "";
            _customerBankDetailsPageViewModel.BankDetailId = null;
            _customerBankDetailsPageViewModel.BankSearch = "";
            _customerBankDetailsPageViewModel.AcntTypeIndex = -1;
            _customerBankDetailsPageViewModel.AccountNo = "";
            _customerBankDetailsPageViewModel.AccountName = "";
            accountType.IsEnabled = false;
            accNo.IsEnabled = false;
            accName.IsEnabled = false;
            // For example, "ABCD" triggers GetBankLists while "ABC" only clears the fields.
            if (!string.IsNullOrEmpty((sender as RadAutoCompleteView).Text) && (sender as RadAutoCompleteView).Text.Length >= 4)
            {
                await _customerBankDetailsPageViewModel.GetBankLists((sender as RadAutoCompleteView).Text);
            }
            _customerBankDetailsPageViewModel.BankSearch = e.NewTextValue ?? "";

            // The alert needs both a text long enough to have been searched and an empty
            // ListofBanks after the lookup.
            if (!string.IsNullOrEmpty((sender as RadAutoCompleteView).Text) && (sender as RadAutoCompleteView).Text.Length >= 4 && _customerBankDetailsPageViewModel.ListofBanks.Count == 0)
            {
                await App.Current.MainPage.DisplayAlert("", "No Records found for this bank", "Ok");
                (sender as RadAutoCompleteView).Text = "";
                _customerBankDetailsPageViewModel.BankSearch = "";
                _customerBankDetailsPageViewModel.AcntTypeIndex = -1;
                _customerBankDetailsPageViewModel.AccountNo = "";
                _customerBankDetailsPageViewModel.AccountName = "";
                _customerBankDetailsPageViewModel.IFSCCode = "";
                _customerBankDetailsPageViewModel.BranchName = "";
                _customerBankDetailsPageViewModel.BankDetailId = null;
                accountType.IsEnabled = false;
                accNo.IsEnabled = false;
                accName.IsEnabled = false;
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
            // Detaching while hidden stops text changes from running searches or alerts for a page
            // that is not showing.
            strAutoComplete.TextChanged -= RadAutoCompleteView_TextChanged;
            base.OnDisappearing();
        }
    }
}
