/*
 * Code-behind for a compiled XAML content page whose constructor only loads the page's markup.
 */
using System;
using System.Collections.Generic;
using CRMApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;
using Prism;
using Prism.Ioc;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace CRMApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        
        Random rand = new Random();

        List<string> vs = new List<string>();
        public MainPage()
        {
            // Builds the controls declared in the XAML, so it must run before any named element on
            // the page is used.
            InitializeComponent();
        }
       
    }
}
