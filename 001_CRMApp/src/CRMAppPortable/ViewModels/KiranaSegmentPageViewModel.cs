/*
 * Controls the Kirana segment page's overlays: one helper shows an error and ends loading, one
 * opens the business inventory panel with empty fields, and one hides every panel, including the
 * error, and clears the same fields.
 */
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public partial class KiranaSegmentPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Leaves the panel flags unchanged, so the message appears over whichever panel is open.
        /// </summary>
        void KiranaSegmentDisplayError(string msg)
        {
            IsErrorKiranaVisible = true;
            ErrorKiranaMessage = msg;
            IsLoading = false;
        }

        private void CloseBusinessInventoryDetails()
        {
            IsKiranaSegment = false;
            IsBusinessInventory = false;
            IsIncomeInventory = false;
            IsSales = false;
            IsPurchase = false;
            IsErrorKiranaVisible = false;
            IsSeasonlaity = false;
            BusItem = string.Empty;
            QuantityValue = string.Empty;
            BusPurchasePricePerUnit = string.Empty;
        }

        private void AddBusinessInventoryDetails()
        {
            IsKiranaSegment = true;
            IsIncomeInventory = false;
            IsSales = false;
            IsPurchase = false;
            IsSeasonlaity = false;
            IsBusinessInventory = true;
            // Uses a half-transparent black backdrop (alpha 0.5); closing the panel does not reset
            // this colour.
            KiranaSegmentBGColor = new Color(0, 0, 0, 0.5);
            BusItem = string.Empty;
            QuantityValue = string.Empty;
            BusPurchasePricePerUnit = string.Empty;
        }
        /// <summary>
        /// Both navigation callbacks are empty, so entering or leaving the page loads and saves
        /// nothing.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        { 
        }
    }
}
