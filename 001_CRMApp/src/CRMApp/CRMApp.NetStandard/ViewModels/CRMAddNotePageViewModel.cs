/*
 * Collects a note for either a contact or a lead and submits it. The constructor fills NoteType
 * with the names of LeadNoteType and keeps a value-to-name map for lookup, and OnNavigatingTo
 * records which contact or lead the note belongs to. The view binds note, date and type_index and
 * has to run EnableButton after edits, because btn_enabled is not recomputed by their setters.
 * SaveNote builds a LeadNotes object with the current location, posts it as JSON, reports the
 * reply in an alert and navigates back.
 */
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class CRMAddNotePageViewModel : BindableBase, INavigationAware
    {
        int CustomerId;
        int LeadDetailId;
        INavigationService _navigationService;
        /// <summary>
        /// Maps each LeadNoteType numeric value to its name. NoteType is projected from this same
        /// map, so a picker position in NoteType selects the matching entry here through ElementAt.
        /// </summary>
        Dictionary<int, string> NoteTypeDictionary = new Dictionary<int, string>();
        private string _note;
        private DateTime _date = DateTime.Now;
        int _index = -1;
        private List<string> _noteType = new List<string>();
        private DateTime _noteMinDate = DateTime.Now;
        private bool _btnEnabled;
        public DateTime date
        {
            get => _date;

            set => SetProperty(ref _date, value);
        }
        public string note
        {
            get => _note;

            set => SetProperty(ref _note, value);
        }
        public int type_index
        {
            get => _index;
            set => SetProperty(ref _index, value);
        }
        public List<string> NoteType
        {
            get { return _noteType; }
            set { SetProperty(ref _noteType, value); }
        }

        public bool btn_enabled { get { return _btnEnabled; } set { SetProperty(ref _btnEnabled, value); } }
        public ICommand EnableButton { get; set; }
        public ICommand SaveNote { get; set; }
        public ICommand TapOpenNote { get; set; }
        public ICommand TapSearchCommand { get; set; }
        public ICommand TapLogoutCommand { get; set; }
        public ICommand TapSettingsCommand { get; set; }
        bool _isLoading;
        public bool IsLoading
        {
            get
            { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        private string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }
        public DateTime NoteMinDate
        {
            get => _noteMinDate;
            set => SetProperty(ref _noteMinDate, value);
        }
        public CRMAddNotePageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            this.Title = "Add Notes";
            this.GetNoteTypes();
            SaveNote = new Command(SaveNoteMethod);
            EnableButton = new Command(ActivateButton);
            TapLogoutCommand = new Command(LogOut);
        }

        /// <summary>
        /// Rebuilds the map from scratch so that repeated calls do not add duplicate keys, then
        /// publishes the names in the map's entry order. The foreach reads each enum value as an
        /// int.
        /// </summary>
        public void GetNoteTypes()
        {
            NoteTypeDictionary = new Dictionary<int, string>();
            foreach (int x in Enum.GetValues(typeof(LeadNoteType)))
            {
                NoteTypeDictionary.Add(x, (Enum.GetName(typeof(LeadNoteType) , x)));
            }
            NoteType = NoteTypeDictionary.Select(a => a.Value).ToList();
        }

        async void SaveNoteMethod()
        {
            // Stops a second tap from starting another save while the awaits below are pending;
            // the flag is cleared once the reply has been handled.
            if (!IsLoading)
            {
                IsLoading = true;
                LeadNotes Note = new LeadNotes();
                Note.CreatedBy = int.Parse(AppConstants.user_id);
                Note.CreatedOn = DateTime.Now.ToString("yyyy-MM-dd");
                // Example: navigating with ContactId 42 gives EntityId 42 and EntityTypeId 15.
                // With only LeadId 7, CustomerId stays 0, so EntityId is 7 and EntityTypeId is 14.
                if (CustomerId != 0)
                {
                    Note.EntityId = CustomerId;
                }
                else
                {
                    Note.EntityId = LeadDetailId;
                }
                if (CustomerId != 0)
                {
                    Note.EntityTypeId = 15;
                }
                else
                {
                    Note.EntityTypeId = 14;
                }
                // Location failures are swallowed, so the note is still sent with a freshly
                // constructed Location when the device position cannot be read.
                Location location = new Location();
                try
                    {
                         location = await GetGeoLocation.GetCurrentLocation();
                    }
                    catch
                    {
                    }
                Note.FollowUpBy = int.Parse(AppConstants.user_id);
                Note.FollowupDate = date.ToString("yyyy-MM-dd");
                Note.NoteInfo = note;
                // This is a positional lookup: type_index 0 selects the first map entry and sends
                // its numeric key. A value of -1 would make ElementAt throw, which is why
                // ActivateButton keeps the button disabled until a type is picked.
                Note.NoteTypeId = NoteTypeDictionary.ElementAt(type_index).Key;
                Note.FollowUpOn = date.ToString("yyyy-MM-dd");
                Note.location = location;
                string result = await CRMCalls.SaveContactNote(JsonConvert.SerializeObject(Note));
                try
                {
                    // bool.Parse accepts only true or false text, ignoring case and surrounding
                    // spaces. Any other reply, including null, throws and is handled by the catch,
                    // which alerts and records the error without navigating back.
                    bool noteresult = bool.Parse(result);
                    if (noteresult == true)
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Note Added Successfully", "Ok");
                        this.note = "";
                        this.date = DateTime.Now;
                        this.type_index = - 1;
                        this.btn_enabled = false;
                    }
                    else if (result.Contains("Invalid Note"))
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Invalid Note", "Ok");
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Failed to add note", "Ok");
                    }
                    // Reached for both true and false replies, so the page closes whether or not
                    // the server accepted the note.
                    await _navigationService.GoBackAsync();
                }
                catch (Exception ex)
                {
                    await Application.Current.MainPage.DisplayAlert("", "Failed to add note", "Ok");
                    Crashes.TrackError(ex, new Dictionary<string, string>
            {
                { "CRMAddNotePageViewModel", "SaveContactNote" }
                });
                }
                IsLoading = false;
            }
        }

        public void ActivateButton()
        {
            // Example: the note "Call back" with type_index 2 enables saving. An empty note, or
            // any note with type_index -1, disables it.
            if (!string.IsNullOrEmpty(this.note) && type_index != -1)
            {
                this.btn_enabled = true;
            }
            else
            {
                this.btn_enabled = false;
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Values are converted through ToString and Int32.Parse, so both boxed integers and
        /// numeric strings work. A ContactId key wins, and any other non-empty parameter set is
        /// expected to hold LeadId.
        /// </summary>
        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                if (parameters.ContainsKey("ContactId"))
                {
                    CustomerId = Int32.Parse(parameters["ContactId"].ToString());
                }
                else
                {
                    LeadDetailId = Int32.Parse(parameters["LeadId"].ToString());
                }
            }
        }
        /// <summary>
        /// Skips the prompt while a save is running. The target is an absolute URI, which Prism
        /// treats as replacing the whole navigation stack with the login page.
        /// </summary>
        async void LogOut()
        {
            if (!IsLoading)
            {
                bool result = await App.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
                if (result)
                {
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
            }
        }
    }
}
