/*
 * Lets the user pick among saved accounts kept as a JSON list under the "MultiUserList" key of
 * Application.Current.Properties, and hides the add button once three are stored. The constructor
 * loads that list into UsersList. The remove and make-default actions each deserialize the stored
 * JSON, change it, write it back and rebuild UsersList from the saved string, so the screen always
 * shows what storage holds. Adding a user has a PIN step: ShowPinLayout reveals the PIN entry, and
 * GotoAdduser checks it before opening the login page in add-user mode. IsLoading is a busy flag
 * that most handlers check so repeated taps are ignored.
 */
using CRMApp.Models;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CRMApp.ViewModels
{
    public class MultipleUsersPageViewModel : BindableBase, INavigationAware
    {
        #region Properties
        INavigationService _navigationService;
        #region UsersList
        /// <summary>
        /// Starts empty so bindings have a list even when nothing is stored or loading fails.
        /// </summary>
        private ObservableCollection<MultipleUserModel> _UsersList= new ObservableCollection<MultipleUserModel>();

        public ObservableCollection<MultipleUserModel> UsersList
        {
            get { return _UsersList; }
            set { SetProperty(ref _UsersList, value); }
        }
        #endregion

        #region selected_item
        private MultipleUserModel _selected_item;

        public MultipleUserModel selected_item
        {
            get { return _selected_item; }
            set { SetProperty(ref _selected_item, value); }
        }
        #endregion

        #region Adduservisible
        /// <summary>
        /// True until three or more users are stored; the constructor and GotoRemove keep it in
        /// step with UsersList.Count.
        /// </summary>
        private bool _Adduservisible = true;

        public bool Adduservisible
        {
            get { return _Adduservisible; }
            set { SetProperty(ref _Adduservisible, value); }
        }
        #endregion

        #region IsLoading
        private bool _isLoading;

        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        #endregion
        #region isPinLayoutVisible
        /// <summary>
        /// Set by ShowPinLayout to reveal the PIN entry; this class never sets it back to false.
        /// </summary>
        private bool _isPinLayoutVisible;

        public bool isPinLayoutVisible
        {
            get { return _isPinLayoutVisible; }
            set { SetProperty(ref _isPinLayoutVisible, value); }
        }
        #endregion
        #region Pin
        /// <summary>
        /// Bound to the PIN entry; GotoAdduser accepts only exactly four characters.
        /// </summary>
        private string _Pin;

        public string Pin
        {
            get { return _Pin; }
            set { SetProperty(ref _Pin, value); }
        }
        #endregion
        #region ICommands

        public ICommand GotoPinLogin { get; set; }

        public ICommand AddUserCommand { get; set; }

        public ICommand RemoveCommand { get; set; }


        public ICommand MakeDefaultCommand { get; set; }

        public ICommand VerifyPinCommand { get; set; }
        #endregion
        #endregion
        #region Constructor
        public MultipleUsersPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            GotoPinLogin = new Command(GotoPinLoginPage);
            AddUserCommand = new Command(ShowPinLayout);
            VerifyPinCommand = new Command(GotoAdduser);
            // Remove and make-default receive the tapped MultipleUserModel as their command
            // parameter.
            RemoveCommand = new Command<MultipleUserModel>(GotoRemove);
            MakeDefaultCommand = new Command<MultipleUserModel>(MakeDefault);
            try
            {
                // The stored value is a JSON string. Any parse failure is swallowed, which leaves
                // UsersList empty and the add button visible.
                if (Application.Current.Properties.ContainsKey("MultiUserList") && Application.Current.Properties["MultiUserList"] != null)
                {
                    UsersList = new ObservableCollection<MultipleUserModel>(JsonConvert.DeserializeObject<List<MultipleUserModel>>(Application.Current.Properties["MultiUserList"].ToString()));
                    if (UsersList.Count >= 3)
                    {
                        Adduservisible = false;
                    }
                }
            }
            catch (Exception ex )
            {
            }
        }

        #endregion
        #region Implementation
        /// <summary>
        /// Re-reads storage instead of trusting UsersList, refuses to delete the last remaining
        /// user, asks for confirmation, and then removes every entry with the same UserId.
        /// </summary>
        private async void GotoRemove(MultipleUserModel objuserModel)
        {
            var list = JsonConvert.DeserializeObject<List<MultipleUserModel>>(Application.Current.Properties["MultiUserList"].ToString());
            if (list.Count == 1)
            {
                Application.Current.MainPage.DisplayAlert("", "Cannot delete this user. Atleast one user must exists","Ok");
                return;
            }
            // The IsLoading guard comes after the confirmation dialog, so a second tap can still
            // open a second dialog, but only one removal runs at a time.
            if (await Application.Current.MainPage.DisplayAlert("",  "Are you sure to delete this user", "Yes",  "No"))
            {
                if (!IsLoading)
                {
                    IsLoading = true;
                    try
                    {
                        var list1 = JsonConvert.DeserializeObject<List<MultipleUserModel>>(Application.Current.Properties["MultiUserList"].ToString());
                        list1.RemoveAll(r => r.UserId == objuserModel.UserId);
                        // Picked before the default check so it can be promoted. Example: users A
                        // (default), B and C; removing A leaves no default, so B becomes default,
                        // the count drops to 2 and the add button shows again.
                        var nextUser = list1.Where(r => r.UserId != objuserModel.UserId).FirstOrDefault();
                        if (!list1.Any(r => r.IsDefault))
                            nextUser.IsDefault = true;
                        // Writing the JSON back first and then rebuilding UsersList from that same
                        // string keeps the list and storage identical.
                        Application.Current.Properties["MultiUserList"] = JsonConvert.SerializeObject(list1);
                        UsersList = new ObservableCollection<MultipleUserModel>(JsonConvert.DeserializeObject<List<MultipleUserModel>>(Application.Current.Properties["MultiUserList"].ToString()));
                        if (UsersList.Count < 3)
                        {
                            Adduservisible = true;
                        }
                    }
                    catch(Exception ex)
                    {

                    }
                    IsLoading = false;
                }
            }
        }

        /// <summary>
        /// Only reveals the PIN entry; IsLoading is set and cleared around it with no awaited work
        /// in between.
        /// </summary>
        private async void ShowPinLayout()
        {
            if (!IsLoading)
            {
                try
                {
                    IsLoading = true;
                   
                    isPinLayoutVisible = true;
                }
                catch (Exception ex)
                {

                }
                IsLoading = false;
            }
        }


        private async void GotoAdduser()
        {
            // Length check runs before the busy check, so an invalid PIN always gets an alert,
            // even while another action is running.
            if (Pin == null || Pin.Length != 4)
            {
                await Application.Current.MainPage.DisplayAlert("", "Invalid Pin","Ok");
                return;
            }
            if (!IsLoading)
            {


                IsLoading = true;
                // The entered PIN is compared with the Pin of the first user in the stored list,
                // whichever user that is.
                var model = JsonConvert.DeserializeObject<List<MultipleUserModel>>(Application.Current.Properties["MultiUserList"].ToString()).FirstOrDefault();
                if (model.Pin == Pin)
                {
                    try
                    {
                        NavigationParameters navigationParameters = new NavigationParameters();
                        // The "AddNewUser" parameter with value "1" tells LoginPage to add an
                        // account.
                        navigationParameters.Add("AddNewUser", "1");
                        await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginPage", navigationParameters);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("", "Incorrect Pin", "Ok");
                }
            }
            IsLoading = false;
        }

        /// <summary>
        /// Opens the PIN login page for the tapped user, passing selected_item under the
        /// "MultiUser" key.
        /// </summary>
        private async void GotoPinLoginPage()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    NavigationParameters navigationParameters = new NavigationParameters();
                    navigationParameters.Add("MultiUser", selected_item);
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage", navigationParameters);
                }
                catch (Exception ex)
                {

                }
                IsLoading = false;
            }
        }

        /// <summary>
        /// Does nothing for a user who is already default. Otherwise it marks the chosen UserId
        /// default and clears the flag on all others, so exactly one stored entry ends up default.
        /// It then saves and rebuilds UsersList the same way GotoRemove does.
        /// </summary>
        private async void MakeDefault(MultipleUserModel multipleUserModel)
        {
            try
            {
                // Unlike the other handlers, this one does not check IsLoading first, but it does
                // clear IsLoading at the end on every path.
                if (!multipleUserModel.IsDefault)
                {
                    IsLoading = true;
                    var list = JsonConvert.DeserializeObject<List<MultipleUserModel>>(Application.Current.Properties["MultiUserList"].ToString());
                    list.Where(w => w.UserId == multipleUserModel.UserId).FirstOrDefault().IsDefault = true;
                    list.Where(w => w.UserId != multipleUserModel.UserId).ForEach(f => f.IsDefault = false);
                    Application.Current.Properties["MultiUserList"] = JsonConvert.SerializeObject(list);
                    UsersList = new ObservableCollection<MultipleUserModel>(JsonConvert.DeserializeObject<List<MultipleUserModel>>(Application.Current.Properties["MultiUserList"].ToString()));
                }
            }
            catch
            {

            }
            IsLoading = false;
        }

        /// <summary>
        /// The navigation hooks do nothing; all loading happens in the constructor.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
      
        }

        public void OnNavigatingTo(INavigationParameters parameters)
        {
        }
        #endregion
    }
}
