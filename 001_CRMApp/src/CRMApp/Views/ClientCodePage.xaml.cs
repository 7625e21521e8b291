/*
 * Page that only loads its XAML-defined layout when constructed.
 */
using Xamarin.Forms;

namespace CRMApp.Views
{
    public partial class ClientCodePage : ContentPage
    {
        public ClientCodePage()
        {
            InitializeComponent();
        }
    }
}
