/*
 * Backs a searchable picker page: the caller passes a string list under "IsPickerSearch" plus one
 * flag naming which picker it is, the user filters the list by typing, and tapping an entry
 * navigates back with that flag echoed and the entry's position in the full list. The unfiltered
 * list is kept in filterItems while PickerItems holds what is shown, so searching never loses
 * entries and the returned index stays relative to the caller's list. IsLoading guards against a
 * second tap starting another navigation.
 */
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class PickerSearchPageViewModel : BindableBase, INavigationAware
    {
        #region Properties
        private bool _isLoading;
        /// <summary>
        /// Picker-kind flags, set from the incoming parameters and sent back unchanged so the
        /// calling page can tell which picker produced the result.
        /// </summary>
        private bool IsBranch;
        private bool IsCenter;
        private string _search;
        private bool IsState;
        private bool IsTown;
        private bool IsArea;
        private bool IsLeadSource;
        private bool IsLeadSourceName;
        private bool IsDealerName;        
        private bool vmake;
        private bool vclass;
        private bool vvarient;

        #endregion

        #region UserProperties

        private INavigationService _navigationService { get; set; }

        private List<string> _items = new List<string>();

        public List<string> PickerItems
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }

        #endregion

        #region Bool
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        #endregion

        #region String
        public string SearchString
        {
            get { return _search; }
            set { SetProperty(ref _search, value); }
        }
        #endregion

        #region BindingCommands
        public ICommand TapLogoutCommand { get; set; }
        public ICommand SearchItem { get; set; }
        public ICommand TapItem { get; set; }
        #endregion

        /// <summary>
        /// Full list as received; Search filters from it and ItemSelected looks up indices in it,
        /// so it must not be replaced by a filtered list.
        /// </summary>
        List<string> filterItems = new List<string>();
        public PickerSearchPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;

            TapLogoutCommand = new Command(LogOut);
            SearchItem = new Command(Search);

            TapItem = new Command<string>(ItemSelected);

        }

        /// <summary>
        /// Sends back every picker flag together with the tapped item's index in the full list, not
        /// in the filtered PickerItems; for example with full list [A, B, C] filtered to [C],
        /// tapping C returns 2.
        /// </summary>
        private async void ItemSelected(string obj)
        {
            try
            {
                if(IsLoading == false)
                {
                    IsLoading = true;
                    NavigationParameters distance = new NavigationParameters();

                    distance.Add("BranchPicker", IsBranch);
                    distance.Add("CenterPicker", IsCenter);
                    distance.Add("StatePicker", IsState);
                    distance.Add("TownPicker", IsTown);
                    distance.Add("AreaPicker", IsArea);
                    distance.Add("DealerName", IsDealerName);
                    distance.Add("LeadSourceName", IsLeadSourceName);
                    distance.Add("LeadSource", IsLeadSource);
                    
                    distance.Add("VehicleMake", vmake);
                    distance.Add("VehicleClass", vclass);
                    distance.Add("VehicleVarient", vvarient);

                    // IndexOf gives the first match, so duplicate strings map to their first
                    // position, and an item not in the list gives -1.
                    int index = filterItems.IndexOf(obj);
                    distance.Add("PickerResult", index);

                    await _navigationService.GoBackAsync(distance);
                    // The guard stays set a further 100 ms after going back before taps are
                    // accepted again.
                    await Task.Delay(100);
                    IsLoading = false;
                }
            }
            catch (Exception ex)
            {

            }



        }

        private void Search(object obj)
        {
            try
            {
                // An empty or null search restores the full list.
                if (string.IsNullOrEmpty(SearchString))
                {
                    PickerItems = filterItems;
                }
                else
                {
                    // Case-insensitive substring match: searching "nor" keeps "North Zone" but not
                    // "South".
                    PickerItems = filterItems.Where(x => x.ToLower().Contains(SearchString.ToLower())).ToList();
                }
            }
            catch (Exception ex)
            {

            }
        }

        private async void LogOut()
        {
            // Only the Yes answer navigates; the absolute URI replaces the navigation stack with
            // the login page.
            if (await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }

        #region INavigationAware

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                // Both fields point at the same list; if the value isn't a List<string> both
                // become null.
                filterItems = PickerItems = parameters["IsPickerSearch"] as List<string>;
                // Only the first key found in this order is read, so at most one flag is set per
                // arrival; a key present with a non-bool value throws at the cast.
                if (parameters.ContainsKey("BranchPicker"))
                {
                    IsBranch = (bool)parameters["BranchPicker"];
                }
                else if (parameters.ContainsKey("CenterPicker"))
                {
                    IsCenter = (bool)parameters["CenterPicker"];
                }
                else if (parameters.ContainsKey("StatePicker"))
                {
                    IsState = (bool)parameters["StatePicker"];
                }
                else if (parameters.ContainsKey("TownPicker"))
                {
                    IsTown = (bool)parameters["TownPicker"];
                }
                else if (parameters.ContainsKey("AreaPicker"))
                {
                    IsArea = (bool)parameters["AreaPicker"];
                }
                else if (parameters.ContainsKey("LeadSource"))
                {
                    IsLeadSource = (bool)parameters["LeadSource"];
                }
                else if (parameters.ContainsKey("LeadSourceName"))
                {
                    IsLeadSourceName = (bool)parameters["LeadSourceName"];
                }
                else if (parameters.ContainsKey("DealerName"))
                {
                    IsDealerName = (bool)parameters["DealerName"];
                }
                else if (parameters.ContainsKey("VehicleMake"))
                {
                    vmake = (bool)parameters["VehicleMake"];
                }
                else if (parameters.ContainsKey("VehicleClass"))
                {
                    vclass = (bool)parameters["VehicleClass"];
                }
                else if (parameters.ContainsKey("VehicleVarient"))
                {
                    vvarient = (bool)parameters["VehicleVarient"];
                }
            }
        }
        #endregion
    }
}
