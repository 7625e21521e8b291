/*
 * Handles a tap on a lead grid cell by passing that row's lead to the list page's view model,
 * which opens its details.
 */
using CRMApp.Models.CRM;
using CRMApp.ViewModels.CRM;
using Telerik.XamarinForms.DataGrid;
using Telerik.XamarinForms.DataGrid.Commands;
using Xamarin.Forms;

namespace CRMApp.Views.CRM
{
    public class LeadCellTapCommand : DataGridCommand
    {
        public static LeadListPageViewModel viewModel;
        public LeadCellTapCommand()
        {
            // Ties this command to the grid's cell-tap action.
            Id = DataGridCommandId.CellTap;
        }
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public async override void Execute(object parameter)
        {
            // The static field is shared by all instances and is overwritten on each tap.
            viewModel = (BindingContext as LeadListPageViewModel);
            DataGridCellInfo dataGridCellInfo = parameter as DataGridCellInfo;
            // Grid rows must be LeadsModel items, or this cast throws.
            viewModel.GotoDetails((LeadsModel)dataGridCellInfo.Item);
        }
    }
}
