/*
 * Shows a lead's tags as removable chips and keeps the view model's tag list in step with them.
 * Tags arrive once from the view model's tagsselected when it sends the "Hi" message, and then one
 * at a time from the picker pkrTag. Each tag becomes a Frame holding a white Label with a ✖
 * suffix, added to stkSelTags. Tapping a chip removes it from both the panel and selectedTags.
 */
using CRMApp.ViewModels.CRM;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.CRM
{
    public partial class LeadCreationPage : ContentPage
    {
        LeadCreationPageViewModel vm;
        public List<string> selectedTags = new List<string>();
        public LeadCreationPage()
        {
            InitializeComponent();
            vm = BindingContext as LeadCreationPageViewModel;
            MessagingCenter.Subscribe<LeadCreationPageViewModel>(this, "Hi", (s) =>
            {
                // Unsubscribing inside the handler means the initial tags are loaded only once,
                // even if the message is sent again.
                MessagingCenter.Unsubscribe<LeadCreationPageViewModel>(this, "Hi");
                BindLeadTags();
            });
        }
        public void BindLeadTags()
        {
            foreach(var item in vm.tagsselected)
            {
                var lbl = new Label();
                var frm = new Frame();
                frm.CornerRadius = 10;
                frm.HasShadow = true;
                frm.Margin = new Thickness(2, 5, 0, 2);
                frm.Padding = new Thickness(3);
                frm.BackgroundColor =Color.FromHex("#669999");
                lbl.HorizontalTextAlignment = TextAlignment.Center;
                frm.VerticalOptions = LayoutOptions.Center;
                lbl.HorizontalOptions = LayoutOptions.Center;
                lbl.TextColor = Color.White;
                lbl.Text = item;
                selectedTags.Add(lbl.Text);
                // This assigns the same list instance rather than a copy, so later changes to
                // selectedTags are visible through vm.tags.
                vm.tags = selectedTags;
                var tap = new TapGestureRecognizer();
                frm.GestureRecognizers.Add(tap);
                tap.Tapped += TapClicked;
                lbl.Text = lbl.Text + "✖";
                frm.Content = lbl;
                stkSelTags.Children.Add(frm);
                // Setting the index to -1 raises SelectedIndexChanged, which the handler ignores
                // through its -1 check.
                pkrTag.SelectedIndex = -1;
            }
            
        }
        void TapClicked(object sender, EventArgs e)
        {
            var child = (sender as Frame).Content;
            // The label text carries the ✖ suffix, so trimming it gives back the stored tag name.
            // For example, "Hot✖" becomes "Hot".
            selectedTags.Remove((child as Label).Text.Trim(new char[]{ '✖'}));
            stkSelTags.Children.Remove(sender as Frame);
            vm.tags = selectedTags;
        }
        async void pkrTag_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // An index of -1 comes from the resets below. Returning here stops those resets
                // from adding an empty chip.
                if (pkrTag.SelectedIndex == -1)
                    return;
                var stack = new Label();
                var frame = new Frame();
                frame.CornerRadius = 10;
                frame.HasShadow = true;
                frame.Margin = new Thickness(2, 5, 0, 2);
                frame.Padding = new Thickness(3);
                frame.BackgroundColor = Color.FromHex("#669999");
                stack.HorizontalTextAlignment = TextAlignment.Center;
                frame.VerticalOptions = LayoutOptions.Center;
                stack.HorizontalOptions = LayoutOptions.Center;
                stack.TextColor = Color.White;
                stack.Text = pkrTag.Items[pkrTag.SelectedIndex];
                // Duplicate tags are rejected. The picker is still cleared so the same item can be
                // chosen again later.
                if(selectedTags.Contains(stack.Text))
                {
                    await Application.Current.MainPage.DisplayAlert("", "Tag Already Added", "Ok");
                    pkrTag.SelectedIndex = -1;
                    return;
                }
                selectedTags.Add(stack.Text);
                vm.tags = selectedTags;
                var tap = new TapGestureRecognizer();
                frame.GestureRecognizers.Add(tap);
                tap.Tapped += TapClicked;
                stack.Text = stack.Text + "✖";
                frame.Content = stack;
                stkSelTags.Children.Add(frame);
                // Clearing the selection lets the user pick the next tag, or re-pick the same one.
                pkrTag.SelectedIndex = -1;
            
            }

            catch (Exception)
            {

            }
        }
       

    }
}
