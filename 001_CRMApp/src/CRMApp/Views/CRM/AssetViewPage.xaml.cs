/*
 * Code-behind for a XAML page whose markup is compiled at build time; construction loads it and
 * discards any exception raised.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.CRM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssetViewPage : ContentPage
    {
        public AssetViewPage()
        {
            try
            {
                InitializeComponent();
            }
            catch (System.Exception)
            {
            }
        }
    }
}
