/*
 * On iOS only, shows a back image on the toolbar and handles taps on it: from the main page a tap
 * opens the login page, and from any other page it pops back.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.ViewComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToolbarView : CustomControls.GradientLayout
    {
        /// <summary>
        /// Created for every instance, but only attached to the back image on iOS.
        /// </summary>
        TapGestureRecognizer tapGesture = new TapGestureRecognizer();

        public ToolbarView()
        {
            InitializeComponent();
            if (Device.RuntimePlatform == "iOS")
            {
                iosBack.Source = "IOSBackImg";
                tapGesture.Tapped += TapGesture_Tapped;
                iosBack.GestureRecognizers.Add(tapGesture);
                // Moves the toolbar down 18 units on iOS.
                toolBar.Margin = new Thickness(0, 18, 0, 0);
            }
        }

        async void TapGesture_Tapped(object sender, EventArgs e)
        {
            // Compares the full type name of the page on top of the navigation stack.
            if (Navigation.NavigationStack.LastOrDefault().GetType().ToString() == "CRMApp.Views.MainPage")
            {
                await Navigation.PushAsync(new Views.LoginNewPage());
            }
            else
            {
                await Navigation.PopAsync();
            }
        }
    }
}
