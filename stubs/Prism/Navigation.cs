// Stand-in for Prism.Forms (Prism.Navigation): parameters, aware interfaces and PageNavigationService (Prism 7 URI navigation).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Navigation
{
	public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
	{
		void Add(string key, object value);
		bool ContainsKey(string key);
		int Count { get; }
		IEnumerable<string> Keys { get; }
		object this[string key] { get; }
	}

	public class NavigationParameters : INavigationParameters
	{
		readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

		/// <summary>
		/// Only these members exist in this stub; Prism's NavigationParameters also parses a query
		/// string in its constructor and offers GetValue&lt;T&gt;, GetValues&lt;T&gt; and
		/// TryGetValue.
		/// </summary>
		public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));
		public bool ContainsKey(string key) => _entries.Exists(e => e.Key == key);
		public int Count => _entries.Count;
		public IEnumerable<string> Keys => _entries.Select(e => e.Key);
		public object this[string key] => _entries.FirstOrDefault(e => e.Key == key).Value;
		public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public interface INavigatedAware
	{
		void OnNavigatedFrom(INavigationParameters parameters);
		void OnNavigatedTo(INavigationParameters parameters);
	}

	public interface INavigatingAware
	{
		void OnNavigatingTo(INavigationParameters parameters);
	}

	public interface INavigationAware : INavigatedAware, INavigatingAware { }

	public interface IDestructible
	{
		void Destroy();
	}

	public interface INavigationResult
	{
		bool Success { get; }
		Exception Exception { get; }
	}

	class NavigationResult : INavigationResult
	{
		public bool Success { get; set; }
		public Exception Exception { get; set; }
	}

	public interface INavigationService
	{
		/// <summary>
		/// This stub takes only string targets; Prism's INavigationService also has NavigateAsync
		/// overloads that take a Uri.
		/// </summary>
		Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null);
		Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null);
		Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null);
	}

	// Prism's PageNavigationService: bound to the page whose view model got it (Page == null: the application's one, works on MainPage).
	public class PageNavigationService : INavigationService
	{
		internal static readonly Dictionary<string, Type> Pages = new Dictionary<string, Type>();
		static bool _busy; // navigation in progress: pops seen meanwhile are ours, not the device back button
		readonly IContainerProvider _container;
		internal Page Page;

		public PageNavigationService(IContainerProvider container) { _container = container; }

		Page Current => Page ?? Application.Current.MainPage;

		public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null) => Run(async () =>
		{
			var uri = name.StartsWith("/") ? new Uri("http://localhost" + name) : new Uri(name, UriKind.RelativeOrAbsolute);
			// AbsolutePath leaves out any query, so "Page?id=1" passes no parameters here, whereas
			// Prism parses a segment's query into that page's navigation parameters.
			var segments = new Queue<string>((uri.IsAbsoluteUri ? uri : new Uri(new Uri("http://localhost"), uri)).AbsolutePath
				.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString));
			if (uri.IsAbsoluteUri) await ToRoot(segments.Dequeue(), segments, parameters);
			else await Process(Current, segments, parameters);
			return true;
		});

		public Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null) => Run(async () =>
		{
			var page = Current;
			var nav = page as NavigationPage ?? NavParent(page);
			bool modal = nav == null || nav.CurrentPage == nav.RootPage && !(nav.Parent is Page) && nav != Application.Current.MainPage;
			var target = GoBackTarget(page, modal);
			Invoke<INavigatingAware>(target, a => a.OnNavigatingTo(parameters ?? new NavigationParameters()));
			var popped = modal ? await page.Navigation.PopModalAsync() : await page.Navigation.PopAsync();
			if (popped == null) return false;
			NavigatedFrom(page, parameters);
			NavigatedTo(target, parameters);
			Destroy(popped);
			return true;
		});

		public Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null) => Run(async () =>
		{
			var page = Current;
			var pages = page.Navigation.NavigationStack.Reverse().ToList();
			var root = pages.Last();
			pages.Remove(root);
			Invoke<INavigatingAware>(root, a => a.OnNavigatingTo(parameters ?? new NavigationParameters()));
			await page.Navigation.PopToRootAsync();
			foreach (var p in pages) { NavigatedFrom(p, parameters); Destroy(p); }
			NavigatedTo(root, parameters);
			return true;
		});

		static async Task<INavigationResult> Run(Func<Task<bool>> navigation)
		{
			var was = _busy;
			_busy = true;
			try { return new NavigationResult { Success = await navigation() }; }
			catch (Exception ex)
			{
				Console.Error.WriteLine("Prism navigation failed: " + ex);
				return new NavigationResult { Exception = ex };
			}
			finally { _busy = was; }
		}

		Task Process(Page current, Queue<string> segments, INavigationParameters parameters)
		{
			if (segments.Count == 0) return Task.CompletedTask;
			var segment = segments.Dequeue();
			if (current == null) return ToRoot(segment, segments, parameters);
			if (current is NavigationPage np) return IntoNavigationPage(np, segment, segments, parameters);
			if (current is MasterDetailPage mdp) return IntoMasterDetail(mdp, segment, segments, parameters);
			return Push(current, segment, segments, parameters);
		}

		// Absolute URI: the first page becomes Application.MainPage, the old one is destroyed.
		async Task ToRoot(string segment, Queue<string> segments, INavigationParameters parameters)
		{
			var page = Create(segment);
			await Process(page, segments, parameters);
			var old = Application.Current.MainPage;
			var modals = old?.Navigation.ModalStack.ToList();
			await Step(Current, page, parameters, () => { Application.Current.MainPage = page; return Task.CompletedTask; });
			if (old == null) return;
			foreach (var m in Enumerable.Reverse(modals)) Destroy(m);
			Destroy(old);
		}

		// Relative segment from a content/tabbed page: pushed on its NavigationPage, else modally.
		async Task Push(Page current, string segment, Queue<string> segments, INavigationParameters parameters)
		{
			var page = Create(segment);
			bool modal = NavParent(current) == null;
			await Step(current, page, parameters, () => modal ? current.Navigation.PushModalAsync(page) : current.Navigation.PushAsync(page));
			await Process(page, segments, parameters);
		}

		// A NavigationPage's stack is replaced by the segment's page (kept when it is already on top).
		async Task IntoNavigationPage(NavigationPage np, string segment, Queue<string> segments, INavigationParameters parameters)
		{
			var old = np.Navigation.NavigationStack.ToList();
			var top = old.LastOrDefault();
			var page = top;
			if (top != null && top.GetType() == TypeOf(segment))
			{
				old.Remove(top);
				await Step(top, top, parameters, null);
			}
			else
			{
				page = Create(segment);
				await Step(top ?? np, page, parameters, () => np.PushAsync(page));
			}
			await Process(page, segments, parameters);
			foreach (var p in old) { np.Navigation.RemovePage(p); Destroy(p); }
		}

		// Inside a MasterDetailPage the segment becomes the Detail (an existing NavigationPage detail is reused when its page is the target).
		async Task IntoMasterDetail(MasterDetailPage mdp, string segment, Queue<string> segments, INavigationParameters parameters)
		{
			var detail = mdp.Detail;
			var type = TypeOf(segment);
			bool reuse = detail is NavigationPage np
				? typeof(NavigationPage).IsAssignableFrom(type) && segments.Count > 0 && np.CurrentPage?.GetType() == TypeOf(segments.Peek())
				: detail?.GetType() == type;
			if (reuse)
			{
				await Process(detail, segments, parameters);
				await Step(null, detail, parameters, null, () => mdp.IsPresented = false);
				return;
			}
			var page = Create(segment);
			await Process(page, segments, parameters);
			await Step(Target(detail), page, parameters, null, () => { mdp.IsPresented = false; mdp.Detail = page; Destroy(detail); });
		}

		// One navigation step in Prism's order: OnNavigatingTo (new), the change, OnNavigatedFrom (old), OnNavigatedTo (new).
		static async Task Step(Page from, Page to, INavigationParameters parameters, Func<Task> change, Action completed = null)
		{
			var p = new NavigationParameters();
			foreach (var kv in parameters ?? new NavigationParameters()) p.Add(kv.Key, kv.Value);
			Invoke<INavigatingAware>(to, a => a.OnNavigatingTo(p));
			if (to is TabbedPage tabs)
				foreach (var child in tabs.Children) Invoke<INavigatingAware>(Target(child), a => a.OnNavigatingTo(p));
			if (change != null) await change();
			NavigatedFrom(from, p);
			completed?.Invoke();
			NavigatedTo(to, p);
		}

		Page Create(string segment)
		{
			var page = (Page)_container.Resolve(typeof(object), segment);
			if (ViewModelLocator.GetAutowireViewModel(page) == null) ViewModelLocator.SetAutowireViewModel(page, true);
			if (page is NavigationPage np) np.Popped += DeviceBack;
			return page;
		}

		static Type TypeOf(string segment) => Pages.TryGetValue(segment, out var t) ? t : null;

		// The device back button popped a page: the same calls as GoBackAsync.
		static void DeviceBack(object sender, NavigationEventArgs e)
		{
			if (_busy) return;
			var p = new NavigationParameters();
			NavigatedFrom(e.Page, p);
			NavigatedTo(Target(((NavigationPage)sender).CurrentPage), p);
			Destroy(e.Page);
		}

		static NavigationPage NavParent(Page page) =>
			page?.Parent as NavigationPage ?? (page?.Parent is TabbedPage ? page.Parent.Parent as NavigationPage : null);

		static Page GoBackTarget(Page page, bool modal)
		{
			var previous = modal ? null : Previous(page, page.Navigation.NavigationStack);
			return Target(previous ?? Previous(page, page.Navigation.ModalStack) ?? Application.Current.MainPage);
		}

		static Page Previous(Page page, IReadOnlyList<Page> stack)
		{
			int i = stack.ToList().IndexOf(page);
			if (i < 0) i = stack.Count - 1;
			return i > 0 ? stack[i - 1] : null;
		}

		// The page that is actually shown inside a container page.
		static Page Target(Page page) =>
			page is MasterDetailPage m ? Target(m.Detail) :
			page is TabbedPage t && t.CurrentPage != null ? Target(t.CurrentPage) :
			page is NavigationPage n && n.CurrentPage != null ? Target(n.CurrentPage) : page;

		static void NavigatedFrom(Page page, INavigationParameters p) => ToShown(page, a => a.OnNavigatedFrom(p ?? new NavigationParameters()));

		static void NavigatedTo(Page page, INavigationParameters p) => ToShown(page, a => a.OnNavigatedTo(p ?? new NavigationParameters()));

		static void ToShown(Page page, Action<INavigatedAware> action)
		{
			Invoke(page, action);
			if (page is TabbedPage t && t.CurrentPage != null) Invoke(Target(t.CurrentPage), action);
		}

		static void Invoke<T>(Page page, Action<T> action) where T : class
		{
			if (page is T view) action(view);
			if (page?.BindingContext is T vm && !ReferenceEquals(vm, page)) action(vm);
		}

		static void Destroy(Page page)
		{
			if (page == null) return;
			var children = page is MasterDetailPage m ? new[] { m.Master, m.Detail }
				: page is NavigationPage n ? n.Navigation.NavigationStack.Reverse().ToArray()
				: page is TabbedPage t ? t.Children.Reverse().ToArray() : new Page[0];
			foreach (var child in children) Destroy(child);
			Invoke<IDestructible>(page, d => d.Destroy());
			page.BindingContext = null;
		}
	}
}
