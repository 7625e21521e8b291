/*
 * Backs a page that lists the borrowers or the guarantors of one lead. OnNavigatingTo fills
 * Borrowers and Title from the incoming navigation parameters and sets IsView and IsToolbar, and
 * the page sees each change through SetProperty notifications. Tapping an item opens
 * ContactViewPage with that item's CIFID and the Flag value. The logout command asks for
 * confirmation and then returns to the login page. IsLoading acts as a busy guard for both
 * commands.
 */
using CRMApp.Interfaces;
using CRMApp.Models.CRM;
using CRMApp.UtilityComponents;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

using Application = Xamarin.Forms.Application;
using Command = Xamarin.Forms.Command;

namespace CRMApp.ViewModels.CRM
{
    public class LeadCustomersPageViewModel : BindableBase, INavigationAware
    {
        private INavigationService _navigationService;
        private bool _isLoading = false;
        private string _title;

        public ObservableCollection<LstLeadCustomerForApp> Borrowers
        {
            get
            {
                return _Borrowers;
            }
            set
            {
                SetProperty(ref _Borrowers, value, nameof(Borrowers));
            }
        }

        /// <summary>
        /// Sent as the "Flag" navigation parameter with every tapped item, and nothing in this
        /// class changes it from 1.
        /// </summary>
        private int Flag = 1;
        private ObservableCollection<LstLeadCustomerForApp> _Borrowers = new ObservableCollection<LstLeadCustomerForApp>();

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                SetProperty(ref _isLoading, value, nameof(IsLoading));
            }
        }
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                SetProperty(ref _title, value, nameof(Title));
            }
        }
        
        private bool _IsView = true;
        public bool IsView
        {
            get
            {
                return _IsView;
            }
            set
            {
                SetProperty(ref _IsView, value, nameof(IsView));
            }
        }
        private bool _IsToolBar = false;
        public bool IsToolbar
        {
            get
            {
                return _IsToolBar;
            }
            set
            {
                SetProperty(ref _IsToolBar, value, nameof(IsToolbar));
            }
        }
        public ICommand NewContactCommand { get; set; }
        public ICommand SaveCommand { get; set; }
        public ICommand TapSearchCommand { get; set; }
        public ICommand TapLogoutCommand { get; set; }
        public ICommand TapSettingsCommand { get; set; }
        public ICommand TapItem { get; set; }
        /// <summary>
        /// The item command is typed, so the tapped LstLeadCustomerForApp arrives as its parameter.
        /// </summary>
        public LeadCustomersPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            TapSearchCommand = new Command(gotoSearchPage);
            TapLogoutCommand = new Command(LogOut);
            TapSettingsCommand = new Command(gotoPrintPage);
            TapItem = new Command<LstLeadCustomerForApp>(TapItemMethod);
        }

        /// <summary>
        /// IsLoading stays true for the whole await, so taps that come during navigation are
        /// ignored. It is reset afterwards whether or not the device was online.
        /// </summary>
        private async void TapItemMethod(LstLeadCustomerForApp Item)
        {
            if (!IsLoading)
            {
                IsLoading = true;
                if (CheckInternet.DoIHaveInternet())
                {
                    NavigationParameters navigationParameters = new NavigationParameters();

                    navigationParameters.Add("ContactId", Item.CIFID);
                    navigationParameters.Add("Flag", Flag);
                    await _navigationService.NavigateAsync("ContactViewPage", navigationParameters);
                }
                else
                {
                    DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", "Short");
                }
                IsLoading = false;
            }
        }

        private async void LogOut()
        {
            if (!IsLoading)
            {
                // Skipped while IsLoading is set. The alert has an empty title, and only a Yes
                // answer leads on to navigation.
                var result = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
                if (result)
                   await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }
        private void gotoPrintPage()
        {

        }
        private void gotoSearchPage()
        {

        }
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            
        }

        /// <summary>
        /// Only the presence of the IsView key matters, not its value, so passing IsView=true still
        /// sets IsView to false. The toolbar is turned on only on iOS.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if(parameters.Keys.Contains("IsView"))
            {
                IsView = false;
                if (Device.RuntimePlatform == Device.iOS)
                    IsToolbar = true;
            }
            // Needs at least two parameters. A BorrowerTypeId of 0 selects lstLeadCustomerForApp
            // with the title Borrowers, and any other value, such as 2, selects
            // lstLeadGuarantorForApp with the title Guarantors. Both casts require LeadDetails to
            // hold a LeadDetailsRootObject and BorrowerTypeId to hold an int.
            if (parameters.Count > 1)
            {
                if (parameters.Keys.Contains("BorrowerTypeId"))
                {
                    if ((int)parameters["BorrowerTypeId"] == 0)
                    {
                        Title = "Borrowers";
                        Borrowers = ((LeadDetailsRootObject)parameters["LeadDetails"]).lstLeadCustomerForApp;
                    }
                    else
                    {
                        Title = "Guarantors";
                        Borrowers = ((LeadDetailsRootObject)parameters["LeadDetails"]).lstLeadGuarantorForApp;
                    }
                }
            }
        }
    }
}
