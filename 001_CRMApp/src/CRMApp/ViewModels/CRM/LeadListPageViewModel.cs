/*
 * Backs a lead list page: the constructor builds the branch, status and owner pickers from the
 * login model, the LeadStatus enum and a lead-owner request. Fetches then turn the selected picker
 * positions back into ids and append one page of leads to the bound list. A tapped lead opens
 * either a details view or the lead creation page, depending on its status and the user's menu
 * rights. IsLoading is shared by most actions as a busy flag, and offset carries the paging
 * position between fetches. The pickers must be filled before any fetch, because fetches look ids
 * up by picker position in the same dictionaries.
 */
using CRMApp.Interfaces;
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using CRMApp.Views;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels.CRM
{
    public class LeadListPageViewModel : Prism.Mvvm.BindableBase, INavigationAware
    {
        INavigationService _navigationService;
        /// <summary>
        /// Start of the next page for CRMCalls.GetLeads. It is reset to 0 by FetchLeads and grows
        /// by offsetLimit after each successful DetailsCall, so it goes 0, then 100, then 200.
        /// </summary>
        int offset = 0;
        int offsetLimit = 100;
        /// <summary>
        /// Sent as the company role id when the "All" branch entry is selected, and for the repair
        /// listing.
        /// </summary>
        public int branchnotselected = 0;
        /// <summary>
        /// Backing list for OwnersSorce. It is filled from LeadOwners values, so a position in it
        /// is also the position of the matching key in LeadOwners.
        /// </summary>
        public List<string> _owner = new List<string>();
        /// <summary>
        /// -1 means no owner is selected, and FetchLeads and DetailsCall both refuse to query in
        /// that state. It stays -1 if owner loading fails or returns no owners.
        /// </summary>
        private int _ownerIndex = -1;
        /// <summary>
        /// Position 0 is the "All" entry prepended to BranchSource, so a real company role sits one
        /// place higher here than in CompanyRoles.
        /// </summary>
        private int _branchIndex = 0;
        private int _statusIndex = 0;
        private string _searchString;
        private bool _isLoading;
        private bool _searchVisible;
        private string _title;
        /// <summary>
        /// The list the page binds to; DetailsCall appends to it and SearchLeads replaces it.
        /// </summary>
        private ObservableCollection<LeadsModel> _leads = new ObservableCollection<LeadsModel>();
        /// <summary>
        /// Holds only the most recently fetched page, because each fetch replaces it; SearchLeads
        /// filters from this collection.
        /// </summary>
        public ObservableCollection<LeadsModel> AllLeads = new ObservableCollection<LeadsModel>();
        private ImageSource _img = ImageSource.FromFile("view.png");
        private bool _SearchLayout;
        private bool _optionsLayout = true;
        private bool _menuLeadSearch;
        public ICommand TapSearchCommand { get; set; }
        public ICommand TapLogoutCommand { get; set; }

        public ICommand TapSettingsCommand { get; set; }

        public ICommand FetchCommand { get; set; }

        public ICommand LeadDetailsCommand { get; set; }

        public ICommand LoadLeads { get; set; }

        public ICommand SearchWithTextCommand { get; set; }

        public List<string> StatusSource { get; set; }

        /// <summary>
        /// Maps each LeadStatus value to its description. StatusSource is built from these values,
        /// and DetailsCall turns StatusIndex back into the enum value with ElementAt, so both rely
        /// on the same enumeration order.
        /// </summary>
        Dictionary<int, string> StatusSources = new Dictionary<int, string>();

        /// <summary>
        /// Owner id to name. OwnerIndex is turned back into the id with ElementAt, matching the
        /// order used to build OwnersSorce.
        /// </summary>
        Dictionary<int, string> LeadOwners = new Dictionary<int, string>();

        public List<string> OwnersSorce
        {
            get => _owner;
            set => SetProperty(ref _owner, value);
        }

        public List<string> BranchSource { get; set; }



        public int BranchIndex
        {
            get => _branchIndex;
            set => SetProperty(ref _branchIndex, value);
        }

        public int StatusIndex
        {
            get => _statusIndex;
            set => SetProperty(ref _statusIndex, value);
        }
        public string SearchString
        {
            get => _searchString;

            set => SetProperty(ref _searchString, value);
        }
        public int OwnerIndex
        {
            get => _ownerIndex;
            set => SetProperty(ref _ownerIndex, value);
        }

        public ObservableCollection<LeadsModel> Leads
        {
            get => _leads;

            set => SetProperty(ref _leads, value);
        }

        public bool IsLoading
        {
            get => _isLoading;

            set => SetProperty(ref _isLoading, value);
        }
        public bool SearchVisible
        {
            get => _searchVisible;
            set => SetProperty(ref _searchVisible, value);
        }
        public string Title
        {
            get => _title;

            set => SetProperty(ref _title, value);
        }

        public ImageSource LeadImageView
        {
            get => _img;

            set => SetProperty(ref _img, value);
        }
        public bool SearchLayout
        {
            get => _SearchLayout;

            set => SetProperty(ref _SearchLayout, value);
        }
        /// <summary>
        /// Set to false in repair mode by OnNavigatingTo.
        /// </summary>
        public bool optionsLayout { get => _optionsLayout; set => SetProperty(ref _optionsLayout, value); }

        public bool MenuLeadSearch
        {
            get => _menuLeadSearch;

            set => SetProperty(ref _menuLeadSearch, value);
        }

        /// <summary>
        /// Any exception outside the inner owner-loading block is reported to App Center Crashes
        /// and leaves the view model partly initialised.
        /// </summary>
        public LeadListPageViewModel(INavigationService navigationService)
        {
             try
            {
                _navigationService = navigationService;
            Title = "Leads";
            TapSearchCommand = new Command(gotoSearchPage);
            TapLogoutCommand = new Command(LogOut);
            TapSettingsCommand = new Command(gotoPrintPage);
            FetchCommand = new Command(FetchLeads);
            LeadDetailsCommand = new Command<LeadsModel>(GotoDetails);
            LoadLeads = new Command(SearchLeads);
            SearchWithTextCommand = new Command(SearchWithText);
            // "All" comes first, followed by the role names, so BranchSource position i maps to
            // CompanyRoles[i - 1]. For example, roles A and B give ["All", "A", "B"], and
            // BranchIndex 2 means CompanyRoles[1].
            BranchSource = new List<string>() { "All" };
            BranchSource = BranchSource.Concat(AppConstants.loginModel.CompanyRoles.Select(a => a.RoleName).ToList()).ToList();

            // Each enum member is keyed by its integer value. A second member with the same value
            // would make Add throw, and the outer catch would report it.
            foreach (var item in Enum.GetValues(typeof(LeadStatus)))
            {
                StatusSources.Add((int)item, AppConstants.GetEnumDescription((Enum)item).ToString());

            }
            StatusSource = StatusSources.Select(a => a.Value).ToList();
           
            // Failures here are swallowed, so the page still builds with an empty owner picker and
            // OwnerIndex left at -1.
            try
            {
            // BranchIndex is still 0 here, so this asks for the owners of CompanyRoles[0].
            string resultt = CRMCalls.GetLeadOwners(AppConstants.loginModel.CompanyRoles[BranchIndex].CompanyRoleId);
            if (resultt != null)
            {
                
                    // The response is read as a JSON object whose property names are integer owner
                    // ids and whose values are the owner names.
                    Dictionary<int, string> rs1 = JsonConvert.DeserializeObject<Dictionary<int, string>>(JObject.Parse(resultt).ToString());

                    foreach (var i in rs1)
                    {
                        LeadOwners.Add(i.Key, i.Value);
                    }
                    if (LeadOwners != null && LeadOwners.Count > 0)
                    {
                        OwnersSorce = LeadOwners.Select(a => a.Value).ToList();
                        OwnerIndex = 0;
                    }

                    if (LeadOwners != null && LeadOwners.Count > 0)
                    {
                        // Users whose role ids include 19 get their own entry preselected when
                        // their UserId appears as an owner key; otherwise the first owner stays
                        // selected.
                        if (AppConstants.loginModel.UserRoleIds.Contains(19))
                        {
                            // When no key matches, FirstOrDefault yields a default pair whose
                            // Value is null, which the following null check handles.
                            var branchmanager = LeadOwners.Where(a => a.Key == AppConstants.loginModel.UserId).FirstOrDefault().Value;
                            if (branchmanager != null)
                            {
                                int i = OwnersSorce.IndexOf(branchmanager);
                                if (i != -1)
                                {
                                    OwnerIndex = i;
                                }
                            }

                        }
                    }
                
            }
            }
            catch (Exception)
            {
            }
        }
            catch(Exception ex)
            {
                var attributes = new Dictionary<string, string> {

                                        { "LeadListPageViewModel", "GetLeadOwners" },

                                    };
                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Matches each picker's entries against res by case-insensitive substring. IndexOf(null)
        /// gives -1 when nothing matched, so all three pickers must find a match before a fetch
        /// runs, and otherwise a spoken message is played.
        /// </summary>
        public void SearchWithText()
        {

            string res = null;
            if(!string.IsNullOrEmpty(res))
            {
                BranchIndex = BranchSource.IndexOf(BranchSource.Where(a => res.ToLower().Contains(a.ToLower()))?.FirstOrDefault());
                OwnerIndex = OwnersSorce.IndexOf(OwnersSorce.Where(a => res.ToLower().Contains(a.ToLower()))?.FirstOrDefault());
                StatusIndex = StatusSource.IndexOf(StatusSource.Where(a => res.ToLower().Contains(a.ToLower()))?.FirstOrDefault());
                if (BranchIndex != -1 && OwnerIndex != -1 && StatusIndex != -1)
                {
                    FetchLeads();
                }
                else
                {
                    DependencyService.Get<ITextToSpeech>().Speak("Sorry No results found please try again");
                }
            }
            else
            {
                DependencyService.Get<ITextToSpeech>().Speak("No speech detected");
            }

        }

        /// <summary>
        /// Status 3 or 5 opens LeadCreationPage and needs menu 36; any other status opens
        /// LeadDetailsTabbedPage and needs menu 35. When lstSourceCloudMenus is null, both
        /// permission checks are skipped. IsLoading blocks repeated taps while a request is
        /// running.
        /// </summary>
        public async void GotoDetails(LeadsModel leadsModel)
        {
            try
            {
            if (!CheckInternet.DoIHaveInternet())
            {
                DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", "Short");
                return;
            }
            if (!IsLoading)
            {
                IsLoading = true;
                await Task.Delay(1);
                if(leadsModel.StatusId!=3 && leadsModel.StatusId != 5)
                {
                    // Each early return clears IsLoading itself before showing the alert, because
                    // the reset near the end of the method is skipped.
                    if (AppConstants.loginModel.lstSourceCloudMenus != null && !(AppConstants.loginModel.lstSourceCloudMenus.Contains(35)))
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("", "User doesn't have an access to view the Lead details", "Ok");
                        return;
                    }
                    // A null response skips navigation silently, and IsLoading is still cleared
                    // below.
                    string LeadDetails = await CRMCalls.GetLeadViewDetails(leadsModel.LeadDetailId);
                    if (LeadDetails != null)
                    {
                        try
                        { 
                        LeadDetailsRootObject leadDetailsRootObject = JsonConvert.DeserializeObject<LeadDetailsRootObject>(JObject.Parse(LeadDetails).ToString());

                        NavigationParameters keyValues = new NavigationParameters();
                        keyValues.Add("LeadDetails", leadDetailsRootObject);

                        await _navigationService.NavigateAsync("LeadDetailsTabbedPage", keyValues);
                        }
                        catch (Exception ex)
                        {
                            var attributes = new Dictionary<string, string> {

                                        { "LeadListPageViewModel", "GetLeadViewDetails" },

                                    };
                            Crashes.TrackError(ex, attributes);
                        }
                    }


                }
                else
                {
                    if (AppConstants.loginModel.lstSourceCloudMenus != null && !(AppConstants.loginModel.lstSourceCloudMenus.Contains(36)))
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("", "User doesn't have an access to Make the Lead from Draft (or) Repair", "Ok");
                        return;
                    }
                    string LeadDetails = await CRMCalls.GetLeadViewDetails(leadsModel.LeadDetailId);
                    if (LeadDetails != null)
                    {
                        try
                        {
                            LeadDetailsRootObject leadDetailsRootObject = JsonConvert.DeserializeObject<LeadDetailsRootObject>(JObject.Parse(LeadDetails).ToString());
                            NavigationParameters keyValues = new NavigationParameters();
                            // The creation page gets the current picker positions as well as the
                            // lead data and status.
                            keyValues.Add("BranchIndex", BranchIndex);
                            keyValues.Add("OwnerIndex", OwnerIndex);
                            keyValues.Add("LeadDetails", leadDetailsRootObject);
                            keyValues.Add("LeadStatus", leadsModel.StatusId);
                            // If lstLeadCustomerForApp is empty, FirstOrDefault gives null and
                            // reading CIFID throws. The nearby catch reports that exception and no
                            // navigation happens.
                            keyValues.Add("CustId", leadDetailsRootObject.lstLeadCustomerForApp.FirstOrDefault().CIFID);
                            await _navigationService.NavigateAsync("LeadCreationPage", keyValues);
                        }
                        catch (Exception ex)
                        {
                            var attributes = new Dictionary<string, string> {

                                        { "LeadListPageViewModel", "GetLeadViewDetails" },

                                    };
                            Crashes.TrackError(ex, attributes);
                        }
                    }
                }

                IsLoading = false;
            }
            }
            catch(Exception ex)
            {
                // Clears the busy flag when a failure escapes the inner handlers, such as a null
                // leadsModel.
                IsLoading = false;
                var attributes = new Dictionary<string, string> {

                                        { "LeadListPageViewModel", "GetLeadViewDetails" },

                                    };
                Crashes.TrackError(ex, attributes);
            }

        }

        /// <summary>
        /// Starts a new listing: it resets paging and clears the bound list before loading the
        /// first page. When StatusIndex is 2, the row image is itemedit.png; otherwise it is
        /// view.png.
        /// </summary>
        private async void FetchLeads()
        {

            if (!IsLoading)
            {
                IsLoading = true;

                offset = 0;
                // BranchIndex is never set to -1 in this class, but a picker binding could set it
                // when nothing is chosen.
                if (OwnerIndex != -1 && BranchIndex != -1)
                {

                    if (StatusIndex == 2)
                    {
                        LeadImageView = ImageSource.FromFile("itemedit.png");
                    }
                    else
                    {
                        LeadImageView = ImageSource.FromFile("view.png");
                    }
                    Leads.Clear();
                    await DetailsCall();
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please select both Branch and Lead Owner", "Ok");
                }
                IsLoading = false;
            }
        }

        /// <summary>
        /// Appends one page to Leads without clearing it, so repeated calls without FetchLeads
        /// build up pages. BranchIndex 0 sends branchnotselected; otherwise BranchIndex 1, for
        /// example, sends CompanyRoles[0]. It also sets IsLoading itself, so it can be called on
        /// its own.
        /// </summary>
        public async Task DetailsCall()
        {
            try
            {
                if (OwnerIndex == -1)
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please select Lead Owner", "Ok");
                    return;
                }
                IsLoading = true;

                string respo;
                if (BranchIndex != 0)
                {
                    respo = await CRMCalls.GetLeads(offset, offsetLimit, AppConstants.loginModel.CompanyRoles[BranchIndex - 1].CompanyRoleId, LeadOwners.ElementAt(OwnerIndex).Key, StatusSources.ElementAt(StatusIndex).Key);
                    if (!string.IsNullOrEmpty(respo))
                    {
                        var res = JArray.Parse(respo);
                        // Replaces AllLeads with this page only, so earlier pages remain in Leads
                        // but not in AllLeads.
                        AllLeads = JsonConvert.DeserializeObject<ObservableCollection<LeadsModel>>(res.ToString());
                      
                        foreach(var j in AllLeads)
                        {
                            Leads.Add(j);
                        }
                    }
                }

                else
                {
                    respo = await CRMCalls.GetLeads(offset, offsetLimit, branchnotselected, LeadOwners.ElementAt(OwnerIndex).Key, StatusSources.ElementAt(StatusIndex).Key);
                    if (!string.IsNullOrEmpty(respo))
                    {
                        var res = JArray.Parse(respo);
                        AllLeads = JsonConvert.DeserializeObject<ObservableCollection<LeadsModel>>(res.ToString());

                        foreach (var j in AllLeads)
                        {
                            Leads.Add(j);
                        }
                    }
                }
                // Only reached when no exception is thrown. A failed request therefore leaves
                // offset unchanged, and the same page is requested again on the next call.
                offset = offset + offsetLimit;


            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string> {

                                        { "LeadListPageViewModel", "GetLeads" },

                                    };
                Crashes.TrackError(ex, attributes);
            }

            // Cleared here as well as in FetchLeads, since DetailsCall can run on its own.
            IsLoading = false;
        }

        private async void LogOut()
        {
            if (!IsLoading)
            {
                bool res = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
                if (res)
                {
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
            }
        }

        private void gotoPrintPage()
        {
            if (!IsLoading)
            {
                IsLoading = true;

                IsLoading = false;
            }
        }
        /// <summary>
        /// Each call flips whether the search area is visible.
        /// </summary>
        private void gotoSearchPage()
        {
            if (!SearchVisible)
            {
                SearchVisible = true;
            }
            else
            {
                SearchVisible = false;
            }
        }
        /// <summary>
        /// Filters only AllLeads, the last fetched page, not every page shown. Leads with a null
        /// PrimaryBorrowerName are dropped, and a null SearchString counts as empty, so it keeps
        /// every named lead. A new collection replaces Leads, and later DetailsCall pages are added
        /// to that new collection.
        /// </summary>
        private void SearchLeads()
        {

            Leads = new ObservableCollection<LeadsModel>(AllLeads.Where(a => a.PrimaryBorrowerName != null && a.PrimaryBorrowerName.ToLower().Contains((SearchString ?? string.Empty).ToLower())));

        }
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }
        /// <summary>
        /// A "RepairTasks" parameter switches the page to repair mode. It hides the options layout,
        /// shows the search layout and loads one page for owner 0 and status 5 using
        /// branchnotselected, then sends the "Remove" message. Menu 34 in lstSourceCloudMenus
        /// enables MenuLeadSearch whether or not repair mode is used.
        /// </summary>
        public async void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0 && parameters.ContainsKey("RepairTasks"))
            {
                optionsLayout = false;
                SearchLayout = true;
                Title = "Lead Repairs";
                try
                {
                string respo = await CRMCalls.GetLeads(offset, offsetLimit, branchnotselected, 0, 5);
                if (!string.IsNullOrEmpty(respo))
                {
                    var res = JArray.Parse(respo);
                    AllLeads = JsonConvert.DeserializeObject<ObservableCollection<LeadsModel>>(res.ToString());

                    foreach (var j in AllLeads)
                    {
                        Leads.Add(j);
                    }
                }
                }
                catch (Exception ex)
                {
                    var attributes = new Dictionary<string, string> {

                                        { "LeadListPageViewModel", "GetLeads" },

                                    };
                    Crashes.TrackError(ex, attributes);
                }
                // Unlike in DetailsCall, this step sits outside the try, so offset advances even
                // when the request fails.
                offset = offset + offsetLimit;
                MessagingCenter.Send<LeadListPageViewModel>(this, "Remove");
            }
            LeadImageView = ImageSource.FromFile("view.png");
            if (AppConstants.loginModel.lstSourceCloudMenus != null)
            {
                if (AppConstants.loginModel.lstSourceCloudMenus.Any(x => x == 34))
                {
                    MenuLeadSearch = true;
                }
            }
        }
    }
}
