// Stand-in for Xamarin.Forms: pages (Page, ContentPage, NavigationPage, MasterDetailPage, TabbedPage), INavigation, toolbar/menu items, alerts and page lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.StandIn;

namespace Xamarin.Forms
{
	public interface INavigation
	{
		IReadOnlyList<Page> ModalStack { get; }
		IReadOnlyList<Page> NavigationStack { get; }
		void InsertPageBefore(Page page, Page before);
		Task<Page> PopAsync();
		Task<Page> PopAsync(bool animated);
		Task<Page> PopModalAsync();
		Task<Page> PopModalAsync(bool animated);
		Task PopToRootAsync();
		Task PopToRootAsync(bool animated);
		Task PushAsync(Page page);
		Task PushAsync(Page page, bool animated);
		Task PushModalAsync(Page page);
		Task PushModalAsync(Page page, bool animated);
		void RemovePage(Page page);
	}

	class ModalNavigation : INavigation
	{
		readonly Application _owner;
		public ModalNavigation(Application app) { _owner = app; }
		Application _app => _owner ?? Application.Current;
		static Exception NotSupported(string op) => new InvalidOperationException($"{op} is not supported globally on Android, please use a NavigationPage.");

		public IReadOnlyList<Page> ModalStack => _app?.Modals.ToList() ?? new List<Page>();
		public virtual IReadOnlyList<Page> NavigationStack => _app?.TopPage == null ? new List<Page>() : new List<Page> { _app.TopPage };
		public virtual void InsertPageBefore(Page page, Page before) => throw NotSupported(nameof(InsertPageBefore));
		public Task<Page> PopAsync() => PopAsync(true);
		public virtual Task<Page> PopAsync(bool animated) => throw NotSupported(nameof(PopAsync));
		public Task PopToRootAsync() => PopToRootAsync(true);
		public virtual Task PopToRootAsync(bool animated) => throw NotSupported(nameof(PopToRootAsync));
		public Task PushAsync(Page page) => PushAsync(page, true);
		public virtual Task PushAsync(Page page, bool animated) => throw NotSupported(nameof(PushAsync));
		public virtual void RemovePage(Page page) => throw NotSupported(nameof(RemovePage));
		public Task<Page> PopModalAsync() => PopModalAsync(true);
		public Task PushModalAsync(Page page) => PushModalAsync(page, true);

		public Task<Page> PopModalAsync(bool animated)
		{
			if (_app == null || _app.Modals.Count == 0) throw new InvalidOperationException("Can't pop modal without any modals pushed");
			return Task.FromResult(_app.PopModal());
		}

		public Task PushModalAsync(Page page, bool animated)
		{
			if (page == null) throw new ArgumentNullException(nameof(page));
			if (_app == null) throw new InvalidOperationException("No Application to push a modal page on");
			_app.PushModal(page);
			return Task.CompletedTask;
		}
	}

	sealed class NavigationPageNavigation : ModalNavigation
	{
		readonly NavigationPage _owner;
		public NavigationPageNavigation(NavigationPage owner) : base(null) { _owner = owner; }
		public override IReadOnlyList<Page> NavigationStack => _owner.Stack.ToList();
		public override void InsertPageBefore(Page page, Page before) => _owner.InsertPageBefore(page, before);
		public override Task<Page> PopAsync(bool animated) => _owner.PopAsync(animated);
		public override Task PopToRootAsync(bool animated) => _owner.PopToRootAsync(animated);
		public override Task PushAsync(Page page, bool animated) => _owner.PushAsync(page, animated);
		public override void RemovePage(Page page) => _owner.RemovePage(page);
	}

	public class NavigationEventArgs : EventArgs
	{
		public NavigationEventArgs(Page page) { Page = page ?? throw new ArgumentNullException(nameof(page)); }
		public Page Page { get; }
	}

	public class Page : VisualElement
	{
		internal static readonly Size PhoneSize = new Size(360, 640);
		bool _hasAppeared;

