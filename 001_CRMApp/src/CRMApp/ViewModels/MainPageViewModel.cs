/*
 * View model for the app's main menu page. It exposes bindable flags that decide which menu
 * entries are visible, plus commands that open other pages through the Prism navigation service.
 * The constructor creates every command and then calls HideMenus, which turns on menu flags from
 * the numeric ids in AppConstants.loginModel.lstSourceCloudMenus. Most handlers share the
 * IsLoading flag as a busy guard: a tap is ignored while a previous navigation is still being
 * awaited. The dashboard, enquiry and task count handlers also check connectivity first. A profile
 * overlay is shown and hidden through Profileviewvisible.
 */
using CRMApp.Interfaces;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using CRMApp.Models.FI;
using Xamarin.Essentials;

namespace CRMApp.ViewModels
{
    public class MainPageViewModel : ViewModelBase
    {
        INavigationService _navigationService;
        /// <summary>
        /// Busy guard shared by most command handlers. A handler runs only when this is false, sets
        /// it to true while it awaits navigation, and clears it afterwards, so a quick second tap
        /// does nothing.
        /// </summary>
        bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }
        string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }
        /// <summary>
        /// Set to true by HideMenus when menu id 49 is present. GetEnquiryConfigs can also set it,
        /// and there it ends true only if enquiry settings exist and id 49 is in the menu list.
        /// </summary>
        bool _isEnquiry;
        public bool IsEnquiry
        {
            get => _isEnquiry;
            set => SetProperty(ref _isEnquiry, value);
        }
        /// <summary>
        /// The menu flags start false. In this class only HideMenus sets them, and it only ever
        /// sets them to true.
        /// </summary>
        bool _menuContacts;
        public bool MenuContacts
        {
            get => _menuContacts;
            set => SetProperty(ref _menuContacts, value);
        }
        bool _menuLeads;
        public bool MenuLeads
        {
            get => _menuLeads;
            set => SetProperty(ref _menuLeads, value);
        }
        bool _menuFI;
        public bool MenuFI
        {
            get => _menuFI;
            set => SetProperty(ref _menuFI, value);
        }
        bool _menuDashBoard;
        public bool MenuDashBoard
        {
            get => _menuDashBoard;
            set => SetProperty(ref _menuDashBoard, value);
        }
        bool _menuTaskCount;
        public bool MenuTaskCount
        {
            get => _menuTaskCount;
            set => SetProperty(ref _menuTaskCount, value);
        }
        bool _menuCalculator;
        public bool MenuCalculator
        {
            get => _menuCalculator;
            set => SetProperty(ref _menuCalculator, value);
        }

        bool _menuApproval;
        public bool MenuApproval
        {
            get => _menuApproval;
            set => SetProperty(ref _menuApproval, value);
        }

        /// <summary>
        /// Flipped by TapInfoCommand and cleared by TapCloseCommand.
        /// </summary>
        bool _Profileviewvisible;
        public bool Profileviewvisible
        {
            get { return _Profileviewvisible; }
            set { SetProperty(ref _Profileviewvisible, value); }
        }

        /// <summary>
        /// Set to black at 50% alpha when the overlay opens. Closing the overlay leaves the color
        /// as it is.
        /// </summary>
        Color _ProfileViewBgColor;
        public Color ProfileViewBgColor
        {
            get { return _ProfileViewBgColor; }
            set { SetProperty(ref _ProfileViewBgColor, value); }
        }

        /// <summary>
        /// Order matters here: the commands must exist before the view binds to them, and HideMenus
        /// reads AppConstants.loginModel, so the login model must already be filled in. If it is
        /// null, the exception is swallowed inside HideMenus and every menu flag stays false.
        /// </summary>
        public MainPageViewModel(INavigationService navigationService) : base(navigationService)
        {

            _navigationService = navigationService;
            Title = "Home";
            InitialiseCommands();
        }

        /// <summary>
        /// Public, so a second call replaces every command object and applies the menu flags again.
        /// Because HideMenus only sets flags to true, a flag set by an earlier call is never
        /// cleared.
        /// </summary>
        public void InitialiseCommands()
        {
            GoToContacts = new Command(GotoConactsMethod);
            GoToLeads = new Command(GotoLeadsMethod);
            GoToInvestigations = new Command(GotoFIMethod);
            TapSearchCommand = new Command(gotoSearchPage);
            TapLogoutCommand = new Command(LogOut);
            TapSettingsCommand = new Command(gotoPrintPage);
            GoToDashboardCommand = new Command(GotoDashboard);
            GoToEnquireCommand = new Command(GotoEnquiry);
            GoToTaskCountCommand = new Command(GotoTaskCount);
            GoToEMICalCommand = new Command(GoToEMICalculator);
            GoToPreferenceCommand = new Command(GoToPreference);
            GoToTaskListCommand = new Command(GotoApprovalList);
            GoToVendorCommand = new Command(GotoVendor);
            GoToBulkDocUpload = new Command(BulkUpload);
            GoToRepairTaskListCommand = new Command(GotoRepairTasks);
            TapInfoCommand = new Command(gotoProfileView);
            TapCloseCommand = new Command(gotoClose);
            MultipleAccountsCommand = new Command(gotoMultipleUsersPage);

            HideMenus();

        }
        /// <summary>
        /// Goes to TaskTodoListPage with the navigation parameter IsBulkDoc = true. Unlike most
        /// handlers, it does not check or set IsLoading, and any navigation exception is swallowed.
        /// </summary>
        private async void BulkUpload()
        {

            try
            {
                NavigationParameters param = new NavigationParameters();
                param.Add("IsBulkDoc", true);
                await _navigationService.NavigateAsync(nameof(Views.CRM.TaskTodoListPage), param);
            }
            catch (Exception)
            {
            }


        }
        /// <summary>
        /// The object parameter is never read. The method still binds, because Command also accepts
        /// an Action&lt;object&gt;.
        /// </summary>
        private async void GotoVendor(object obj)
        {
            try
            {
                await _navigationService.NavigateAsync(nameof(Views.Vendor.VendorListPage));
            }
            catch (Exception)
            {
            }
        }
        private async void LogOut()
        {
            if (!IsLoading)
            {
                bool confirm = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
                if (confirm)
                {
                    await _navigationService.NavigateAsync($"myapp:///NavigationPage/{nameof(Views.LoginNewPage)}");
                }
            }

        }

        /// <summary>
        /// Handler behind TapSettingsCommand; it opens the printer settings page.
        /// </summary>
        private async void gotoPrintPage()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync(nameof(Views.PrinterSettingsPage));
                IsLoading = false;
            }
        }
        private void gotoSearchPage()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                IsLoading = false;
            }
        }

        #region Mode Of Access
        /// <summary>
        /// Every command below is assigned in InitialiseCommands and bound from the page.
        /// </summary>
        public ICommand GoToContacts { get; set; }
        public ICommand GoToLeads { get; set; }
        public ICommand GoToInvestigations { get; set; }
        public ICommand TapSearchCommand { get; set; }
        public ICommand TapLogoutCommand { get; set; }
        public ICommand TapSettingsCommand { get; set; }
        public ICommand GoToDashboardCommand { get; set; }
        public ICommand GoToEnquireCommand { get; set; }
        public ICommand GoToTaskCountCommand { get; set; }
        public ICommand GoToEMICalCommand { get; set; }
        public ICommand GoToPreferenceCommand { get; set; }
        public ICommand GoToTaskListCommand { get; set; }
        public ICommand GoToVendorCommand { get; set; }
        public ICommand GoToBulkDocUpload { get; set; }
        public ICommand GoToRepairTaskListCommand { get; set; }
        public ICommand TapInfoCommand { get; set; }

        public ICommand TapCloseCommand { get; set; }
        public ICommand MultipleAccountsCommand { get; set; }



        /// <summary>
        /// This is the guarded navigation pattern that the following handlers repeat: check
        /// IsLoading, set it, await the relative navigation, then clear it.
        /// </summary>
        private async void GotoConactsMethod()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync($"{nameof(Views.ContactsMainPage)}");
                IsLoading = false;

            }
        }
        private async void GotoLeadsMethod()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync($"{nameof(Views.CRM.LeadListPage)}");
                IsLoading = false;
            }
        }
        private async void GotoFIMethod()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync(nameof(Views.CRM.TaskTypeSelectionPage));
                IsLoading = false;

            }
        }

        /// <summary>
        /// The connectivity check comes before the busy guard, so the "No Internet Connection"
        /// toast appears even while another navigation is still running.
        /// </summary>
        private async void GotoDashboard()
        {
            if (!CheckInternet.DoIHaveInternet())
            {
                DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", "Short");
                return;
            }
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync($"{nameof(Views.CRMDashbordPage)}");
                IsLoading = false;
            }
        }

        /// <summary>
        /// Same offline check and busy guard as GotoDashboard, but it opens the enquiry details
        /// page.
        /// </summary>
        private async void GotoEnquiry()
        {
            if (!CheckInternet.DoIHaveInternet())
            {
                DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", "Short");
                return;
            }
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync($"{nameof(Views.EnquiryDetailsPage)}");
                IsLoading = false;
            }
        }

        /// <summary>
        /// Same offline check and busy guard as GotoDashboard, but it opens the task count page.
        /// </summary>
        private async void GotoTaskCount()
        {
            if (!CheckInternet.DoIHaveInternet())
            {
                DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", "Short");
                return;
            }
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync($"{nameof(Views.CRM.TaskCountPage)}");
                IsLoading = false;
            }
        }

        private async void GoToEMICalculator()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync($"{ nameof(Views.EMICalculator)}");
                IsLoading = false;
            }
        }

        /// <summary>
        /// Loads the enquiry settings for the organisation. int.Parse throws FormatException when
        /// organisation_id is not numeric. That exception, like any other, is caught and sent to
        /// App Center with the class name as key and the method name as value. A null response or
        /// an empty list leaves IsEnquiry untouched. A non-empty list broadcasts "Enquiry" with
        /// this view model as sender, then sets IsEnquiry to true only if id 49 is in the login
        /// menu list.
        /// </summary>
        private async void GetEnquiryConfigs()
        {
            try
            {

                string enquiryConfigs = await CRMCalls.GetEnquirySettingsConfig(int.Parse(AppConstants.organisation_id));
                if (enquiryConfigs != null)
                {
                    List<Enquirysetting> enquiryMdel = JsonConvert.DeserializeObject<List<Enquirysetting>>(enquiryConfigs);
                    if (enquiryMdel != null && enquiryMdel.Count > 0)
                    {
                        MessagingCenter.Send(this, "Enquiry");
                        IsEnquiry = true;
                        if (!AppConstants.loginModel.lstSourceCloudMenus.Contains(49))
                        {
                            IsEnquiry = false;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string>
                {
                    { nameof(MainPageViewModel),nameof(GetEnquiryConfigs)}

                };
                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// The whole body, including the busy guard, is wrapped in a try that swallows every
        /// exception.
        /// </summary>
        private async void GoToPreference()
        {
            try
            {
                if (!IsLoading)
                {
                    IsLoading = true;
                    await _navigationService.NavigateAsync($"{ nameof(Views.CustomerPreferencePage)}");
                    IsLoading = false;
                }
            }
            catch (Exception)
            {

            }
           
        }
        /// <summary>
        /// Handler behind GoToTaskListCommand; it opens the workflow task count page.
        /// </summary>
        private async void GotoApprovalList()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync(nameof(Views.CRM.WorkflowTasksCountPage));
                IsLoading = false;
            }
        }

        /// <summary>
        /// Public, but it uses the same busy guard as the private handlers.
        /// </summary>
        public async void GotoRepairTasks()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync(nameof(Views.RepairTaskMenuPage));
                IsLoading = false;
            }
        }

        /// <summary>
        /// Maps menu ids to flags. Ids with no branch are ignored, and a duplicate id just sets the
        /// same flag again. Example: with the list [26, 42, 99], MenuContacts and MenuCalculator
        /// become true, 99 is ignored, and every other flag keeps its previous value.
        /// </summary>
        public void HideMenus()
        {
            try
            {
                foreach (var id in AppConstants.loginModel.lstSourceCloudMenus)
                {
                    if (id == 26)
                    {
                        MenuContacts = true;
                    }
                    else if (id == 33)
                    {
                        MenuLeads = true;
                    }
                    else if (id == 40)
                    {
                        MenuDashBoard = true;
                    }
                    else if (id == 41)
                    {
                        MenuTaskCount = true;
                    }
                    else if (id == 37)
                    {
                        MenuFI = true;
                    }
                    else if (id == 43)
                    {
                        MenuApproval = true;
                    }
                    else if (id == 42)
                    {
                        MenuCalculator = true;
                    }
                    else if (id == 49)
                    {
                        IsEnquiry = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Toggles the profile overlay: the first tap shows it over a semi-transparent black
        /// backdrop, and the next tap hides it. Nothing is awaited, so the busy flag is set and
        /// cleared within the same call.
        /// </summary>
        private async void gotoProfileView()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    if (!Profileviewvisible)
                    {
                        Profileviewvisible = true;
                        ProfileViewBgColor = new Color(0, 0, 0, 0.5);
                    }
                    else
                    {
                        Profileviewvisible = false;
                    }
                }

                catch { }
                IsLoading = false;
            }
        }

        /// <summary>
        /// Hides the overlay whether or not it is currently showing, and leaves ProfileViewBgColor
        /// unchanged.
        /// </summary>
        private async void gotoClose()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    Profileviewvisible = false;
                }
                catch(Exception)
                {

                }
                IsLoading = false;
            }
        }

        /// <summary>
        /// Because the navigation call sits inside a try, IsLoading is cleared even if navigation
        /// throws, so the menu does not stay locked.
        /// </summary>
        private async void gotoMultipleUsersPage()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    await _navigationService.NavigateAsync(nameof(Views.MultipleUsersPage));
                }
                catch(Exception)
                {

                }
                IsLoading = false;
            }
        }
        #endregion


    }
}
