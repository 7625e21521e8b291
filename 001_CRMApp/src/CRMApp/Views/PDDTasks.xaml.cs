/*
 * Page code-behind that takes its view model from the XAML binding context and calls BindData
 * whenever the last item of a list with more than 25 items appears.
 */
using CRMApp.UtilityComponents;
using CRMApp.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PDDTasks : ContentPage
    {
        PDDTasksViewModel pDDTasksViewModel;
        public PDDTasks()
        {
            InitializeComponent();
            pDDTasksViewModel = this.BindingContext as PDDTasksViewModel;

            listTodoTasks.ItemAppearing += async (s, e) =>
            {
                // With 25 or fewer items, no appearing row calls BindData: item 25 of 25 does
                // nothing, but item 26 of 26 does.
                if (pDDTasksViewModel.LeadTaskTodos.Count <= 25)
                    return;

                if (e.Item == pDDTasksViewModel.LeadTaskTodos[pDDTasksViewModel.LeadTaskTodos.Count - 1])
                    await pDDTasksViewModel.BindData();
            };
        }
    }
}
