/*
 * Back presses first return the view model from the relationships view to the borrower view, then
 * navigate normally.
 */
using CRMApp.ViewModels.CRM;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.CRM
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LeadBorrowersListPage : ContentPage
	{
        public static LeadBorrowersListPageViewModel viewModel;
		public LeadBorrowersListPage ()
		{
			InitializeComponent ();
            // Must follow InitializeComponent, which sets the XAML binding context; any other
            // context type leaves this null.
            viewModel = BindingContext as LeadBorrowersListPageViewModel;
		}
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the press; false allows normal back navigation.
            if (!viewModel.BorrowerStk)
            {
                viewModel.BorrowerStk = true;
                viewModel.RelationshipsLists = false;
                return true;
            }
            else
                return false;
        }

    }
}
