/*
 * A Xamarin.Forms page whose XAML layout is compiled at build time and built in the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views {
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class MultipleUsersPage : global::Xamarin.Forms.ContentPage {
        
        public MultipleUsersPage() {
            // Builds the elements declared in the page's XAML; without this call the page shows
            // none of them.
            this.InitializeComponent();
        }
    }
}
