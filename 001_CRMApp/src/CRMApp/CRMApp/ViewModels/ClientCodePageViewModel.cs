/*
 * Lets the user enter a client code and keeps it in the app properties under Code and in
 * AppConstants.ClientCode, then returns to the previous page.
 */
using CRMApp.UtilityComponents;
using CRMApp.Views;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class ClientCodePageViewModel : BindableBase
    {
        private INavigationService _navigationService { get; set; }
        private string _clientCode;

        public string ClientCode
        {
            get { return _clientCode; }
            set { SetProperty(ref _clientCode, value); }
        }
        public ICommand SetUrlCommand { get; set; }
        public ClientCodePageViewModel(INavigationService navigationService)
        {

          

            // Prefills the entry with the code saved earlier, if there is one.
            if (Application.Current.Properties.ContainsKey("Code"))
            {
                ClientCode = Application.Current.Properties["Code"].ToString();
            }

            SetUrlCommand = new Command(SetUrl);
            _navigationService = navigationService;
        }

        public void SetUrl()
        {
            // Blank or whitespace input leaves the stored code unchanged, but the page still goes
            // back.
            if(!string.IsNullOrWhiteSpace(ClientCode))
            {
                Application.Current.Properties["Code"] = ClientCode;
                AppConstants.ClientCode = ClientCode;
            }
            _navigationService.GoBackAsync();
        }

    }
}
