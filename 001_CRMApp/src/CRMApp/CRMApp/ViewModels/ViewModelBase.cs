/*
 * Base view model that keeps the Prism navigation service for subclasses along with a bindable
 * Title. It supplies empty virtual navigation and Destroy hooks, so a subclass overrides only the
 * ones it needs.
 */
using Prism.Mvvm;
using Prism.Navigation;

namespace CRMApp.ViewModels
{
    public class ViewModelBase : BindableBase, INavigationAware, IDestructible
    {
        /// <summary>
        /// The private setter means it is assigned once, from the constructor, and subclasses only
        /// read it.
        /// </summary>
        protected INavigationService NavigationService { get; private set; }

        private string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public ViewModelBase(INavigationService navigationService)
        {
            NavigationService = navigationService;
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters) { }

        public virtual void OnNavigatedTo(INavigationParameters parameters) { }

        public virtual void OnNavigatingTo(INavigationParameters parameters) { }

        public virtual void Destroy() { }


    }
}
