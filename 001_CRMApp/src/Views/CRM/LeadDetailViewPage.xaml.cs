/*
 * Shows a lead's detail page and fills tagsLayout with one coloured chip per view-model tag. Chips
 * are built only after the view model sends the "HEl" message. The handler removes its own
 * subscription on first delivery, so chips are built once per page instance.
 */
using CRMApp.Models.CRM;
using CRMApp.ViewModels.CRM;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using Application = Xamarin.Forms.Application;

namespace CRMApp.Views.CRM
{
    public partial class LeadDetailViewPage : ContentPage
    {
        public LeadDetailViewPageViewModel LeadDetailViewPageVM;
        public LeadDetailViewPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Read after InitializeComponent so a binding context declared in the XAML is already
            // set; the as-cast leaves the field null for any other context type.
            LeadDetailViewPageVM = (this.BindingContext as LeadDetailViewPageViewModel);
            
            MessagingCenter.Subscribe<LeadDetailViewPageViewModel>(this, "HEl", (s) => {
                // Unsubscribing before building keeps a second "HEl" message from appending the
                // tags again.
                MessagingCenter.Unsubscribe<LeadDetailViewPageViewModel>(this, "HEl");   
                BindTags();
            });
        }
        public void BindTags()
        {
            // Each call appends to tagsLayout without clearing it, so calling it twice shows every
            // tag twice.
            foreach(ObjTagging tag in LeadDetailViewPageVM.Tags)
            {
                var tagFrame = new Frame
                {
                    BorderColor = Color.FromHex("#669999"),
                    BackgroundColor = Color.FromHex("#669999"),
                    HasShadow= true,
                    HorizontalOptions=LayoutOptions.StartAndExpand,
                    VerticalOptions=LayoutOptions.CenterAndExpand,
                    CornerRadius=10,
                    Margin=new Thickness(5,5,5,0),
                    Padding=new Thickness(3)
                };
                var tagLabel = new Label
                {
                    HorizontalOptions=LayoutOptions.FillAndExpand,
                    FontSize=14,
                    BackgroundColor=Color.FromHex("#669999"),
                    TextColor=Color.White,
                    VerticalTextAlignment=TextAlignment.Center,
                    Text=tag.Name
                };
                tagFrame.Content = tagLabel;
                tagsLayout.Children.Add(tagFrame);
            }
        }
    }
}
