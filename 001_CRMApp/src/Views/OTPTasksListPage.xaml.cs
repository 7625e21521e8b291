namespace CRMApp.Views {
    
    
    public partial class OTPTasksListPage : global::Xamarin.Forms.ContentPage {
        
        public OTPTasksListPage() {
            // Builds the page from its XAML markup, so its named elements exist before use.
            this.InitializeComponent();
        }
    }
}
