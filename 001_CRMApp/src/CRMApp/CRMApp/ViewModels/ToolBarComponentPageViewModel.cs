/*
 * Backs a toolbar whose TapSettingsCommand opens the page registered as "PrinterSettingsPage".
 */
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;
using System.Windows.Input;

namespace CRMApp.ViewModels
{
    public class ToolBarComponentPageViewModel: BindableBase
    {
        INavigationService _navigationService;

        public ICommand TapSettingsCommand { get; set; }

        public ToolBarComponentPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;

            TapSettingsCommand = new Command(gotoSettings);
        }

        void gotoSettings()
        {
             // The call is not awaited, so the command returns before the navigation finishes.
             _navigationService.NavigateAsync("PrinterSettingsPage");
        }

    }
}
