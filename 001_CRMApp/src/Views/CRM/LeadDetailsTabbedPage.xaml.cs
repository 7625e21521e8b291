/*
 * Builds a four-tab lead screen with a bottom tab bar on Android. Each time the page appears, it
 * gives each tab its own navigation parameters, built from the "LeadDetails" entry of the static
 * parameters field. OnAppearing relies on the constructor adding the tabs in a fixed order: lead
 * details, borrowers, guarantors, asset. The first "Tabs" message from the view model runs
 * BindPages, guarded by the view model's static IsMessaging flag.
 */
namespace CRMApp.Views.CRM
{
    using CRMApp.Models.CRM;
    using CRMApp.ViewModels.CRM;
    using Prism.Navigation;
    using Xamarin.Forms;
    using Xamarin.Forms.PlatformConfiguration;
    using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
    using Xamarin.Forms.Xaml;


    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeadDetailsTabbedPage : Xamarin.Forms.TabbedPage
    {
        /// <summary>
        /// Static, so it is shared by every instance; OnAppearing reads "LeadDetails" from it, so
        /// it must be set before the page appears.
        /// </summary>
        public static INavigationParameters parameters;
        public LeadDetailsTabbedPage()
        {
            InitializeComponent();
            Children.Add(new LeadDetailViewPage() { Title = "Lead Details", Icon = "lead.png" });
            Children.Add(new LeadCustomersPage() { Title = "Borrowers", Icon = "Users.png" });
            // Uses the same page type as the borrowers tab; OnAppearing tells the two apart only
            // by BorrowerTypeId.
            Children.Add(new LeadCustomersPage() { Title = "Guarantors", Icon = "Users.png" });
            Children.Add(new AssetViewPage() { Title = "Asset", Icon = "PropertyLoan.png" });
            try
            {
                this.BarBackgroundColor = Color.FromHex("#0099cc");

                // These Android platform specifics only take effect on Android.
                this.On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);

                this.On<Android>().SetBarItemColor(Color.White);

                this.BarTextColor = Color.White;

                MessagingCenter.Subscribe<LeadDetailsTabbedPageViewModel>(this, "Tabs", (sender) =>
                {
                    // Unsubscribing on the first message means the handler runs at most once per
                    // page. The static IsMessaging flag also stops BindPages from running again in
                    // later instances.
                    MessagingCenter.Unsubscribe<LeadDetailsTabbedPageViewModel>(this, "Tabs");
                    if (!LeadDetailsTabbedPageViewModel.IsMessaging)
                    {
                        BindPages();
                        LeadDetailsTabbedPageViewModel.IsMessaging = true;
                    }
                });
            }
            catch (System.Exception ex)
            {

            }

        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {

        }

        public void BindPages()
        {

        }


        protected override void OnAppearing()
        {


            try
            {
                // Counts positions in Children, which match the constructor's add order.
                int childIndex = 0;
                var LeadDetails = parameters["LeadDetails"] as LeadDetailsRootObject;

                foreach (var child in Children)
                {
                    if (childIndex == 1)
                    {
                        // Each tab and its BindingContext get the parameters, but only if they
                        // implement INavigatingAware.
                        var paramType = new NavigationParameters();

                        paramType.Add("IsView", false);
                        paramType.Add("LeadDetails", LeadDetails);
                        // Borrowers get 0 here, while guarantors at index 2 get 1.
                        paramType.Add("BorrowerTypeId", 0);


                        (child as INavigatingAware)?.OnNavigatingTo(paramType);
                        (child.BindingContext as INavigatingAware)?.OnNavigatingTo(paramType);
                    }
                    else if (childIndex == 2)
                    {
                        var paramType = new NavigationParameters();

                        paramType.Add("IsView", false);
                        paramType.Add("LeadDetails", LeadDetails);
                        paramType.Add("BorrowerTypeId", 1);
                        (child as INavigatingAware)?.OnNavigatingTo(paramType);
                        (child.BindingContext as INavigatingAware)?.OnNavigatingTo(paramType);


                    }
                    else
                    {
                        var paramType = new NavigationParameters();
                        // The asset tab at index 3 gets only LeadDetails, and the details tab at
                        // index 0 gets only IsView false.
                        if (childIndex == 3) paramType.Add("LeadDetails", LeadDetails); else paramType.Add("IsView", false);

                        (child as INavigatingAware)?.OnNavigatingTo(paramType);
                        (child.BindingContext as INavigatingAware)?.OnNavigatingTo(paramType);

                    }
                    childIndex++;
                }

            }
            catch (System.Exception ex)
            {


            }
            // Runs even if building the parameters throws, because the catch above absorbs the
            // exception.
            base.OnAppearing();
        }
    }
}
