/*
 * Collects loan inputs as strings, validates them and asks CRMCalls.GetEMIAmount for the
 * instalment amount. The constructor turns the InstallmentTypes and DaysInYear enums into
 * value-to-description dictionaries and exposes the descriptions as picker lists. A picker's
 * selected index is later mapped back through the same dictionary to the enum's integer value.
 * CalculateEMI runs its checks in a fixed order, alerts on the first failure and sets IsLoading
 * around the service call. ResetValues returns inputs and selections to their unselected state,
 * and LogOut is ignored while a calculation is loading.
 */
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class EMICalculatorViewModel : Prism.Mvvm.BindableBase, INavigationAware
    {
        INavigationService _navigationService;

        public List<string> InstallmentTypes
        {
            get { return installmentTypes; }
            set { SetProperty(ref installmentTypes, value); }
        }

        bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        string principal;

        public string Principal
        {
            get => principal;
            set => SetProperty(ref principal, value);
        }

        string duration;

        public string Duration
        {
            get => duration;
            set => SetProperty(ref duration, value);
        }

        string advanceEMI;
        public string AdvanceEMI
        {
            get => advanceEMI;
            set => SetProperty(ref advanceEMI, value);
        }

        string interest;
        public string Interest
        {
            get => interest;
            set => SetProperty(ref interest, value);
        }

        decimal emiAmount;
        public decimal EMIAmount
        {
            get => emiAmount;
            set => SetProperty(ref emiAmount, value);
        }

        bool isAmount;
        public bool IsAmount
        {
            get => isAmount;
            set => SetProperty(ref isAmount, value);
        }

        bool _isDiminish;
        public bool IsDiminish
        {
            get => _isDiminish;
            set => SetProperty(ref _isDiminish, value);
        }

        /// <summary>
        /// -1 means nothing is picked; CalculateEMI refuses to run while either index is -1, and
        /// ResetValues restores it.
        /// </summary>
        int _installmentTypeIndex = -1;
        public int InstallmentTypeIndex
        {
            get => _installmentTypeIndex;
            set => SetProperty(ref _installmentTypeIndex, value);
        }

        int _daysInYearIndex = -1;
        public int DaysInYearIndex
        {
            get => _daysInYearIndex;
            set => SetProperty(ref _daysInYearIndex, value);
        }

        List<string> _daysInYears = new List<string>();
        public List<string> DaysInYears
        {
            get => _daysInYears;
            set => SetProperty(ref _daysInYears, value);
        }

        public ICommand CalculateEMICommand { get; set; }

        public ICommand ResetValuesCommand { get; set; }

        public ICommand TapLogoutCommand { get; set; }

        /// <summary>
        /// Keyed by each enum's integer value with its description as text; the picker lists are
        /// built from these in the same enumeration order, so list index i corresponds to
        /// ElementAt(i) here.
        /// </summary>
        Dictionary<int, string> frequencyDictionary = new Dictionary<int, string>();
        List<string> installmentTypes = new List<string>();
        Dictionary<int, string> dicDaysInYear = new Dictionary<int, string>();

        public EMICalculatorViewModel(INavigationService navigationService)
        {
            Title = "EMI Calculator";
            _navigationService = navigationService;
            CalculateEMICommand = new Command(CalculateEMI);
            ResetValuesCommand = new Command(ResetValues);
            TapLogoutCommand = new Command(LogOut);
            foreach (object ddlSourceDay in Enum.GetValues(typeof(InstallmentTypes)))
            {
                // GetEnumDescription supplies the text shown in the picker, while the int cast is
                // the value later sent to the service.
                frequencyDictionary.Add((int)ddlSourceDay, AppConstants.GetEnumDescription((Enum)ddlSourceDay).ToString());
            }
            InstallmentTypes = frequencyDictionary.Select(a => a.Value).ToList();
            foreach (object dayInYear in Enum.GetValues(typeof(DaysInYear)))
            {
                dicDaysInYear.Add((int)dayInYear, AppConstants.GetEnumDescription((Enum)dayInYear).ToString());
            }
            DaysInYears = dicDaysInYear.Select(a => a.Value).ToList();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(INavigationParameters parameters)
        {
        }

        #region Commands
        async void CalculateEMI()
        {
            try
            {
                // A non-numeric entry makes double.Parse throw, which lands in the catch below
                // with no alert shown.
                if (string.IsNullOrEmpty(Principal) || double.Parse(Principal) == 0)
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please enter Principal amount", "Ok");
                    return;
                }
                else if (!string.IsNullOrEmpty(Principal) && Principal.StartsWith("0"))
                {
                    // Catches leading zeros that the zero check lets through: "0500" parses to 500
                    // and "0.5" to 0.5, yet both start with "0" and are rejected here.
                    await Application.Current.MainPage.DisplayAlert("", "Please enter valid Principal amount", "Ok");
                    return;
                }
                else if (string.IsNullOrEmpty(Duration) || double.Parse(Duration) == 0)
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please enter Installments", "Ok");
                    return;
                }
                else if (!string.IsNullOrEmpty(Duration) && Duration.StartsWith("0"))
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please enter valid Installments", "Ok");
                    return;
                }
                else if (string.IsNullOrEmpty(Interest) || double.Parse(Interest) == 0)
                {
                    // Interest only gets the empty-or-zero check, so a rate such as "0.5" is
                    // accepted.
                    await Application.Current.MainPage.DisplayAlert("", "Please enter Interest", "Ok");
                    return;
                }
                else if (InstallmentTypeIndex == -1)
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please select Installment Type", "Ok");
                    return;
                }
                else if (DaysInYearIndex == -1)
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please select DaysInYear", "Ok");
                    return;
                }
                // Set only after validation passes, so LogOut stays available while validation
                // alerts are shown.
                IsLoading = true;

                // IsDiminish sends method code 2, otherwise 1. Duration must be a whole number:
                // "12.5" passes the checks above, but Convert.ToInt32 throws, and the catch
                // swallows it.
                var emi = await CRMCalls.GetEMIAmount(Convert.ToDecimal(Principal), Convert.ToDecimal(Interest), Convert.ToInt32(Duration), IsDiminish ? 2 : 1, frequencyDictionary.ElementAt(InstallmentTypeIndex).Key, dicDaysInYear.ElementAt(DaysInYearIndex).Key);
                // A null result leaves the previous EMIAmount and IsAmount untouched.
                if (emi != null)
                {
                    EMIAmount = decimal.Parse(emi);
                    IsAmount = true;
                }
                IsLoading = false;
            }
            catch (Exception)
            {
                // Any failure in parsing, the service call or reading the result ends silently;
                // clearing IsLoading keeps LogOut usable.
                IsLoading = false;
            }
        }

        /// <summary>
        /// Uses empty strings rather than null, which the IsNullOrEmpty checks still reject, and
        /// clears IsAmount, which CalculateEMI sets only after a non-null result.
        /// </summary>
        void ResetValues()
        {
            try
            {
                Principal = "";
                Duration = "";
                AdvanceEMI = "";
                Interest = "";
                EMIAmount = 0;
                InstallmentTypeIndex = -1;
                DaysInYearIndex = -1;
                IsAmount = false;
            }
            catch (Exception)
            {
            }
        }

        private async void LogOut()
        {
            // Blocks logout while a calculation request is in progress.
            if (!IsLoading)
            {
                if (await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
                {

                    // The absolute URI replaces the navigation stack with the login page.
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
            }
        }

        #endregion


    }
}
