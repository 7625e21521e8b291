/*
 * Handles a tap on a data grid cell by treating the grid's binding context as the contacts list
 * view model and handing the tapped row's contact to its tap handler.
 */
using CRMApp.ViewModels.CRM;
using Telerik.XamarinForms.DataGrid;
using Telerik.XamarinForms.DataGrid.Commands;

namespace CRMApp.Views.CRM
{
    public class CustomerCellTapCommand : DataGridCommand
    {
        public static ContactsListPageViewModel viewModel;

        public CustomerCellTapCommand()
        {
            Id = (DataGridCommandId)4;
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override async void Execute(object parameter)
        {
            // The static field is shared by every instance, so each tap overwrites it with the
            // current binding context.
            viewModel = BindingContext as ContactsListPageViewModel;
            DataGridCellInfo dataGridCell = parameter as DataGridCellInfo;
            // This expects a DataGridCellInfo whose Item is a ContactsList; any other parameter or
            // item makes the cast or member access throw.
            viewModel.TapItemMethod((CRMApp.Models.CRM.ContactsList)dataGridCell.Item);
        }
    }
}
