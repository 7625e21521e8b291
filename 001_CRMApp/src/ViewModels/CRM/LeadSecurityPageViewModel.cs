/*
 * View model for the lead securities step. OnNavigatingTo stores the lead id and other details,
 * then OnNavigatedTo fetches that lead's collaterals as JSON and binds them. Add, edit and view
 * open collateral pages with the lead id and the chosen item. Finishing moves on to
 * LeadOtherDetailsPage only once at least one security exists, and forwards the stored details.
 * IsLoading blocks every command while a fetch runs.
 */
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels.CRM
{
    public class LeadSecurityPageViewModel : BindableBase, INavigationAware
    {
        INavigationService _navigationService;
        /// <summary>
        /// Stays 0 until a LeadId parameter arrives; a value of 0 stops the fetch in OnNavigatedTo.
        /// </summary>
        int LeadId;
        LeadOtherDetailsModel leadotherdetails;
        string _title;
        bool _isLoading;
        ObservableCollection<Collateral> _collateralData = new ObservableCollection<Collateral>();

        public string Title { get { return _title; } set { SetProperty(ref _title, value); } }
        public bool IsLoading { get { return _isLoading; } set { SetProperty(ref _isLoading, value); } }
        public ObservableCollection<Collateral> CollateralData { get { return _collateralData; } set { SetProperty(ref _collateralData, value); } }
        public ICommand AddSecurityCommand { get; set; }
        public ICommand CollateralEditCommand { get; set; }
        public ICommand CollateralViewCommand { get; set; }
        public ICommand FinishLeadCreation { get; set; }
        public ICommand TapLogoutCommand { get; set; }

        public LeadSecurityPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Lead Securities";
            AddSecurityCommand = new Command(AddSecurity);
            CollateralEditCommand = new Command<Collateral>(EditCollateral);
            CollateralViewCommand = new Command<Collateral>(ViewCollateral);
            FinishLeadCreation = new Command(GotoOtherDetails);
            TapLogoutCommand = new Command(LogOut);
        }

        public void OnNavigatedFrom(INavigationParameters parameters) { }

        public void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("LeadId"))
                LeadId = int.Parse(parameters["LeadId"].ToString());
            if (parameters.ContainsKey("LeadDetails"))
                leadotherdetails = parameters["LeadDetails"] as LeadOtherDetailsModel;
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // The IsLoading check keeps a second arrival from starting an overlapping fetch.
            if (LeadId == 0 || IsLoading)
                return;
            try
            {
                IsLoading = true;
                var json = await CRMCalls.GetListOfCollateralsByLeadDetailId(LeadId);
                // An empty reply, or the literal text null, leaves the current list in place.
                if (!string.IsNullOrEmpty(json) && json != "null")
                    CollateralData = new ObservableCollection<Collateral>(JsonConvert.DeserializeObject<List<Collateral>>(json));
            }
            catch (Exception ex)
            {
                // Failures are only reported to App Center; the list keeps whatever it held
                // before.
                Crashes.TrackError(ex, new Dictionary<string, string> { { "LeadSecurityPageViewModel", "GetListOfCollateralsByLeadDetailId" } });
            }
            // Reached after success and failure alike, so the commands unlock either way.
            IsLoading = false;
        }

        async void AddSecurity()
        {
            if (!IsLoading)
                await _navigationService.NavigateAsync("LeadCollateralCreationPage", new NavigationParameters { { "LeadId", LeadId } });
        }

        async void EditCollateral(Collateral item)
        {
            if (!IsLoading && item != null)
                await _navigationService.NavigateAsync("LeadCollateralCreationPage", new NavigationParameters { { "LeadId", LeadId }, { "CollateralList", item }, { "IsFromEdit", true } });
        }

        async void ViewCollateral(Collateral item)
        {
            if (!IsLoading && item != null)
                await _navigationService.NavigateAsync("CollateralViewPage", new NavigationParameters { { "CollateralList", item } });
        }

        async void GotoOtherDetails()
        {
            if (IsLoading)
                return;
            // Counts only what the last fetch returned, so a newly added security counts once the
            // list has been reloaded.
            if (CollateralData.Count == 0)
            {
                await Application.Current.MainPage.DisplayAlert("", "Please add atleast one security", "Ok");
                return;
            }
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("LeadId", LeadId);
            parameters.Add("LeadDetails", leadotherdetails);
            await _navigationService.NavigateAsync("LeadOtherDetailsPage", parameters);
        }

        async void LogOut()
        {
            if (!IsLoading && await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
        }
    }
}
