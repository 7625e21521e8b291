/*
 * Code-behind that only loads the page's XAML layout.
 */
using Xamarin.Forms;

namespace CRMApp.Views.CRM
{
    public partial class TaskTodoListPage : ContentPage
    {
        public TaskTodoListPage()
        {
            InitializeComponent();
        }
    }
}
