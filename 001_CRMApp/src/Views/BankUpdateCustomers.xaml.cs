/*
 * Code-behind for a Xamarin.Forms page whose constructor only loads its XAML layout.
 */
using Xamarin.Forms;

namespace CRMApp.Views
{
    public partial class BankUpdateCustomers : ContentPage
    {
        public BankUpdateCustomers()
        {
            // Without this call the page shows none of its XAML-defined controls.
            InitializeComponent();
        }
    }
}
