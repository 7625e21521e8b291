/*
 * Builds the home page's side menu from the logged-in user's menu ids and routes menu taps to
 * Prism navigation. The constructor copies the user name, mobile number and app version from
 * AppConstants, then fills MenuItems with Home first, one entry per recognised id, and LogOut
 * last. A one-shot MessagingCenter subscription may later append an Enquiry entry and move LogOut
 * back to the end. NavigateCommand reads SelectedMenuItem, so the bound selection must be set
 * before the command runs.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Mvvm;
using Prism.Events;
using Prism.Navigation;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Windows.Input;
using CRMApp.Models.FI;
using CRMApp.UtilityComponents;

namespace CRMApp.ViewModels
{
    public class HomePageViewModel : BindableBase
    {
        private INavigationService _navigationService;
        /// <summary>
        /// Entry order is the display order: Home first, then mapped ids in list order, with LogOut
        /// kept last.
        /// </summary>
        public ObservableCollection<MyMenuItem> MenuItems { get; set; }

        private MyMenuItem selectedMenuItem;
        public MyMenuItem SelectedMenuItem
        {
            get
            {
                return selectedMenuItem;
            }
            // SetProperty raises PropertyChanged only when the new value differs from the stored
            // one.
            set { SetProperty(ref selectedMenuItem, value); }
        }

        private string _title;

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }
        private string _logInUser;
        public string LogInUser
        {
            get { return _logInUser; }
            set { SetProperty(ref _logInUser, value); }
        }
        private long _mobileNumber;
        public long MobileNumber
        {
            get { return _mobileNumber; }
            set { SetProperty(ref _mobileNumber, value); }
        }

        private string _appVersion;
        public string AppVersion
        {
            get { return _appVersion; }
            set { SetProperty(ref _appVersion, value); }
        }
        public ICommand TapLogoutCommand { get; set; }

        public DelegateCommand NavigateCommand { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HomePageViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        public HomePageViewModel(INavigationService navigationService)
        {
            Title = "Home";

            _navigationService = navigationService;
            // The Xamarin Command wraps LogOut for a logout tap that is separate from the menu
            // list.
            TapLogoutCommand = new Command(this.LogOut);
            MenuItems = new ObservableCollection<MyMenuItem>();
            LogInUser = AppConstants.loginModel.username;
            MobileNumber = AppConstants.loginModel.mobile;
            AppVersion = AppConstants.AppVerName;
            MenuItems.Add(new MyMenuItem() { Title = "Home", Icon = "Home", PageName = "MainPage" });
            // Ids with no mapping are skipped, and a repeated id adds a repeated entry; for
            // example, ids {28, 40} give Home, Search Contact, Dashboard, LogOut.
            foreach (var item in AppConstants.loginModel.lstSourceCloudMenus)
            {
                if (item == 27)
                {
                    // Both branches show the same "Add Contact" title; only the target page
                    // depends on IsDetailView.
                    if (!AppConstants.IsDetailView)
                    {
                        MenuItems.Add(new MyMenuItem() { Title = "Add Contact", Icon = "contacts", PageName = "CreateContactPage" });
                    }
                    else
                    {
                        MenuItems.Add(new MyMenuItem() { Title = "Add Contact", Icon = "contacts", PageName = "CreateCustomerDetailsPage" });
                    }
                }
                else if (item == 28)
                {
                    MenuItems.Add(new MyMenuItem() { Title = "Search Contact", Icon = "searcher", PageName = "ContactsListPage" });
                }
                else if (item == 33)
                {
                    MenuItems.Add(new MyMenuItem() { Title = "Leads", Icon = "lead", PageName = "LeadListPage" });
                }
                else if (item == 37)
                {
                    MenuItems.Add(new MyMenuItem() { Title = "Field Investigation", Icon = "Verify", PageName = "TaskTodoListPage" });
                }
                else if (item == 40)
                {
                    MenuItems.Add(new MyMenuItem() { Title = "Dashboard", Icon = "linechart", PageName = "CRMDashbordPage" });
                }

            }
            MenuItems.Add(new MyMenuItem() { Title = "LogOut", Icon = "newlogout", PageName = "LoginNewPage" });


            // Runs when a MainPageViewModel sends "Enquiry"; unsubscribing at the start means the
            // handler runs at most once for this instance, so Enquiry is not appended again on
            // later messages.
            MessagingCenter.Subscribe<MainPageViewModel>(this, "Enquiry", (s) =>
            {
                MessagingCenter.Unsubscribe<MainPageViewModel>(this, "Enquiry");

                if (AppConstants.loginModel.lstSourceCloudMenus.Contains(49))
                {
                    MenuItems.Add(new MyMenuItem() { Title = "Enquiry", Icon = "Enquiry", PageName = "EnquiryDetailsPage" });
                }
                // Removing and re-adding LogOut keeps it after Enquiry. If no LogOut entry is
                // found, FirstOrDefault yields null and Remove simply returns false.
                MenuItems.Remove(MenuItems.FirstOrDefault(m => m.PageName == "LoginNewPage"));
                MenuItems.Add(new MyMenuItem() { Title = "LogOut", Icon = "newlogout", PageName = "LoginNewPage" });
            });

            NavigateCommand = new DelegateCommand(Navigate);
        }

        /// <summary>
        /// Branches on the selected entry's PageName; SelectedMenuItem must not be null when the
        /// command executes.
        /// </summary>
        private async void Navigate()
        {
            if (SelectedMenuItem.PageName == "CreateContactPage" || SelectedMenuItem.PageName == "CreateCustomerDetailsPage")
            {
                // Both contact pages get the same parameters: zero LeadId and BorrowerTypeId, plus
                // IsFromMasterPage set to true.
                NavigationParameters para = new NavigationParameters
                {
                    { "LeadId", 0 },
                    { "BorrowerTypeId", 0 },
                    {"IsFromMasterPage",  true }
                };
                await _navigationService.NavigateAsync("NavigationPage/" + this.SelectedMenuItem.PageName, para);
            }
            else if (SelectedMenuItem.PageName == "LoginNewPage")
            {
                var answer = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
                if (answer)
                {
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
            }
            else if (SelectedMenuItem.PageName == "TaskTodoListPage")
            {
                // Field Investigation opens the task list with the Lead entity type and the
                // IsFromFI flag.
                NavigationParameters para = new NavigationParameters
                {                    
                    { "Finance", WorkflowDataEntityTypes.Lead },
                    { "IsFromFI",  true }
                };
                await _navigationService.NavigateAsync("NavigationPage/" + this.SelectedMenuItem.PageName,para);
            }
            else
            {
                // Any other page, Home included, is opened inside a NavigationPage with no
                // parameters.
                await _navigationService.NavigateAsync("NavigationPage/" + this.SelectedMenuItem.PageName);
            }
        }

        /// <summary>
        /// Gives the same confirmation and stack reset as the LogOut menu branch; declining the
        /// alert leaves the current page unchanged.
        /// </summary>
        async void LogOut()
        {
            bool result = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
            if (result)
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }

    }

    /// <summary>
    /// Holds one menu entry. PageName is both the navigation target and the key that Navigate and
    /// the Enquiry handler match on.
    /// </summary>
    public class MyMenuItem
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public string PageName { get; set; }

    }
}