		public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page), null);
		public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(Page), null);
		public static readonly BindableProperty IconProperty = IconImageSourceProperty;
		public static readonly BindableProperty BackgroundImageSourceProperty = BindableProperty.Create(nameof(BackgroundImageSource), typeof(ImageSource), typeof(Page), null);
		public static readonly BindableProperty BackgroundImageProperty = BackgroundImageSourceProperty;
		public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Page), default(Thickness),
			propertyChanged: (b, o, n) => ((Page)b).ArrangeChildren());

		public Page() { ToolbarItems = new ElementList<ToolbarItem>(this); }

		public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
		public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
		public FileImageSource Icon { get => IconImageSource as FileImageSource; set => IconImageSource = value; }
		public ImageSource BackgroundImageSource { get => (ImageSource)GetValue(BackgroundImageSourceProperty); set => SetValue(BackgroundImageSourceProperty, value); }
		public string BackgroundImage { get => (BackgroundImageSource as FileImageSource)?.File; set => BackgroundImageSource = value; }
		public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
		public IList<ToolbarItem> ToolbarItems { get; }
		internal bool IsShown => _hasAppeared;

		public event EventHandler Appearing;
		public event EventHandler Disappearing;

		internal virtual IEnumerable<Page> ShownChildren => Enumerable.Empty<Page>();

		public void SendAppearing()
		{
			if (_hasAppeared) return;
			_hasAppeared = true;
			// A page that has never been laid out gets fixed 360 by 640 bounds when it first
			// appears. In Xamarin.Forms the platform renderer sizes the page from the device
			// screen.
			if (Width < 0) Layout(new Rectangle(0, 0, PhoneSize.Width, PhoneSize.Height));
			OnAppearing();
			Appearing?.Invoke(this, EventArgs.Empty);
			foreach (var child in ShownChildren.ToList()) child?.SendAppearing();
			Application.Current?.OnPageAppearing(this);
		}

		public void SendDisappearing()
		{
			if (!_hasAppeared) return;
			_hasAppeared = false;
			foreach (var child in ShownChildren.ToList()) child?.SendDisappearing();
			OnDisappearing();
			Disappearing?.Invoke(this, EventArgs.Empty);
			Application.Current?.OnPageDisappearing(this);
		}

		public bool SendBackButtonPressed() => OnBackButtonPressed();

		protected virtual void OnAppearing() { }
		protected virtual void OnDisappearing() { }

		protected virtual bool OnBackButtonPressed()
		{
			if (!(Parent is Application app) || this == app.MainPage) return false;
			app.PopModal();
			return true;
		}

		internal override void ArrangeChildren()
		{
			if (Width < 0) return;
			var p = Padding;
			LayoutChildren(p.Left, p.Top, Math.Max(0, Width - p.HorizontalThickness), Math.Max(0, Height - p.VerticalThickness));
		}

		protected virtual void LayoutChildren(double x, double y, double width, double height)
		{
			foreach (var child in ShownChildren.Where(c => c != null)) child.Layout(new Rectangle(x, y, width, height));
		}

		public Task DisplayAlert(string title, string message, string cancel) => Host.ShowAlert(title, message, cancel, null, cancel);

		public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
		{
			if (cancel == null) throw new ArgumentNullException(nameof(cancel));
			var answer = await Host.ShowAlert(title, message, cancel, null, accept, cancel);
			return answer != null && answer == accept;
		}

		public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
			=> Host.ShowAlert(title, null, cancel, destruction, new[] { cancel, destruction }.Concat(buttons ?? new string[0]).ToArray());
	}

	[ContentProperty("Content")]
	public class ContentPage : Page
	{
		public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null,
			propertyChanged: (b, o, n) => { var p = (ContentPage)b; p.RemoveLogicalChild((View)o); p.AddLogicalChild((View)n); p.ArrangeChildren(); });

		public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			var c = Content;
			if (c == null) return;
			var m = c.Margin;
			c.Layout(new Rectangle(x + m.Left, y + m.Top, Math.Max(0, width - m.HorizontalThickness), Math.Max(0, height - m.VerticalThickness)));
		}
	}

	public class NavigationPage : Page
	{
		public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(NavigationPage), Color.Default);
		public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(NavigationPage), Color.Default);
		public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(Page), true);
		public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);

		internal readonly List<Page> Stack = new List<Page>();
		internal readonly INavigation NavigationImpl;

		public NavigationPage() { NavigationImpl = new NavigationPageNavigation(this); }
		public NavigationPage(Page root) : this() { PushPage(root); }

		public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
		public Color BarTextColor { get => (Color)GetValue(BarTextColorProperty); set => SetValue(BarTextColorProperty, value); }
		public Page CurrentPage => Stack.LastOrDefault();
		public Page RootPage => Stack.FirstOrDefault();

		public static bool GetHasNavigationBar(BindableObject page) => (bool)page.GetValue(HasNavigationBarProperty);
		public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
		public static bool GetHasBackButton(Page page) => (bool)page.GetValue(HasBackButtonProperty);
		public static void SetHasBackButton(Page page, bool value) => page.SetValue(HasBackButtonProperty, value);

		public event EventHandler<NavigationEventArgs> Popped;

		internal override IEnumerable<Page> ShownChildren { get { if (CurrentPage != null) yield return CurrentPage; } }

		/// <summary>
		/// Raises no Pushed event, unlike the Xamarin.Forms NavigationPage. The old page's
		/// Disappearing and the new page's Appearing both fire synchronously before the push
		/// returns.
		/// </summary>
		void PushPage(Page page)
		{
			if (page == null) throw new ArgumentNullException(nameof(page));
			if (page.Parent != null) throw new InvalidOperationException("Page must not already have a parent.");
			var old = CurrentPage;
			OnPropertyChanging(nameof(CurrentPage));
			Stack.Add(page);
			AddLogicalChild(page);
			OnPropertyChanged(nameof(CurrentPage));
			ArrangeChildren();
			if (IsShown) { old?.SendDisappearing(); page.SendAppearing(); }
		}

		public Task PushAsync(Page page) => PushAsync(page, true);

		/// <summary>
		/// The animated flag is ignored and the returned task is already complete. In Xamarin.Forms
		/// the task finishes only after the platform transition.
		/// </summary>
		public Task PushAsync(Page page, bool animated)
		{
			PushPage(page);
			return Task.CompletedTask;
		}

		public Task<Page> PopAsync() => PopAsync(true);

		public Task<Page> PopAsync(bool animated)
		{
			if (Stack.Count <= 1) return Task.FromResult<Page>(null);
			var page = CurrentPage;
			OnPropertyChanging(nameof(CurrentPage));
			Stack.Remove(page);
			RemoveLogicalChild(page);
			OnPropertyChanged(nameof(CurrentPage));
			if (IsShown) { page.SendDisappearing(); CurrentPage.SendAppearing(); }
			ArrangeChildren();
			Popped?.Invoke(this, new NavigationEventArgs(page));
			return Task.FromResult(page);
		}

		public Task PopToRootAsync() => PopToRootAsync(true);

		/// <summary>
		/// Removes every page above the root without raising PoppedToRoot, which the Xamarin.Forms
		/// NavigationPage raises after popping to root.
		/// </summary>
		public Task PopToRootAsync(bool animated)
		{
			if (Stack.Count <= 1) return Task.CompletedTask;
			var current = CurrentPage;
			var popped = Stack.Skip(1).ToList();
			OnPropertyChanging(nameof(CurrentPage));
			foreach (var p in popped) { Stack.Remove(p); RemoveLogicalChild(p); }
			OnPropertyChanged(nameof(CurrentPage));
			if (IsShown) { current.SendDisappearing(); RootPage.SendAppearing(); }
			ArrangeChildren();
			return Task.CompletedTask;
		}

		internal void InsertPageBefore(Page page, Page before)
		{
			if (page == null) throw new ArgumentNullException(nameof(page));
			int i = Stack.IndexOf(before);
			if (i < 0) throw new ArgumentException("before must be a child of the NavigationPage", nameof(before));
			if (Stack.Contains(page)) throw new ArgumentException("Cannot insert page which is already in the navigation stack");
			Stack.Insert(i, page);
			AddLogicalChild(page, i);
		}

		internal void RemovePage(Page page)
		{
			if (page == CurrentPage && page == RootPage) throw new InvalidOperationException("Cannot remove root page when it is also the currently displayed page.");
			if (page == CurrentPage) { PopAsync(false); return; }
			if (!Stack.Remove(page)) throw new ArgumentException("Page to remove must be contained on this Navigation Page");
			RemoveLogicalChild(page);
		}

		protected override bool OnBackButtonPressed()
		{
			if (CurrentPage?.SendBackButtonPressed() == true) return true;
			if (Stack.Count > 1) { PopAsync(); return true; }
			return base.OnBackButtonPressed();
		}
	}

	public class MasterDetailPage : Page
	{
		Page _master, _detail;

		public static readonly BindableProperty IsPresentedProperty = BindableProperty.Create(nameof(IsPresented), typeof(bool), typeof(MasterDetailPage), false);

		public bool IsPresented { get => (bool)GetValue(IsPresentedProperty); set => SetValue(IsPresentedProperty, value); }

		public Page Master
		{
			get => _master;
			set
			{
				if (value != null && value.Title == null) throw new InvalidOperationException("Title property must be set on Master page");
				Swap(ref _master, value);
			}
		}

		public Page Detail
		{
			get => _detail;
			set => Swap(ref _detail, value);
		}

		void Swap(ref Page field, Page value, [System.Runtime.CompilerServices.CallerMemberName] string name = null)
		{
			if (field == value) return;
			if (value == null) throw new ArgumentNullException("value");
			if (value.Parent != null) throw new InvalidOperationException($"{name} must not already have a parent.");
			var old = field;
			OnPropertyChanging(name);
			if (old != null) { if (IsShown) old.SendDisappearing(); RemoveLogicalChild(old); }
			field = value;
			AddLogicalChild(value);
			OnPropertyChanged(name);
			ArrangeChildren();
			if (IsShown) value.SendAppearing();
		}

		internal override IEnumerable<Page> ShownChildren { get { if (_master != null) yield return _master; if (_detail != null) yield return _detail; } }

		protected override bool OnBackButtonPressed()
		{
			if (IsPresented) { IsPresented = false; return true; }
			if (Detail?.SendBackButtonPressed() == true) return true;
			return base.OnBackButtonPressed();
		}
	}

	/// <summary>
	/// Pages come only from Children. The ItemsSource and ItemTemplate members of the Xamarin.Forms
	/// MultiPage do not exist here, so tabs cannot be generated from data.
	/// </summary>
	public abstract class MultiPage<T> : Page where T : Page
	{
		T _current;
		protected MultiPage() { Children = new ElementList<T>(this, p => { if (CurrentPage == null) CurrentPage = p; }, p => { if (CurrentPage == p) CurrentPage = Children.FirstOrDefault(); }); }

		public IList<T> Children { get; }

		public T CurrentPage
		{
			get => _current;
			set
			{
				if (_current == value) return;
				var old = _current;
				OnPropertyChanging();
				_current = value;
				if (IsShown) { old?.SendDisappearing(); value?.SendAppearing(); }
				OnPropertyChanged();
				OnCurrentPageChanged();
				CurrentPageChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public event EventHandler CurrentPageChanged;
		protected virtual void OnCurrentPageChanged() { }
		internal override IEnumerable<Page> ShownChildren { get { if (_current != null) yield return _current; } }
	}

	[ContentProperty("Children")]
	public class TabbedPage : MultiPage<Page>, IElementConfiguration<TabbedPage>
	{
		public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(TabbedPage), Color.Default);
		public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(TabbedPage), Color.Default);

		public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
		public Color BarTextColor { get => (Color)GetValue(BarTextColorProperty); set => SetValue(BarTextColorProperty, value); }

		public IPlatformElementConfiguration<TPlatform, TabbedPage> On<TPlatform>() where TPlatform : IConfigPlatform
			=> new PlatformElementConfiguration<TPlatform, TabbedPage>(this);
	}

	public class MenuItem : Element
	{
		readonly CommandHolder _cmd;
		public MenuItem() { _cmd = new CommandHolder(this); }

		public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MenuItem), null);
		public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(MenuItem), null,
			propertyChanged: (b, o, n) => ((MenuItem)b)._cmd.Set((ICommand)o, (ICommand)n));
		public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(MenuItem), null,
			propertyChanged: (b, o, n) => ((MenuItem)b)._cmd.Refresh());
		public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(MenuItem), null);
		public static readonly BindableProperty IconProperty = IconImageSourceProperty;
		public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(MenuItem), true);

		public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
		public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
		public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
		public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
		public FileImageSource Icon { get => IconImageSource as FileImageSource; set => IconImageSource = value; }
		public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }

		public event EventHandler Clicked;

		public void Activate()
		{
			if (Command != null && IsEnabled) Command.Execute(CommandParameter);
			Clicked?.Invoke(this, EventArgs.Empty);
		}

		sealed class CommandHolder
		{
			readonly MenuItem _item;
			public CommandHolder(MenuItem item) { _item = item; }
			public void Set(ICommand old, ICommand now)
			{
				if (old != null) old.CanExecuteChanged -= Changed;
				if (now != null) now.CanExecuteChanged += Changed;
				Refresh();
			}
			void Changed(object s, EventArgs e) => MainLoop.OnMainThread(Refresh);
			public void Refresh() => _item.SetValueCore(IsEnabledProperty, _item.Command?.CanExecute(_item.CommandParameter) ?? true, ValueOrigin.Binding);
		}
	}

	public class ToolbarItem : MenuItem
	{
		public static readonly BindableProperty OrderProperty = BindableProperty.Create(nameof(Order), typeof(ToolbarItemOrder), typeof(ToolbarItem), ToolbarItemOrder.Default);
		public static readonly BindableProperty PriorityProperty = BindableProperty.Create(nameof(Priority), typeof(int), typeof(ToolbarItem), 0);

		public ToolbarItemOrder Order { get => (ToolbarItemOrder)GetValue(OrderProperty); set => SetValue(OrderProperty, value); }
		public int Priority { get => (int)GetValue(PriorityProperty); set => SetValue(PriorityProperty, value); }
	}
}
