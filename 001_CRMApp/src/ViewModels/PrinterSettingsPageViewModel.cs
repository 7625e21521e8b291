/*
 * Lists paired Bluetooth devices, fetched once from the platform IBluetooth service when the view
 * model is built, and lets the user choose the printer: the chosen device's name is stored in
 * AppConstants.BTDevice before ConnectToPrinter is awaited, then the page goes back.
 */
using CRMApp.Interfaces;
using CRMApp.UtilityComponents;
using Prism.Mvvm;
using Prism.Navigation;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class PrinterSettingsPageViewModel : BindableBase
    {
        private INavigationService _navigationService;

        public List<BluetoothDevices> Devices { get; set; }
        public ICommand SelectPrinterCommand { get; set; }

        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        private bool _isLoading;

        public PrinterSettingsPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            SelectPrinterCommand = new Command<BluetoothDevices>(SelectPrinter);
            Devices = DependencyService.Get<IBluetooth>().getPairedDevices();
        }

        private async void SelectPrinter(BluetoothDevices Device)
        {
            // IsLoading blocks repeated selections until the connect and navigation have finished.
            if (IsLoading == false)
            {
                IsLoading = true;
                AppConstants.BTDevice = Device.name;
                await DependencyService.Get<IBluetooth>().ConnectToPrinter();
                await _navigationService.GoBackAsync();
                IsLoading = false;
            }
        }
    }
}
