/*
 * Backs the version-expired page with no bindable state or commands, only a parameterless
 * constructor.
 */
using CRMApp.UtilityComponents;
using Prism.Mvvm;
using Xamarin.Forms;

namespace CRMApp.ViewModels
{
    public class VersionExpiredPageViewModel : BindableBase
    {
        #region Constructor
        public VersionExpiredPageViewModel()
        {
        }

        #endregion

    }
}
