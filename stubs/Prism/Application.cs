// Stand-in for Prism.Forms + Prism.Unity.Forms: PrismApplication over the Unity container, Prism.Ioc, IPageDialogService.
using System;
using System.Threading.Tasks;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Prism.Unity;
using Unity;
using Unity.Injection;
using Unity.Resolution;
using Xamarin.Forms;

namespace Prism
{
	public interface IPlatformInitializer
	{
		void RegisterTypes(IContainerRegistry containerRegistry);
	}

	public abstract class PrismApplicationBase : Application
	{
		readonly UnityContainerExtension _container = new UnityContainerExtension();

		public IContainerProvider Container => _container;

		protected INavigationService NavigationService { get; set; }

		/// <summary>
		/// As in Prism, construction runs RegisterTypes and then OnInitialized, but only three
		/// services are registered beforehand, so other Prism services such as IEventAggregator
		/// can't be resolved.
		/// </summary>
		protected PrismApplicationBase(IPlatformInitializer platformInitializer)
		{
			var unity = _container.Instance;
			unity.RegisterInstance<IContainerProvider>(_container);
			unity.RegisterType<INavigationService, PageNavigationService>();
			unity.RegisterSingleton<IPageDialogService, PageDialogService>();
			ViewModelLocator.Factory = (view, type) => view is Page page
				? unity.Resolve(type, new DependencyOverride(typeof(INavigationService), CreateNavigationService(page)))
				: unity.Resolve(type);
			platformInitializer?.RegisterTypes(_container);
			RegisterTypes(_container);
			NavigationService = CreateNavigationService(null);
			OnInitialized();
		}

		INavigationService CreateNavigationService(Page page)
		{
			var service = (PageNavigationService)_container.Resolve(typeof(INavigationService));
			service.Page = page;
			return service;
		}

		protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

		protected abstract void OnInitialized();
	}
}

namespace Prism.Unity
{
	public abstract class PrismApplication : PrismApplicationBase
	{
		protected PrismApplication(IPlatformInitializer initializer = null) : base(initializer) { }
	}

	public class UnityContainerExtension : IContainerRegistry, IContainerProvider
	{
		public IUnityContainer Instance { get; } = new UnityContainer();

		// Pages are built with their parameterless constructor (Unity would otherwise pick NavigationPage(Page root)).
		public void Register(Type from, Type to, string name)
		{
			if (typeof(Page).IsAssignableFrom(to) && to.GetConstructor(Type.EmptyTypes) != null)
				Instance.RegisterType(from, to, name, new InjectionConstructor());
			else
				Instance.RegisterType(from, to, name);
		}

		public object Resolve(Type type, string name = null) => Instance.Resolve(type, name);
	}
}

namespace Prism.Ioc
{
	/// <summary>
	/// Prism's IContainerRegistry also has RegisterInstance, RegisterSingleton and further members;
	/// this one has only Register by type and name.
	/// </summary>
	public interface IContainerRegistry
	{
		void Register(Type from, Type to, string name);
	}

	public interface IContainerProvider
	{
		object Resolve(Type type, string name = null);
	}

	public static class IContainerRegistryExtensions
	{
		public static void RegisterForNavigation<TView>(this IContainerRegistry registry, string name = null) where TView : Page =>
			RegisterForNavigation(registry, typeof(TView), name);

		public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry registry, string name = null) where TView : Page where TViewModel : class
		{
			ViewModelLocator.Registered[typeof(TView)] = typeof(TViewModel);
			RegisterForNavigation(registry, typeof(TView), name);
		}

		static void RegisterForNavigation(IContainerRegistry registry, Type view, string name)
		{
			name = string.IsNullOrWhiteSpace(name) ? view.Name : name;
			registry.Register(typeof(object), view, name);
			PageNavigationService.Pages[name] = view;
		}
	}
}

namespace Prism.Services
{
	public interface IPageDialogService
	{
		Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
		Task DisplayAlertAsync(string title, string message, string cancelButton);
	}

	// Alerts go through Page.DisplayAlert of the main page (the host answers them).
	public class PageDialogService : IPageDialogService
	{
		public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton) =>
			Application.Current.MainPage.DisplayAlert(title, message, acceptButton, cancelButton);

		public Task DisplayAlertAsync(string title, string message, string cancelButton) =>
			Application.Current.MainPage.DisplayAlert(title, message, cancelButton);
	}
}

// Namespaces the app imports without using anything from them.
namespace Prism.Events { class Unused { } }
namespace Prism.AppModel { class Unused { } }
