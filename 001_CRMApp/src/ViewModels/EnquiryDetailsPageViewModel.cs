/*
 * Backs the enquiries list page. Each time the page is navigated to, it fetches every enquiry from
 * the CRM service, deserializes the JSON and publishes it sorted by EnquiryId in ListOfEnquiries.
 * The filter command replaces that list with the server's results for the chosen follow-up date
 * and lead condition. Selecting an enquiry fetches its full record and hands it to the details
 * page. IsLoading is shared by most async handlers as a busy flag, so a tap made while a call is
 * pending does nothing. Other members build per-product groups, and Extend shows the items of one
 * group at a time.
 */
using CRMApp.Models;
using CRMApp.Models.CRM;
using CRMApp.Models.FI;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Telerik.XamarinForms.DataGrid;
using Microsoft.AppCenter.Crashes;

using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    /// <summary>
    /// Prism calls the INavigationAware hooks, and the page binds to the commands and properties
    /// set up in the constructor.
    /// </summary>
    public class EnquiryDetailsPageViewModel : BindableBase, INavigationAware
    {
        private INavigationService _navigationService;
        public List<Enquiries> ListOfEnquirys
        {
            get
            {
                return lstEnquirys;
            }
            set
            {
                SetProperty(ref lstEnquirys, value);
            }
        }
        private List<Enquiries> lstEnquirys = new List<Enquiries>();

        /// <summary>
        /// Filled only by BindEnquirys, as the real grouping of ListOfEnquirys by ProductName.
        /// </summary>
        public List<IGrouping<string, Enquiries>> EnquiriesGroup
        {
            get;set;
        }
        /// <summary>
        /// Filled by BindEnquirys with one single-item group per enquiry, titled with its product
        /// name.
        /// </summary>
        public List<EnquiryGroup> Enquiries1
        {
            get
            {
                return _enqiri;
            }
            set
            {
                this.SetProperty(ref _enqiri, value);
            }
        }
        private List<EnquiryGroup> _enqiri = new List<EnquiryGroup>();
        public List<Enquiries> ListOfEnquiries
        {
            get { return _ListOfEnquiries; }
            set { SetProperty(ref _ListOfEnquiries, value); }
        }
        private List<Enquiries> _ListOfEnquiries = new List<Enquiries>();
        public ICommand TapLogoutCommand { get; set; }
        public ICommand AddEnquiryCommand { get; set; }
        public ICommand EnquiryViewCommand { get; set; }
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                SetProperty(ref _title, value);
            }
        }
        private string _title = "";
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }
        public DateTime Followupdate
        {
            get { return _Followupdate; }
            set
            {
                SetProperty(ref _Followupdate, value);

            }
        }
        private DateTime _Followupdate = DateTime.Now;
        private bool _isLoading;
        /// <summary>
        /// Maps each LeadConditionStatus value to its description text. Statuses is built by
        /// enumerating this dictionary, and GetEnquiriesbyFilter maps LeadStatusIndex back through
        /// ElementAt over the same enumeration. Picker position n therefore resolves to the nth
        /// key.
        /// </summary>
        Dictionary<int, string> leadStatus = new Dictionary<int, string>();
        public int LeadStatusIndex
        {
            get
            {
                return _leadStatusIndex;
            }
            set
            {
                SetProperty(ref _leadStatusIndex, value);
            }
        }
        private int _leadStatusIndex;
        /// <summary>
        /// Group headers shown in the expandable list. This collection is replaced rather than
        /// edited, so each rebuild raises a property change.
        /// </summary>
        public ObservableCollection<EnquiryList> ListOfPeople
        {
            get { return _listOfPeople; }
            set { SetProperty(ref _listOfPeople, value); }
        }
        private ObservableCollection<EnquiryList> _listOfPeople;
        public List<string> Statuses { get; set; }
        public ICommand ExtendCommand { get; set; }
        public ICommand CallCommand { get; set; }
        public ICommand GetEnquiriesCommand { get; set; }
        /// <summary>
        /// Source groups holding every enquiry and each group's Extended state. ListOfPeople is
        /// rebuilt from this.
        /// </summary>
        private ObservableCollection<EnquiryList> listOfEnquiries;

        public EnquiryDetailsPageViewModel(INavigationService navigationService)
        {
            Title = "Enquiries";
            _navigationService = navigationService;
            TapLogoutCommand = new Command(LogoutClicked);
            AddEnquiryCommand = new Command(NavigatetoEnquiry);
            EnquiryViewCommand = new Command<Enquiries>(ViewEnquirys);
            CallCommand = new Command<Enquiries>(CallCustomer);
            GetEnquiriesCommand = new Command(GetEnquiriesbyFilter);

            // Enum.GetValues lists members in the order of their underlying values. Two members
            // sharing a value would make Dictionary.Add throw here.
            foreach (var x in Enum.GetValues(typeof(CRMApp.UtilityComponents.LeadConditionStatus)))
            {
                leadStatus.Add((int)x, CRMApp.UtilityComponents.AppConstants.GetEnumDescription((Enum)x).ToString());
            }
            Statuses = leadStatus.Select(a => ((a.Value))).ToList();


        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Reloads on every arrival at the page, including a return from the details page.
        /// GetEnquiriesList is async void, so this hook returns before the data arrives.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            GetEnquiriesList();

        }
        /// <summary>
        /// Builds one EnquiryList per ProductName from the enquiries sorted by EnquiryId. Groups
        /// appear in the order their first enquiry does. The icon comes from the first item's
        /// ProductTypeId: 0 personal, 1 vehicle, 3 property, 4 business, 5 gold. Any other id, such
        /// as 2, leaves Icon unset.
        /// </summary>
        private async void BindData()
        {
            try
            {
                listOfEnquiries = new ObservableCollection<EnquiryList>();
                var ResultEnquiry = await CRMApp.ServiceCalls.CRMCalls.GetAllEnquiries();
                if (ResultEnquiry != null)
                {
                    var lstEnquirys = JsonConvert.DeserializeObject<List<Enquiries>>(ResultEnquiry);
                    foreach (var craditlist in lstEnquirys.OrderBy(x => x.EnquiryId).ToList().GroupBy(a => a.ProductName).ToList())
                    {
                        EnquiryList list = new EnquiryList();
                        foreach (Enquiries credit in craditlist.ToList())
                        {
                            list.Add(credit);
                        }
                        list.Heading = craditlist.Key;
                        if (craditlist.ToArray()[0].ProductTypeId == 0)
                            list.Icon = "PersonalLoan.png";
                        else if (craditlist.ToList()[0].ProductTypeId == 1)
                            list.Icon = "VehicleLoan.png";
                        else if (craditlist.ToList()[0].ProductTypeId == 3)
                            list.Icon = "PropertyLoan.png";
                        else if (craditlist.ToList()[0].ProductTypeId == 4)
                            list.Icon = "Business.png";
                        else if (craditlist.ToList()[0].ProductTypeId == 5)
                            list.Icon = "gold.png";
                        list.ExpandIcon = "right.png";
                        listOfEnquiries.Add(list);
                    }
                    // Publishes headers only, so the page starts with every group collapsed.
                    BindView(listOfEnquiries);
                }
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<String, String> {
                    { "EnquiryDetailsPageViewModel", "GetAllEnquiries" }
                   };
                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Copies just the heading, icons and an empty Persons list from listOfEnquiries. The items
        /// stay in the source groups until Extend adds them.
        /// </summary>
        private void BindView( ObservableCollection<EnquiryList> enquiries)
        {
            ListOfPeople = new ObservableCollection<EnquiryList>();
            foreach (EnquiryList p in listOfEnquiries)
            {
                EnquiryList list = new EnquiryList();
                list.Heading = p.Heading;
                list.Icon = p.Icon;
                list.ExpandIcon = p.ExpandIcon;
                list.Persons = new List<Enquiries>();
                ListOfPeople.Add(list);
            }
        }
        /// <summary>
        /// Flips the tapped group's Extended flag in listOfEnquiries and collapses every other
        /// group, giving at most one open group. It then rebuilds ListOfPeople, copying items only
        /// into the open group. The first tap on a group whose header Extended is false opens it
        /// with "down.png". The header rebuilt at the end then has Extended true, so the next tap
        /// on it closes every group.
        /// </summary>
        public void Extend(EnquiryList person)
        {
            listOfEnquiries.Where(a => a.Heading == person.Heading).FirstOrDefault().Extended = !person.Extended;
            foreach (var x in listOfEnquiries.Where(a => a.Heading != person.Heading))
            {
                x.Extended = false;
            }
            ListOfPeople = new ObservableCollection<EnquiryList>();
            foreach (EnquiryList p in listOfEnquiries)
            {

                EnquiryList list = new EnquiryList();
                if (p.Extended)
                {
                    foreach (Enquiries credit in p.ToList())
                    {
                        list.Add(credit);
                    }
                    list.ExpandIcon = "down.png";
                }
                else
                    list.ExpandIcon = "right.png";
                list.Icon = p.Icon;
                list.Heading = p.Heading;
                ListOfPeople.Add(list);
            }
            // The rebuilt headers are new objects, so the new state is written onto the new
            // header. The next tap then reads the correct value from person.Extended.
            ListOfPeople.Where(a => a.Heading == person.Heading).FirstOrDefault().Extended = !person.Extended;
        }
        private async void LogoutClicked()
        {
            var res = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
            if (res == true)
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }

        /// <summary>
        /// Each enquiry becomes its own one-item EnquiryGroup, so several groups can share a Title.
        /// IsLoading is cleared after the catch, so a failed call does not leave the page busy.
        /// </summary>
        private async void BindEnquirys()
        {

            if (IsLoading == false)
            {
                try
                {
                    IsLoading = true;
                    Enquiries1 = new List<EnquiryGroup>();

                    var ResultEnquiry = await CRMApp.ServiceCalls.CRMCalls.GetAllEnquiries();
                    if (ResultEnquiry!=null)
                    {
                        var lstEnquirys = JsonConvert.DeserializeObject<List<Enquiries>>(ResultEnquiry);
                        ListOfEnquirys = lstEnquirys.OrderBy(x => x.EnquiryId).ToList();
                        EnquiriesGroup = ListOfEnquirys.GroupBy(a => a.ProductName).ToList();
                        foreach (var s in lstEnquirys)
                        {
                            EnquiryGroup list = new EnquiryGroup() { s };
                            list.Title = s.ProductName;
                            Enquiries1.Add(list);
                        }
                    }
                }
                catch (Exception ex)
                {
                    var attributes = new Dictionary<String, String> {
                    { "EnquiryDetailsPageViewModel", "GetAllEnquiries" }
                   };
                    Crashes.TrackError(ex, attributes);
                }
                IsLoading = false;
            }
        }
        /// <summary>
        /// The busy flag stays set until NavigateAsync completes, so a double tap cannot push
        /// EnquiryPage twice.
        /// </summary>
        private async void NavigatetoEnquiry()
        {
            if (IsLoading == false)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync("EnquiryPage");
                IsLoading = false;
            }

        }
        /// <summary>
        /// Builds a tel: URI from the enquiry's Mobile value so the device opens its dialer.
        /// </summary>
        private void CallCustomer(Enquiries enquiries)
        {
            Device.OpenUri(new Uri("tel:///" + enquiries.Mobile.ToString()));
        }
        /// <summary>
        /// Fetches the full record by EnquiryId and passes it under "EnquiryViewData", the key the
        /// details page reads. A null response leaves the user on this page without a message.
        /// </summary>
        private async void ViewEnquirys(Enquiries enquiry)
        {
            if (enquiry != null && IsLoading == false)
            {
                IsLoading = true;
                try
                {
                    var EnquirydetailsResult = await CRMApp.ServiceCalls.CRMCalls.GetEnquiryDetailsById(enquiry.EnquiryId);
                    if (EnquirydetailsResult != null)
                    {
                        var enquirydetails = JsonConvert.DeserializeObject<EnquiryQuestions>(EnquirydetailsResult);
                        NavigationParameters parameter = new NavigationParameters();
                        parameter.Add("EnquiryViewData", enquirydetails);
                        await _navigationService.NavigateAsync("EnquiryDetailsViewPage", parameter);
                    }
                }
                catch (Exception ex)
                {
                    var attributes = new Dictionary<String, String> {
                    { "EnquiryDetailsPageViewModel", "GetEnquiryDetailsById" }
                   };
                    Crashes.TrackError(ex, attributes);
                }
                IsLoading = false;
            }

        }

        /// <summary>
        /// An empty list shows "No Enquiries Found". A null response changes nothing. Exceptions
        /// are swallowed, and IsLoading is reset on both paths.
        /// </summary>
        private async void GetEnquiriesList()
        {
            if (IsLoading == false)
            {
                IsLoading = true;
                try
                {
                    
                    var ResultEnquiry = await CRMApp.ServiceCalls.CRMCalls.GetAllEnquiries();
                    if (ResultEnquiry != null)
                    {
                        var lstEnquirys = JsonConvert.DeserializeObject<List<Enquiries>>(ResultEnquiry);
                        ListOfEnquiries = lstEnquirys.OrderBy(x => x.EnquiryId).ToList();
                        if (ListOfEnquiries != null && ListOfEnquiries.Count == 0)
                        {
                            await Application.Current.MainPage.DisplayAlert("", "No Enquiries Found", "ok");
                        }

                    }

                }
                catch (Exception)
                {

                    IsLoading = false;
                }
                IsLoading = false;
            }
        }

        /// <summary>
        /// Clears the current results before asking the server, so stale rows are gone even if the
        /// request fails.
        /// </summary>
        private async void GetEnquiriesbyFilter()
        {
            if (IsLoading == false)
            {
                IsLoading = true;
                try
                {
                    ListOfEnquiries.Clear();
                    // Date drops the time of day from the picked follow-up date. The lead
                    // condition is the dictionary key at the picker's index.
                    EnquiryFilterDTO filter = new EnquiryFilterDTO()
                    {
                        FollowupDate = Followupdate.Date,
                        LeadCondition = (LeadConditionStatus)leadStatus.ElementAt(LeadStatusIndex).Key
                    };
                    var getFilterdEnquiries = await CRMApp.ServiceCalls.CRMCalls.GetEnquiryByEnquiryFilter(JsonConvert.SerializeObject(filter));
                    if (getFilterdEnquiries != null)
                    {
                        var lstEnquirys = JsonConvert.DeserializeObject<List<Enquiries>>(getFilterdEnquiries);
                        ListOfEnquiries = lstEnquirys.OrderBy(x => x.EnquiryId).ToList();
                        if (ListOfEnquiries != null && ListOfEnquiries.Count == 0)
                        {
                            await Application.Current.MainPage.DisplayAlert("", "No Enquiries Found", "ok");
                        }

                    }
                    else
                        await Application.Current.MainPage.DisplayAlert("", "No Enquiries Found", "ok");

                }
                catch (Exception)
                {
                }
                IsLoading = false;
            }
        }


    }
 
      /// <summary>
      /// A list of enquiries that also carries a Title, for grouped list binding. The enquiries
      /// property returns the group itself, not a copy.
      /// </summary>
      public class EnquiryGroup : List<Enquiries>
    {
        public string Title { get; set; }

        public List<Enquiries> enquiries
        {
            get => this;
        }
    }
}
