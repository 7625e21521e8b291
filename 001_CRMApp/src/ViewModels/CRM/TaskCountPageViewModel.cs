/*
 * View model that loads the task count summary as soon as the page is being navigated to and shows
 * it as a one-item list. Logout asks for confirmation and is refused while loading.
 */
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels.CRM
{
    public class TaskCountPageViewModel : BindableBase, INavigationAware
    {
        INavigationService _navigationService;
        bool _isLoading;
        List<TasksCount> _tasksCount;

        public bool IsLoading { get { return _isLoading; } set { SetProperty(ref _isLoading, value); } }
        public List<TasksCount> TasksCount { get { return _tasksCount; } set { SetProperty(ref _tasksCount, value); } }
        public ICommand TapLogoutCommand { get; set; }

        public TaskCountPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            TapLogoutCommand = new Command(LogOut);
        }

        public void OnNavigatedFrom(INavigationParameters parameters) { }

        public void OnNavigatedTo(INavigationParameters parameters) { }

        /// <summary>
        /// Runs as async void, so navigation does not wait for the call; IsLoading marks the page
        /// busy until the call ends.
        /// </summary>
        public async void OnNavigatingTo(INavigationParameters parameters)
        {
            try
            {
                IsLoading = true;
                var json = await CRMCalls.GetCountofTasks();
                if (!string.IsNullOrEmpty(json) && json != "null")
                    TasksCount = new List<TasksCount> { JsonConvert.DeserializeObject<TasksCount>(json) };
            }
            catch (Exception ex)
            {
                // On failure the error goes to App Center, and TasksCount keeps its earlier value,
                // which is null on the first load.
                Crashes.TrackError(ex, new Dictionary<string, string> { { "TaskCountPageViewModel", "GetCountofTasks" } });
            }
            IsLoading = false;
        }

        async void LogOut()
        {
            if (!IsLoading && await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
        }
    }
}
